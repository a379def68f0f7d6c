/*
 * Typed accessors over a question's custom properties, built on QuestionAndAnswerCustomProperties.
 * Each property reads or writes one named customproperty through GetCustomProperty. Flags are
 * stored as lowercase "true" or "false", and several property names differ from the XML names they
 * use. Mapping and ChooseMapping lazily wrap the "mapping" and "choose" elements in MapCollection
 * instances, which build Map objects from their child nodes through MapFactory.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    #region QuestionCustomProperties
    [Serializable]
    public class QuestionCustomProperties : QuestionAndAnswerCustomProperties
    {
        #region Constructors
        public QuestionCustomProperties(string Definition) : base(Definition)
        {
        }
        public QuestionCustomProperties(CustomProperties Definition) : base(Definition)
        {
        }
        public QuestionCustomProperties()
        {
        }
        protected QuestionCustomProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        #region supported
        /// <summary>
        /// Builds a new DefaultCustomProperty over the default element on each access.
        /// </summary>
        public DefaultCustomProperty Default         { get { return new DefaultCustomProperty(GetCustomProperty("default").Xml); } }
        
        public bool Required {
            // True only when the stored value is exactly "true"; a missing value or "True" reads
            // false. Hidden, DisplayOnly and the other flags below follow the same rule.
            get { return (bool.TrueString.ToLower() == GetCustomProperty("required").Value); }
            set { GetCustomProperty("required").Value = value.ToString().ToLower(); }
        }

        public bool Hidden {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("hidden").Value); }
            set { GetCustomProperty("hidden").Value = value.ToString().ToLower(); }
        }

        public bool DisplayOnly {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("displayonly").Value); }
            set { GetCustomProperty("displayonly").Value = value.ToString().ToLower(); }
        }
        
        /// <summary>
        /// The XML name here is lowercase "exportname", unlike the page's "ExportName".
        /// </summary>
        public string ExportName    { get { return GetCustomProperty("exportname").Value; } set { GetCustomProperty("exportname").Value = value; } }
        
        public int TabOrder {
            get { return _ParseNumber(GetCustomProperty("taborder").Value, int.MaxValue, 0, 0); }
            set { GetCustomProperty("taborder").Value = value.ToString(); }
        }

        public int Maxlength {
            get { return _ParseNumber(GetCustomProperty("maxlength").Value, int.MaxValue, 0, 32767); }
            set { GetCustomProperty("maxlength").Value = value.ToString(); }
        }

        public string Url {
            get { return GetCustomProperty("url").Xml.InnerText; }
            set {
                CustomProperty url = this.GetCustomPropertyWithTextNode("url");
                // The WithTextNode lookup makes sure there is a text child for FirstChild to hold.
                // The getter returns the inner text, so escaped characters read back unescaped.
                url.Xml.FirstChild.Value = value;
            }
        }

        public string Events_OnChange {
            get { return GetCustomProperty("events_onchange").Value; }
            set { GetCustomProperty("events_onchange").Value = value; }
        }

        public string Events_OnKeyPress {
            get { return GetCustomProperty("events_onkeypress").Value; }
            set { GetCustomProperty("events_onkeypress").Value = value; }
        }

        public string Events_OnEnter {
            get { return GetCustomProperty("events_onenter").Value; }
            set { GetCustomProperty("events_onenter").Value = value; }
        }
        
        public string Events_OnLeave {
            get { return GetCustomProperty("events_onleave").Value; }
            set { GetCustomProperty("events_onleave").Value = value; }
        }

        public string Events_OnClick {
            get { return GetCustomProperty("events_onclick").Value; }
            set { GetCustomProperty("events_onclick").Value = value; }
        }
        #endregion


        /// <summary>
        /// Gets or set the question's scripts.
        /// </summary>
        public new string Scripts {
            get { return base.Scripts; }
            set { base.Scripts = value; }
        }

        public bool AllowContinue {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("allowcontinue").Value); }
            set { GetCustomProperty("allowcontinue").Value = value.ToString().ToLower(); }
        }

        public bool DisableInfoIcon {
            get { return (bool.TrueString.ToLower() == GetCustomProperty("disableinfoicon").Value); }
            set { GetCustomProperty("disableinfoicon").Value = value.ToString().ToLower(); }
        }

        public string LinkOpenMode {
            // The XML name is "openmode".
            get { return GetCustomProperty("openmode").Value; }
            set { GetCustomProperty("openmode").Value = value; }
        }

        public int Height {
            get { return _ParseNumber(GetCustomProperty("height").Value, int.MaxValue, -1, -1); }
            set { GetCustomProperty("height").Value = value.ToString(); }
        }

        public string Group { get { return GetCustomProperty("group").Value; } set { GetCustomProperty("group").Value = value; } }
        public string Validation { get { return GetCustomProperty("validation").Value; } set { GetCustomProperty("validation").Value = value; } }
        /// <summary>
        /// The property name has three s, but the XML name it uses is "regularexpression".
        /// </summary>
        public string RegularExpresssion { get { return GetCustomProperty("regularexpression").Value; } set { GetCustomProperty("regularexpression").Value = value; } }

        public bool ReadOnly {
            get {
                // Compares with the literal "true", which gives the same result as the other flag
                // getters.
                if (GetCustomProperty("readonly").Value == "true")
                    return true;
                return false;
            }
            set { GetCustomProperty("readonly").Value = value.ToString().ToLower(); }
        }

        public string ShowIcons {
            get { return GetCustomProperty("showicons").Value; }
            set { GetCustomProperty("showicons").Value = value; }
        }

        public string Html { get { return GetCustomProperty("html").Value; } set { GetCustomProperty("html").Value = value; } }

        public override IList SupportedNames
        {
            get
            {
                // Adds the question names to the list the base returns.
                IList supportedNames = base.SupportedNames; // get base class supported names

                // add question class supported names
                supportedNames.Add("allowcontinue");
                supportedNames.Add("group");
                supportedNames.Add("signreceiptexportname");
                supportedNames.Add("signcollectionidquestionname");
                supportedNames.Add("signreceiptcvrquestionname");
                supportedNames.Add("signexportname");
                supportedNames.Add("events_onkeypress");
                supportedNames.Add("events_onchange");
                supportedNames.Add("events_onvalidate");
                supportedNames.Add("events_onenter");
                supportedNames.Add("events_onleave");
                supportedNames.Add("events_onclick");
                supportedNames.Add("readonly");
                supportedNames.Add("url");
                supportedNames.Add("maxlength");
                supportedNames.Add("applettype");
                supportedNames.Add("taborder");
                supportedNames.Add("exportname");
                supportedNames.Add("displayonly");
                supportedNames.Add("hidden");
                supportedNames.Add("showicons");
                supportedNames.Add("required");
                supportedNames.Add("default");
                supportedNames.Add("validation");
                supportedNames.Add("regularexpression");
                supportedNames.Add("height");
                supportedNames.Add("disableinfoicon");
                supportedNames.Add("oioexportname");
                supportedNames.Add("signidquestionname");
                supportedNames.Add("transactionidquestionname");
                supportedNames.Add("signcommandquestionname");
                supportedNames.Add("html");

                return supportedNames;
            }
        }

        public string SignCommandQuestionName {
            get { return GetCustomProperty("signcommandquestionname").Value; }
            set { GetCustomProperty("signcommandquestionname").Value = value; }
        }

        public string TransactionIdQuestionName {
            get { return GetCustomProperty("transactionidquestionname").Value; }
            set { GetCustomProperty("transactionidquestionname").Value = value; }
        }

        public string SignIdQuestionName {
            get { return GetCustomProperty("signidquestionname").Value; }
            set { GetCustomProperty("signidquestionname").Value = value; }
        }

        public string OIOExportName {
            get { return GetCustomProperty("oioexportname").Value; }
            set { GetCustomProperty("oioexportname").Value = value; }
        }

        public string SignExportName {
            get { return GetCustomProperty("signexportname").Value; }
            set { GetCustomProperty("signexportname").Value = value; }
        }

        public string SignReceiptCVRQuestionName {
            get { return GetCustomProperty("signreceiptcvrquestionname").Value; }
            set { GetCustomProperty("signreceiptcvrquestionname").Value = value; }
        }

        public string SignCollectionIdQuestionName {
            get { return GetCustomProperty("signcollectionidquestionname").Value; }
            set { GetCustomProperty("signcollectionidquestionname").Value = value; }
        }

        public string SignReceiptExportName {
            get { return GetCustomProperty("signreceiptexportname").Value; }
            set { GetCustomProperty("signreceiptexportname").Value = value; }
        }

        public string AppletTypeQuestionName {
            get { return GetCustomProperty("applettypequestionname").Value; }
            set { GetCustomProperty("applettypequestionname").Value = value; }
        }

        public string PNumberQuestionName {
            // The XML name carries a "sign" prefix that the property name lacks:
            // "signpnumberquestionname".
            get { return GetCustomProperty("signpnumberquestionname").Value; }
            set { GetCustomProperty("signpnumberquestionname").Value = value; }
        }

        public string ApplicationName {
            get { return GetCustomProperty("applicationname").Value; }
            set { GetCustomProperty("applicationname").Value = value; }
        }

        public string Mode {
            get { return GetCustomProperty("mode").Value; }
            set { GetCustomProperty("mode").Value = value; }
        }

        public int Width {
            // Written as a decimal string and read back through _ParseNumber with the same
            // arguments as Height.
            get { return _ParseNumber(GetCustomProperty("width").Value, int.MaxValue, -1, -1); }
            set { GetCustomProperty("width").Value = value.ToString(); }
        }

        public string Icon {
            get { return GetCustomProperty("icon").Value; }
            set { GetCustomProperty("icon").Value = value; }
        }

        public string PositionElement {
            get { return GetCustomProperty("positionelement").Value; }
            set { GetCustomProperty("positionelement").Value = value; }
        }

        /// <summary>
        /// Both this Value and ChooseMapping use the "choose" element: this property holds the
        /// element's value, and ChooseMapping works on its child maps.
        /// </summary>
        public string Choose {
            get { return GetCustomProperty("choose").Value; }
            set { GetCustomProperty("choose").Value = value; }
        }

        /// <summary>
        /// Cache for ChooseMapping, filled on first access.
        /// </summary>
        private MapCollection _chooseMapping;
        /// <summary>
        /// Gets the map collection.
        /// </summary>
        public MapCollection Mapping
        {
            // Built on first access and then reused, so repeated calls return the same
            // MapCollection over the element found the first time.
            get
            {
                if (_mapping != null) return _mapping;
                _mapping = new MapCollection(GetCustomProperty("mapping").Xml);
                return _mapping;
            }
        }

        /// <summary>
        /// Gets the map collection.
        /// </summary>
        public MapCollection ChooseMapping
        {
            // If the wrapped element's name attribute is "choose", maps created through this
            // collection are ChooseMap instances; any other name yields a plain Map.
            get
            {
                if (_chooseMapping != null) return _chooseMapping;
                _chooseMapping = new MapCollection(GetCustomProperty("choose").Xml);
                return _chooseMapping;
            }
        }

        /// <summary>
        /// Cache for Mapping, filled on first access.
        /// </summary>
        private MapCollection _mapping;
    }
    #endregion
}
