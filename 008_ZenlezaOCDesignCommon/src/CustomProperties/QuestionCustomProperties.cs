namespace Zenleza.OC.Design.Common.CustomProperties
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Is the answercustomproperties for a question with all possible custom properties.
    /// </summary>
    [Serializable]
    public class QuestionCustomProperties : QuestionAndAnswerCustomProperties
    {
        /// <summary>
        ///     chooseMapping is the cache for every mapping using the "choose" property
        /// </summary>
        MapCollection _chooseMapping;

        /// <summary>
        ///     _mapping is the cache for every mapping defined for the question.
        /// </summary>
        MapCollection _mapping;

        /// <summary>
        ///     Defines a new question customproperties object from the xml provided and default values.
        /// </summary>
        /// <param name="Definition">Contents of customproperties element for the object</param>
        public QuestionCustomProperties(string Definition)
            : base(Definition)
        {
        }

        /// <summary>
        ///     Defines a new question customproperties object from the xml provided and default values.
        /// </summary>
        /// <param name="Definition">Contents of customproperties element for the object</param>
        public QuestionCustomProperties(CustomProperties Definition)
            : base(Definition) { }

        /// <summary>
        ///     Defines a new question customproperties object.
        /// </summary>
        public QuestionCustomProperties()
        {
        }

        /// <summary>
        ///     Serializationconstructor
        /// </summary>
        /// <param name="info">Serializationinfo</param>
        /// <param name="context">Streamingcontext</param>
        protected QuestionCustomProperties(System.Runtime.Serialization.SerializationInfo info,
                                           System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        ///     Gets the default customProperty object for the "default" element.
        /// </summary>
        public DefaultCustomProperty Default
        {
            get
            {
                // A new DefaultCustomProperty is built around the same "default" node on every
                // read, so edits through it write to this object's XML, but the wrapper itself is
                // not cached.
                return new DefaultCustomProperty(GetCustomProperty("default").Xml);
            }
        }

        /// <summary>
        ///     Gets and sets the value for the "required" element.
        /// </summary>
        public bool Required
        {
            get
            {
                // Only the exact lowercase text "true" reads as true; "True", "1", an empty value
                // or anything else reads as false. The setter always writes "true" or "false", so
                // values set through this property read back the same. The same rule holds for
                // every bool property in this class.
                return bool.TrueString.ToLower() == GetCustomProperty("required").Value;
            }
            set
            {
                // ToLower turns bool.ToString() output ("True"/"False") into the lowercase form
                // the getter compares against; dropping it would make every stored true read back
                // as false.
                GetCustomProperty("required").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the value for the "hidden" element.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("hidden").Value;
            }
            set
            {
                GetCustomProperty("hidden").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the valu for the "buttontext" element.
        /// </summary>
        public string ButtonText
        {
            get
            {
                return GetCustomProperty("buttontext").Value;
            }
            set
            {
                // Assigning the empty string does nothing and keeps the previous text, so this
                // setter cannot clear the button text to empty.
                if (value != string.Empty)
                {
                    GetCustomProperty("buttontext").Value = value;
                }
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "computedfield" element.
        /// </summary>
        public string ComputedField
        {
            get
            {
                return GetCustomProperty("computedfield").Value;
            }
            set
            {
                // As with ButtonText, an empty assignment leaves the previous expression in place;
                // ComputedFieldCompiled and ComputedFieldVersion have no such guard and are
                // overwritten by any value.
                if (value != string.Empty)
                {
                    GetCustomProperty("computedfield").Value = value;
                }
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "computedfieldcompiled" element.
        /// </summary>
        public string ComputedFieldCompiled
        {
            get
            {
                return GetCustomProperty("computedfieldcompiled").Value;
            }
            set
            {
                GetCustomProperty("computedfieldcompiled").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "computedfieldversion" element.
        /// </summary>
        public string ComputedFieldVersion
        {
            get
            {
                return GetCustomProperty("computedfieldversion").Value;
            }
            set
            {
                GetCustomProperty("computedfieldversion").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "computedfieldelements" element.
        /// </summary>
        public IList<string> ComputedFieldElements
        {
            get
            {
                // Elements are stored as one comma-joined string, so an element that itself
                // contains a comma comes back as two elements.
                string prop = GetCustomProperty("computedfieldelements").Value;
                // Split always yields at least one entry: an empty stored value reads as a list
                // holding one empty string, not an empty list. The result is a string array, so
                // Add or Remove on it throws NotSupportedException; assign a new list instead.
                return prop.Split(',');
            }
            set
            {
                // Joining with no spaces matches the plain ',' split in the getter, so { "a", "b"
                // } is stored as "a,b" and reads back as the same two elements.
                GetCustomProperty("computedfieldelements").Value = string.Join(",", value.ToArray());
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "displayonly" element.
        /// </summary>
        public bool DisplayOnly
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("displayonly").Value;
            }
            set
            {
                GetCustomProperty("displayonly").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "exporname" element.
        /// </summary>
        public string ExportName
        {
            get
            {
                return GetCustomProperty("exportname").Value;
            }
            set
            {
                GetCustomProperty("exportname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "exportnamequestionname" element.
        /// </summary>
        public string ExportNameQuestionName
        {
            get
            {
                return GetCustomProperty("exportnamequestionname").Value;
            }
            set
            {
                GetCustomProperty("exportnamequestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "taborder" element.
        /// </summary>
        public int TabOrder
        {
            get
            {
                // TabOrder passes int.MinValue and 0 as the trailing arguments, unlike the size
                // properties below, which pass -1.
                return _ParseNumber(GetCustomProperty("taborder").Value, int.MaxValue, int.MinValue, 0);
            }
            set
            {
                GetCustomProperty("taborder").Value = value.ToString();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "maxlength" element.
        /// </summary>
        public int Maxlength
        {
            get
            {
                // Maxlength is the only number here passing Int16.MaxValue (32767) as its last
                // argument, with 0 before it, where Height, Width and the others pass -1 and -1.
                return _ParseNumber(GetCustomProperty("maxlength").Value, int.MaxValue, 0, Int16.MaxValue);
            }
            set
            {
                GetCustomProperty("maxlength").Value = value.ToString();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "showcharactercount" element.
        /// </summary>
        public bool ShowCharacterCount
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("showcharactercount").Value;
            }
            set
            {
                GetCustomProperty("showcharactercount").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "Url" element.
        /// </summary>
        public string Url
        {
            get
            {
                // The getter returns the node's InnerText, so markup characters come back as they
                // were set: setting "a&b" reads back as "a&b".
                return GetCustomProperty("url").Xml.InnerText;
            }
            set
            {
                // The value is written through the node's first child, so this uses the helper
                // that yields a node with a text child rather than plain GetCustomProperty;
                // FirstChild must not be null when the next line runs.
                var prop = GetCustomPropertyWithTextNode("url");
                prop.Xml.FirstChild.Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "events_onchange" element.
        /// </summary>
        public string Events_OnChange
        {
            get
            {
                return GetCustomProperty("events_onchange").Value;
            }
            set
            {
                GetCustomProperty("events_onchange").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "Events_OnKeyPress" element.
        /// </summary>
        public string Events_OnKeyPress
        {
            get
            {
                return GetCustomProperty("events_onkeypress").Value;
            }
            set
            {
                GetCustomProperty("events_onkeypress").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "events_onenter" element.
        /// </summary>
        public string Events_OnEnter
        {
            get
            {
                return GetCustomProperty("events_onenter").Value;
            }
            set
            {
                GetCustomProperty("events_onenter").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "events_onleave" element.
        /// </summary>
        public string Events_OnLeave
        {
            get
            {
                return GetCustomProperty("events_onleave").Value;
            }
            set
            {
                GetCustomProperty("events_onleave").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "events_onclick" element.
        /// </summary>
        public string Events_OnClick
        {
            get
            {
                return GetCustomProperty("events_onclick").Value;
            }
            set
            {
                GetCustomProperty("events_onclick").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "scripts" element.
        /// </summary>
        public new string Scripts
        {
            get
            {
                // This hides the base member with "new" and only forwards to it, so code holding a
                // base-typed reference reads and writes the same stored scripts.
                return base.Scripts;
            }
            set
            {
                base.Scripts = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "allowcontinue" element.
        /// </summary>
        public bool AllowContinue
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("allowcontinue").Value;
            }
            set
            {
                GetCustomProperty("allowcontinue").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "disableinfoicon" element.
        /// </summary>
        public bool DisableInfoIcon
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("disableinfoicon").Value;
            }
            set
            {
                GetCustomProperty("disableinfoicon").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "openmode" element.
        /// </summary>
        public string LinkOpenMode
        {
            get
            {
                return GetCustomProperty("openmode").Value;
            }
            set
            {
                GetCustomProperty("openmode").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "height" element.
        /// </summary>
        public int Height
        {
            get
            {
                return _ParseNumber(GetCustomProperty("height").Value, int.MaxValue, -1, -1);
            }
            set
            {
                GetCustomProperty("height").Value = value.ToString();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "group" element.
        /// </summary>
        public string Group
        {
            get
            {
                return GetCustomProperty("group").Value;
            }
            set
            {
                GetCustomProperty("group").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "validation" element.
        /// </summary>
        public string Validation
        {
            get
            {
                return GetCustomProperty("validation").Value;
            }
            set
            {
                GetCustomProperty("validation").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "regularexpression" element.
        /// </summary>
        public string RegularExpresssion
        {
            get
            {
                return GetCustomProperty("regularexpression").Value;
            }
            set
            {
                GetCustomProperty("regularexpression").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "readonly" element.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                // Same rule as the other bool properties, written out: only the exact lowercase
                // "true" counts as true.
                if (GetCustomProperty("readonly").Value == "true")
                {
                    return true;
                }

                return false;
            }
            set
            {
                GetCustomProperty("readonly").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "showicons" element.
        /// </summary>
        public string ShowIcons
        {
            get
            {
                return GetCustomProperty("showicons").Value;
            }
            set
            {
                GetCustomProperty("showicons").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "html" element.
        /// </summary>
        public string Html
        {
            get
            {
                return GetCustomProperty("html").Value;
            }
            set
            {
                GetCustomProperty("html").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "originaldefault" element.
        /// </summary>
        public string OriginalDefault
        {
            get
            {
                return GetCustomProperty("originaldefault").Value;
            }
            set
            {
                GetCustomProperty("originaldefault").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the datasource for autocomplete objects
        /// </summary>
        public string DataSource
        {
            get
            {
                return GetCustomProperty("datasource").Value;
            }

            set
            {
                GetCustomProperty("datasource").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the annotationvariablename for autocomplete objects
        /// </summary>
        public string AnnotationVariableName
        {
            get
            {
                return GetCustomProperty("annotationvariablename").Value;
            }

            set
            {
                GetCustomProperty("annotationvariablename").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the placeholdertect for autocomplete objects
        /// </summary>
        public string PlaceholderText
        {
            get
            {
                return GetCustomProperty("placeholdertext").Value;
            }

            set
            {
                GetCustomProperty("placeholdertext").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the maximumresultamount for autocomplete objects
        /// </summary>
        public int MaximumResultAmount
        {
            get
            {
                // Like Height, Width and DecimalDigit, this passes -1 as both trailing arguments
                // to _ParseNumber.
                return _ParseNumber(GetCustomProperty("maximumresultamount").Value, int.MaxValue, -1, -1);
            }

            set
            {
                GetCustomProperty("maximumresultamount").Value = value.ToString();
            }
        }

        /// <summary>
        ///     Gets and sets the limittolist for autocomplete objects
        /// </summary>
        public bool LimitToList
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("limittolist").Value;
            }
            set
            {
                GetCustomProperty("limittolist").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the decimaldigit for answerformats
        /// </summary>
        public int DecimalDigit
        {
            get
            {
                return _ParseNumber(GetCustomProperty("decimaldigit").Value, int.MaxValue, -1, -1);
            }
            set
            {
                GetCustomProperty("decimaldigit").Value = value.ToString();
            }
        }

        /// <summary>
        ///     Gets and sets the symbolformat for answerformats
        /// </summary>
        public string SymbolFormat
        {
            get
            {
                return GetCustomProperty("symbolformat").Value;
            }

            set
            {
                GetCustomProperty("symbolformat").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the isthousand for answerformats
        /// </summary>
        public bool IsThousandSeparator
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("isthousandseparator").Value;
            }
            set
            {
                GetCustomProperty("isthousandseparator").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the customanswerformat for answerformats
        /// </summary>
        public string CustomAnswerFormat
        {
            get
            {
                return GetCustomProperty("customanswerformat").Value;
            }

            set
            {
                GetCustomProperty("customanswerformat").Value = value;
            }
        }

        /// <summary>
        ///     Gets a collection of all <see cref="CustomProperty" />'s names that is supported by question customproperties
        ///     object.
        /// </summary>
        public override IList SupportedNames
        {
            get
            {
                // Names are appended to the list the base returns, so that list must be writable.
                // Names listed here need not have a typed property in this class (for example
                // "events_onvalidate" and "applettype"), and some typed properties use names that
                // are not listed.
                IList collection = base.SupportedNames;
                collection.Add("allowcontinue");
                collection.Add("group");
                collection.Add("signreceiptexportname");
                collection.Add("signcollectionidquestionname");
                collection.Add("signreceiptcvrquestionname");
                collection.Add("signexportname");
                collection.Add("events_onkeypress");
                collection.Add("events_onchange");
                collection.Add("events_onvalidate");
                collection.Add("events_onenter");
                collection.Add("events_onleave");
                collection.Add("events_onclick");
                collection.Add("readonly");
                collection.Add("url");
                collection.Add("maxlength");
                collection.Add("applettype");
                collection.Add("taborder");
                collection.Add("exportname");
                collection.Add("displayonly");
                collection.Add("hidden");
                collection.Add("showicons");
                collection.Add("required");
                collection.Add("default");
                collection.Add("validation");
                collection.Add("regularexpression");
                collection.Add("height");
                collection.Add("disableinfoicon");
                collection.Add("oioexportname");
                collection.Add("signidquestionname");
                collection.Add("transactionidquestionname");
                collection.Add("signcommandquestionname");
                collection.Add("html");
                collection.Add("originaldefault");
                collection.Add("datasource");
                collection.Add("maximumresultamount");
                collection.Add("annotationvariablename");
                collection.Add("isthousandseparator");
                collection.Add("customanswerformat");
                collection.Add("decimaldigit");
                collection.Add("symbolformat");
                return collection;
            }
        }

        /// <summary>
        ///     Gets and sets the value for the "private" element. Used for the question "Password"
        /// </summary>
        public bool Private
        {
            get
            {
                return bool.TrueString.ToLower() == GetCustomProperty("private").Value;
            }
            set
            {
                GetCustomProperty("private").Value = value.ToString().ToLower();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signcommandquestionname" element.
        /// </summary>
        public string SignCommandQuestionName
        {
            get
            {
                return GetCustomProperty("signcommandquestionname").Value;
            }
            set
            {
                GetCustomProperty("signcommandquestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "transactionidquestionname" element.
        /// </summary>
        public string TransactionIdQuestionName
        {
            get
            {
                return GetCustomProperty("transactionidquestionname").Value;
            }
            set
            {
                GetCustomProperty("transactionidquestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "SignIdQuestionName" element.
        /// </summary>
        public string SignIdQuestionName
        {
            get
            {
                return GetCustomProperty("signidquestionname").Value;
            }
            set
            {
                GetCustomProperty("signidquestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "oioexportname" element.
        /// </summary>
        public string OIOExportName
        {
            get
            {
                return GetCustomProperty("oioexportname").Value;
            }
            set
            {
                GetCustomProperty("oioexportname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "oioexportnamequestionname" element.
        /// </summary>
        public string OIOExportNameQuestionName
        {
            get
            {
                return GetCustomProperty("oioexportnamequestionname").Value;
            }
            set
            {
                GetCustomProperty("oioexportnamequestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signexportnamequestionname" element.
        /// </summary>
        public string SignExportNameQuestionName
        {
            get
            {
                return GetCustomProperty("signexportnamequestionname").Value;
            }
            set
            {
                GetCustomProperty("signexportnamequestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "SignExportName" element.
        /// </summary>
        public string SignExportName
        {
            get
            {
                return GetCustomProperty("signexportname").Value;
            }
            set
            {
                GetCustomProperty("signexportname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signreceiptcvrquestionname" element.
        /// </summary>
        public string SignReceiptCVRQuestionName
        {
            get
            {
                return GetCustomProperty("signreceiptcvrquestionname").Value;
            }
            set
            {
                GetCustomProperty("signreceiptcvrquestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signcollectionidquestionname" element.
        /// </summary>
        public string SignCollectionIdQuestionName
        {
            get
            {
                return GetCustomProperty("signcollectionidquestionname").Value;
            }
            set
            {
                GetCustomProperty("signcollectionidquestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signreceiptexportname" element.
        /// </summary>
        public string SignReceiptExportName
        {
            get
            {
                return GetCustomProperty("signreceiptexportname").Value;
            }
            set
            {
                GetCustomProperty("signreceiptexportname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signreceiptexportnamequestionname" element.
        /// </summary>
        public string SignReceiptExportNameQuestionName
        {
            get
            {
                return GetCustomProperty("signreceiptexportnamequestionname").Value;
            }
            set
            {
                GetCustomProperty("signreceiptexportnamequestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "applettypequestionname" element.
        /// </summary>
        public string AppletTypeQuestionName
        {
            get
            {
                return GetCustomProperty("applettypequestionname").Value;
            }
            set
            {
                GetCustomProperty("applettypequestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "signpnumberquestionname" element.
        /// </summary>
        public string PNumberQuestionName
        {
            get
            {
                return GetCustomProperty("signpnumberquestionname").Value;
            }
            set
            {
                GetCustomProperty("signpnumberquestionname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "applicationname" element.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return GetCustomProperty("applicationname").Value;
            }
            set
            {
                GetCustomProperty("applicationname").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "customurl" element.
        /// </summary>
        public string CustomUrl
        {
            get
            {
                return GetCustomProperty("customurl").Value;
            }
            set
            {
                GetCustomProperty("customurl").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "mode" element.
        /// </summary>
        public string Mode
        {
            get
            {
                return GetCustomProperty("mode").Value;
            }
            set
            {
                GetCustomProperty("mode").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "width" element.
        /// </summary>
        public int Width
        {
            get
            {
                return _ParseNumber(GetCustomProperty("width").Value, int.MaxValue, -1, -1);
            }
            set
            {
                GetCustomProperty("width").Value = value.ToString();
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "icon" element.
        /// </summary>
        public string Icon
        {
            get
            {
                return GetCustomProperty("icon").Value;
            }
            set
            {
                GetCustomProperty("icon").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "positionelement" element.
        /// </summary>
        public string PositionElement
        {
            get
            {
                return GetCustomProperty("positionelement").Value;
            }
            set
            {
                GetCustomProperty("positionelement").Value = value;
            }
        }

        /// <summary>
        ///     Gets and sets the contents of the "choose" element.
        /// </summary>
        public string Choose
        {
            get
            {
                // "choose" is the same element ChooseMapping wraps; the text read and written here
                // and the mapping collection share one node.
                return GetCustomProperty("choose").Value;
            }
            set
            {
                GetCustomProperty("choose").Value = value;
            }
        }

        /// <summary>
        ///     Gets a collection of mappings that apply when the webinterview is displayed to respondents.
        /// </summary>
        public MapCollection Mapping
        {
            get
            {
                // The collection is created on first read and reused after that, so every caller
                // shares one MapCollection over the "mapping" node.
                if (_mapping != null)
                {
                    return _mapping;
                }

                // The map collection wraps the live "mapping" element obtained here; later reads
                // return this same instance without looking the element up again.
                _mapping = new MapCollection(GetCustomProperty("mapping").Xml);
                return _mapping;
            }
        }

        /// <summary>
        ///     Gets a collection of mappings that apply when the webinterview is displayed to respondents. The map source
        ///     depends on the custom property "choose". The mappings are the same type as the other mappings.
        /// </summary>
        public MapCollection ChooseMapping
        {
            get
            {
                if (_chooseMapping != null)
                {
                    return _chooseMapping;
                }
                // Cached like Mapping, but built over the "choose" element rather than "mapping",
                // so changing Choose after first read goes into the same node this collection
                // wraps.
                return _chooseMapping = new MapCollection(GetCustomProperty("choose").Xml);
            }
        }

        public string Events_OnValidate
        {
            get { return GetCustomProperty("events_onvalidate").Value; }
            set { GetCustomProperty("events_onvalidate").Value = value; }
        }

        public string Events_UploadComplete
        {
            get { return GetCustomProperty("events_uploadcomplete").Value; }
            set { GetCustomProperty("events_uploadcomplete").Value = value; }
        }

        public string Events_BeforeUpload
        {
            get { return GetCustomProperty("events_beforeupload").Value; }
            set { GetCustomProperty("events_beforeupload").Value = value; }
        }

        public string Events_FileRemoved
        {
            get { return GetCustomProperty("events_fileremoved").Value; }
            set { GetCustomProperty("events_fileremoved").Value = value; }
        }

        public string Events_FileUploadError
        {
            get { return GetCustomProperty("events_fileuploaderror").Value; }
            set { GetCustomProperty("events_fileuploaderror").Value = value; }
        }

        public string LabelPosition
        {
            get { return GetCustomProperty("labelposition").Value; }
            set { GetCustomProperty("labelposition").Value = value; }
        }

        public string MaximumUploadSize
        {
            get { return GetCustomProperty("maximumuploadsize").Value; }
            set { GetCustomProperty("maximumuploadsize").Value = value; }
        }

        /// <summary>
        ///     Gets and sets the accepted file types of a file upload, stored comma separated; null
        ///     when none are stored.
        /// </summary>
        public string[] AcceptedFileTypes
        {
            get
            {
                string value = GetCustomProperty("acceptedfiletypes").Value;
                return string.IsNullOrEmpty(value) ? null : value.Split(',');
            }
            set { GetCustomProperty("acceptedfiletypes").Value = value == null ? null : string.Join(",", value); }
        }

        /// <summary>
        ///     Gets and sets whether a file upload shows its text; true unless "false" is stored.
        /// </summary>
        public bool ShowTextInFileUpload
        {
            get { return bool.FalseString.ToLower() != GetCustomProperty("showtextinfileupload").Value; }
            set { GetCustomProperty("showtextinfileupload").Value = value.ToString().ToLower(); }
        }
    }
}
