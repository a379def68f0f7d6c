/*
 * Holds one interview page for the questionnaire editor: its scripts, styles, events, validation
 * settings, display condition, layout, legacy ids and metadata. A page is filled in one of four
 * ways: from a QuestionnairePage coming from the backend, as a copy of another IPage, from
 * serialized data, or empty. It is turned back into a QuestionnairePage by ConvertToBackendObject.
 * Most setters raise OnChanged, so editors hear of each edit. The page is also the root of its own
 * layout tree, and it keeps at least one child node.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Rules;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.OCMS.Localization;
using System.Security.Cryptography;
using System.Text;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Interview
{
    /// <summary>
    /// Binary serialization goes through GetObjectData and the protected SerializationInfo
    /// constructor, and the two must use the same key strings.
    /// </summary>
    [Serializable]
    ///<summary>
    /// Represents a page in an interview.
    ///</summary>
    [HelpIdAttribute("/Questionnaire_editor/Page_Properties.htm")]
    public class Page : LayoutContainingNodeBase, IPage
    {
        public Page(string ID, string name): base(ID, name)
        {
            // Every constructor creates a fresh PageLayoutElement for this page and a metadata
            // dictionary seeded with the static data constants.
            CoreLayoutElement = new PageLayoutElement(this);
            _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
        }

        public Page()
        {
            CoreLayoutElement = new PageLayoutElement(this);
            _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
        }

        public Page(QuestionnairePage backendPage) : base(backendPage.Name, backendPage.Description)
        {
            PageCustomProperties properties;
            properties = new PageCustomProperties(backendPage.CustomProperties);

            // DisableValidation is true while the backend values are copied in, and it is set back
            // to false as the last step.
            DisableValidation = true;

            BuildTable = properties.BuildTable;

            string layoutIntegrity;
            // A LayoutIntegrity entry, when present, is the Base64 SHA-1 hash of the layout that
            // ConvertToBackendObject wrote.
            if (backendPage.Data.TryGetValue("LayoutIntegrity", out layoutIntegrity))
            {
                ValidateLayoutIntegrity(layoutIntegrity);
            }
            
            Script = properties.Scripts;
            ExitLink = properties.ExitLink;
            WaitText = properties.WaitText;
            Styles = properties.Styles;
            Events_OnValidate = properties.Events_OnValidate;
            Events_Onload = properties.Events_OnLoad;
            
            // IsFreeLayout is stored as text. Convert.ToBoolean reads "True" or "False", and a
            // null string gives false. The layout is read only for pages that are not free layout,
            // which mirrors how it is saved.
            IsFreeLayout = System.Convert.ToBoolean(properties.IsFreeLayout);
            if (!IsFreeLayout)
            {
                Layout = properties.Layout;
            }
            
            if(backendPage.Data.ContainsKey("LegacyIdKeys") && backendPage.Data.ContainsKey("LegacyIdValues"))
            {
                string keyText = backendPage.Data["LegacyIdKeys"];
                // The keys and values are comma-joined lists written by ConvertToBackendObject.
                // For example, "3,7" and "a,b" give keys 3 and 7 with values "a" and "b". An empty
                // key text gives two empty arrays, and int.Parse throws on a key that is not a
                // number.
                string[] keys = keyText.Length == 0 ? new string[0] : keyText.Split(',');
                PopulateLegacyIds(keys.Select(i => int.Parse(i)).ToArray(), keys.Length == 0 ? new string[0] : backendPage.Data["LegacyIdValues"].Split(','));
            }
            
            Rules = null; 
            ValidationScriptFunction = backendPage.ValidationScriptFunction;
            ValidationScriptName = backendPage.ValidationScriptName;
            Condition = backendPage.Condition;

            CoreLayoutElement = new PageLayoutElement(this);
            
            if(backendPage.Data.ContainsKey("ExternalId"))
            {
                // uint.Parse throws if the stored text is not a valid unsigned integer.
                ExternalId = uint.Parse(backendPage.Data["ExternalId"]);
            }

            // The metadata dictionary is built from the backend page's whole Data enumeration
            // together with the static constants.
            _metaData = new MetaDataDictionary(backendPage.Data.GetEnumerator(), MetaDataConstants.GetStaticDataMetaDataConstants());

            DisableValidation = false;
        }

        public Page(IPage copyFrom): base(copyFrom)
        {
            DisableValidation = true;
            ValidationScriptName = copyFrom.ValidationScriptName;
            ValidationScriptFunction = copyFrom.ValidationScriptFunction;
            Condition = copyFrom.Condition;
            BuildTable = copyFrom.BuildTable;
            Layout = copyFrom.Layout;
            Script = copyFrom.Script;
            ExitLink = copyFrom.ExitLink;
            WaitText = copyFrom.WaitText;
            IsFreeLayout = copyFrom.IsFreeLayout;
            // A new dictionary is filled entry by entry, so this page does not share the source
            // page's metadata dictionary.
            _metaData = new MetaDataDictionary(MetaDataConstants.GetStaticDataMetaDataConstants());
            foreach (KeyValuePair<string,string> meta in copyFrom.MetaData)
            {
                _metaData.Add(meta.Key, meta.Value);
            }
            DisableValidation = false;
        }

        protected Page(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _validationScriptName = info.GetString("_validationScriptName");
            _validationScriptFunction = info.GetString("_validationScriptFunction");
            _condition = info.GetString("_condition");
            _script = info.GetString("_script");
            _exitlink = info.GetString("_exitlink");
            _waittext = info.GetString("_waittext");
            _hasLoaded = info.GetBoolean("_hasLoaded");
            _styles = info.GetString("_styles");
            _events_OnValidate = info.GetString("_events_OnValidate");
            _events_Onload = info.GetString("_events_Onload");
            _metaData = (MetaDataDictionary) info.GetValue("_metaData", typeof (MetaDataDictionary));
            // The key " _isFreeLayout", leading space included, must stay identical here and in
            // GetObjectData. GetBoolean throws when a key is missing, so changing it on one side
            // breaks reading data that is already stored.
            _isFreeLayout = info.GetBoolean(" _isFreeLayout");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_validationScriptName", _validationScriptName);
            info.AddValue("_validationScriptFunction", _validationScriptFunction);
            info.AddValue("_condition", _condition);
            info.AddValue("_script", _script);
            info.AddValue("_exitlink", _exitlink);
            info.AddValue("_waittext", _waittext);
            info.AddValue("_hasLoaded", _hasLoaded);
            info.AddValue("_styles", _styles);
            info.AddValue("_events_OnValidate", _events_OnValidate);
            info.AddValue("_events_Onload", _events_Onload);
            info.AddValue("_metaData", _metaData);
            info.AddValue(" _isFreeLayout", _isFreeLayout);
        }

	    private readonly MetaDataDictionary _metaData;
        public MetaDataDictionary MetaData
        {
            get { return _metaData; } 
        }

        private bool _isFreeLayout;
        [Browsable(false)]
        public bool IsFreeLayout
        {
            get { return _isFreeLayout; }
            set { _isFreeLayout = value; }
        }

        /// <summary>
        /// Falls back from Description to Text to Id. For example, an empty Description and a Text
        /// of "Intro" give "Intro". With both empty, the Id is returned.
        /// </summary>
        public override string GetDisplayText(DisplayTypeEnum displayType)
        {
            if (!String.IsNullOrEmpty(Description))
                return Description;
            else
                if (!String.IsNullOrEmpty(Text))
                    return Text;
                else 
                    return this.Id;
        }

        private string _script = "";
	    ///<summary>
        /// Java scripting for "My Java code"
        ///</summary>
        public string Script
        {
            get { return _script; }
            set 
            { 
                _script = value;
                // OnChanged is raised on every assignment, even when the value is the same. The
                // other observed setters work the same way, except HasLoaded.
                OnChanged(new EventArgs());
            }
        }

        private string _exitlink = "";
        public string ExitLink
        {
            get { return _exitlink; }
            set
            {
                _exitlink = value;
                OnChanged(new EventArgs());
            }
        }

        private string _waittext = "";
        public string WaitText
        {
            get { return _waittext; }
            set
            {
                _waittext = value;
                OnChanged(new EventArgs());
            }
        }

        private string _styles = "";
        public string Styles
        {
            get { return _styles; }
            set
            {
                _styles = value;
                OnChanged(new EventArgs());
            }
        }

        private string _events_Onload = "";
        public string Events_Onload
        {
            get { return _events_Onload; }
            set
            {
                _events_Onload = value;
                OnChanged(new EventArgs());
            }
        }

        private string _events_OnValidate = "";
        public string Events_OnValidate
        {
            get { return _events_OnValidate; }
            set
            {
                _events_OnValidate = value;
                OnChanged(new EventArgs());
            }
        }

	    /// <summary>
	    /// Unlike the other settable properties, HasLoaded raises no change event. It is still
	    /// written to and read from serialized data.
	    /// </summary>
	    bool _hasLoaded = false;
        public bool HasLoaded
        {
            get { return _hasLoaded; }
            set
            {
                _hasLoaded = value;
            }
        }

        private SentenceFragmentValueCollection _rules;
        public SentenceFragmentValueCollection Rules
        {
            get { return _rules; }
            set
            {
                _rules = value;
                OnChanged(new EventArgs());
            }
        }

        private string _validationScriptName = "";
        [Category("Validation")]
        public string ValidationScriptName
        {
            get
            {
                return _validationScriptName;
            }
            set
            {
                _validationScriptName = value;
                OnChanged(new EventArgs());
            }
        }

        private string _validationScriptFunction = "";
        [Category("Validation")]
        public string ValidationScriptFunction
        {
            get
            {
                return _validationScriptFunction;
            }
            set
            {
                _validationScriptFunction = value;
                OnChanged(new EventArgs());
            }
        }


        private String _condition = "";
        public string Condition
        {
            get { return _condition; }
            set 
            {
                // The condition is validated first. A failure is reported through
                // ValidationFailed, with the item number only when it is not -1. The value is then
                // stored and the change raised whether or not validation passed.
                ErrorCode errorcode;
                int itemNumber;
                bool returnValue = Validation.ValidateCondition(value, out errorcode, out itemNumber);
                if (!returnValue)
                {
                    if (itemNumber == -1)
                    {
                        ValidationFailed(errorcode);
                    }
                    else
                    {
                        ValidationFailed(errorcode, itemNumber);
                    }
                }

                _condition = value;
                OnChanged(new EventArgs());
            }
        }

        public override bool CanAdd(Type o)
        {
            // Type.GetInterface matches by interface name. Any type that implements an interface
            // named IElement or IGroup is accepted, along with the two interface types themselves.
            return (o == typeof(IElement)
                    || (o == typeof(IGroup))
                    || o.GetInterface("IGroup") != null
                    || o.GetInterface("IElement") != null
                    );
        }

        public override bool CanRemove(INode childnode)
        {
            // Refuses only when the page has exactly one child and that child is the node given,
            // so the last child can't be removed. With zero children, this returns true.
            return ((Children.Count != 1 || (Children[0] != childnode)));
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            // Compares counts only and does not check that the nodes are children of this page.
            // For example, with 3 children, removing 2 is allowed and removing 3 is not.
            return ((Children.Count - childNodes.Count >= 1));
        }

        #region Additional Methods

        /// <summary>
        /// Returns a node with the specified UniqueID
        /// </summary>
        /// <param name="uniqueID">UniqueID to find</param>
        /// <returns>Node</returns>
        public INode FindByUniqueID(string uniqueID)
        {
            // Splits the id on ":-" into a path of child names. For example, "g1:-q2" gives "g1"
            // and then "q2". The text after the last separator is always added, so an id without
            // separators is a single step.
            StringCollection sc = new StringCollection();
            int pos = 0;
            int newpos;
            string s;
            while ((newpos = uniqueID.IndexOf(":-", pos)) != -1)
            {
                s = uniqueID.Substring(pos, newpos - pos);
                sc.Add(s);
                pos = newpos + 2;
            }
            string lastitem = uniqueID.Substring(pos);
            sc.Add(lastitem);

            if (sc.Count > 0)
            {
                INode o;
                o = this;
                // Walks down from this page one name at a time, and a null step ends the search
                // with null.
                for (int i = 0; i < sc.Count; i++)
                {
                    o = o.Children[sc[i]];
                    if (o == null)
                        return null;
                }
                return o;
            }
            else
                return null;
        }

	    ///<summary>
	    /// Allow a visitor to visit us
	    ///</summary>
	    ///<param name="visitor">visitor to accept</param>
	    ///<param name="parameters"></param>
	    ///<returns>result from the visitor's DoVisit</returns>
	    public override object Accept(NodeVisitor visitor, object[] parameters)
        {
            // The visitor gets the Page overload of Visit through this double dispatch.
            return visitor.Visit(this, parameters);
        }

        #endregion //Additional methods
        
        #region IConvertable Implementation

        public override object ConvertToBackendObject()
        {
            // OnFlushCache runs before any value is read into the backend page.
            OnFlushCache();
            QuestionnairePage newPage = new QuestionnairePage();
            // UniqueID becomes the backend Name, which the loading constructor passes to the base
            // as the page's id. PageNo is this page's index among its parent's children.
            newPage.Name = UniqueID;
            newPage.Text = Text;
            newPage.Description = Text;
            newPage.PageNo = Parent.Children.IndexOf(this);
            newPage.Condition = Condition;
            newPage.ValidationScriptFunction = ValidationScriptFunction ;
            newPage.ValidationScriptName = ValidationScriptName ;
            
            var layoutHasher = new SHA1Managed();
            // The layout is hashed as UTF-8 bytes with SHA-1 and stored as Base64 under
            // LayoutIntegrity, which the loading constructor checks.
            newPage.Data.Add("LayoutIntegrity", Convert.ToBase64String(layoutHasher.ComputeHash(Encoding.UTF8.GetBytes(Layout))));


            if(LegacyIds != null)
            {
                // Keys and values are copied into arrays from the same dictionary and joined with
                // commas, which the loading constructor splits apart again.
                int[] keys = new int[LegacyIds.Count];
                LegacyIds.Keys.CopyTo(keys, 0);
                newPage.Data.Add("LegacyIdKeys", string.Join(",", keys.Select(i => i.ToString()).ToArray()));

                string[] values = new string[LegacyIds.Count];
                LegacyIds.Values.CopyTo(values, 0);
                newPage.Data.Add("LegacyIdValues", string.Join(",", values));
            }

            PageCustomProperties properties;
            properties = new PageCustomProperties();
            properties.Scripts = Script;
            properties.BuildTable = BuildTable;
            properties.ExitLink = ExitLink;
            properties.WaitText = WaitText;
            properties.Styles = Styles;
            properties.Events_OnValidate = Events_OnValidate;
            properties.Events_OnLoad = Events_Onload;
            properties.IsFreeLayout = System.Convert.ToString( IsFreeLayout );
            if(!IsFreeLayout)
            {
                // The layout goes into the custom properties only for pages that are not free
                // layout, matching the check on load.
                properties.Layout = Layout;
            }
            newPage.CustomProperties = properties.ToString();
            newPage.Data["ExternalId"] = ExternalId.ToString();
            // Metadata is written last through the indexer, so a metadata key equal to one written
            // above replaces that entry. Pairs with a null key or a null value are skipped.
            foreach (KeyValuePair<string,string> meta in _metaData)
            {
                if (meta.Key != null && meta.Value != null)
                {
                    newPage.Data[meta.Key] = meta.Value;
                }
            }
            return newPage;
        }

        #endregion

        /// <summary>
        /// A page is the root of its layout; its default layout is an empty page layout element.
        /// </summary>
        public override void ResetLayout(ILayoutPositioner positioner, DefaultLayoutStore defaultLayout)
        {
            // The positioner and default layout are not used here. The page's layout is simply
            // replaced with an empty page layout element.
            CoreLayoutElement = new PageLayoutElement(this);
        }

        #region IReferencedObject Members

        public override ILayoutableContainer FindContainer()
        {
            // A page is its own container for layout lookups.
            return this;
        }

        #endregion


        #region Layout Container Implementation

        [Browsable(false)]
        [LocalizedCategory("BasicData")]
        public override string  Id
        {
            get
            {
                return base.Id;
            }
            set
            {
                // With no parent, a null or empty id is ignored and the current id is kept. Once
                // the page has a parent, any value is passed to the base.
                if (Parent != null || !string.IsNullOrEmpty(value))
                {
                    base.Id = value;
                }
            }
        }

        #endregion


        public override IPage FindContainingPage()
        {
            return this;
        }

        public override string GetNodeTypeId()
        {
            return "page";
        }

        public override IEnumerable<string> GetUsedPurposes()
        {
            var basePurposes = base.GetUsedPurposes();
            // Adds the purposes named in this page's Condition to those reported by the base
            // class.
            return basePurposes.Concat(PurposeServices.GetPurposeNames(Condition));
        }
    }
}
