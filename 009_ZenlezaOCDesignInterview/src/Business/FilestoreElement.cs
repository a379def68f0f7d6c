/*
 * Models a file-attachment question in the questionnaire editor as a leaf element holding its
 * upload settings. These cover the variables that receive the collection and originator values,
 * the description, password, identifier and metadata texts with their display flags, default
 * credentials, a document-type code table, the mode, the allowed extensions and the size limit.
 * Settings come in through binary deserialization, by copying another element, or by parsing a
 * backend QuestionnaireQuestion's custom properties. They go out through GetObjectData or
 * ConvertToBackendObject, which writes the same Mapping keys the backend constructor reads. Most
 * setters raise the Changed notification, and Mode also raises ModeChanged first.
 */
namespace Zenleza.OC.Design.Interview.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Design.Common;
    using Design.Common.CustomProperties;
    using Design.Common.Icons;
    using Design.Interview.Business.Nodes;
    using Design.Interview.Business.Services;
    using Design.Interview.Interface;
    using Design.Interview.Interface.Layout;
    using Design.Interview.Interface.Layout.Config;
    using Design.Interview.Interface.Nodes.Interview.Elements;
    using global::Zenleza.OC.Interview.Questionnaire;

    /// <summary>
    /// Part of the composite; an element is a field in a list and is contained in a list node.
    /// </summary>
    [Serializable]
    [HelpId("/Questionnaire_editor/File_Attachment.htm")]
    [Services.ElementMetadata(30, Shortcut.None)]
    public class FilestoreElement : ElementBase, IFilestoreElement
    {
        private bool _showDescription;
        private bool _showDocumentType;
        private bool _showIdentifier;
        private bool _showMetadata;
        private bool _showPassword;
        private string _allowedFileTypes;
        /// <summary>
        /// Default variable names for the three hidden values; the backend constructor replaces
        /// them with the names passed in, while the other constructors keep them unless a copy
        /// overwrites them.
        /// </summary>
        private string _collectionUid = "CTRL_CollectionUID";
        private string _defaultPassword = string.Empty;
        private string _defaultSecurity = string.Empty;
        private string _defaultUsername = string.Empty;
        /// <summary>
        /// Maps a document-type key to its value; each constructor other than deserialization
        /// assigns a fresh dictionary, so instances do not share one table.
        /// </summary>
        private Dictionary<string, string> _documentType = new Dictionary<string, string>();
        private string _fileDescription = string.Empty;
        private string _friendlyName = string.Empty;
        private string _identifier = string.Empty;
        private string _metaData = string.Empty;
        private ModeChoices _mode = ModeChoices.Window;
        private string _originatorId = "CTRL_OriginatorID";
        private string _originatorName = "CTRL_OriginatorName";
        private string _password = string.Empty;
        private bool _showTooltips = true;
        private bool _useDefaultText = true;
        /// <summary>
        /// Starts at the shared default and is replaced only when the backend properties carry a
        /// parseable MaximumUploadSize entry.
        /// </summary>
        private int _maximumUploadSize = DefaultValues.MaximumUploadSize;

        /// <summary>
        /// Rebuilds the element from binary serialization; every key read here must match a key
        /// written by GetObjectData, since a missing key makes SerializationInfo throw. Several
        /// keys keep a leading underscore ("_mode", "_useDefaultText") and must be spelled exactly
        /// that way.
        /// </summary>
        protected FilestoreElement(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this._collectionUid = info.GetString("collectionUID");
            this._fileDescription = info.GetString("description");
            this._password = info.GetString("password");
            this._identifier = info.GetString("identifier");
            this._metaData = info.GetString("metaData");
            this._defaultPassword = info.GetString("defaultPassword");
            this._defaultSecurity = info.GetString("defaultSecurity");
            this._defaultUsername = info.GetString("defaultUsername");
            this._originatorId = info.GetString("originatorID");
            this._originatorName = info.GetString("originatorName");
            this._friendlyName = info.GetString("friendlyName");
            this._showTooltips = info.GetBoolean("showTooltips");
            this._showDescription = info.GetBoolean("showDescription");
            this._showPassword = info.GetBoolean("showPassword");
            this._showIdentifier = info.GetBoolean("showIdentifier");
            this._showMetadata = info.GetBoolean("showMetadata");
            this._showDocumentType = info.GetBoolean("showDocumentType");
            this._documentType = (Dictionary<string, string>)info.GetValue("documentType", typeof(Dictionary<string, string>));
            this._mode = (ModeChoices)info.GetValue("_mode", typeof(ModeChoices));
            this._useDefaultText = info.GetBoolean("_useDefaultText");
            this._allowedFileTypes = info.GetString("_allowedFileTypes");
            // Read with GetInt32, so the stored value must have been written as an int, which
            // GetObjectData does.
            this._maximumUploadSize = info.GetInt32("_maximumUploadSize");
        }

        /// <summary>
        /// Writes the base data first, then every setting under the key names the deserialization
        /// constructor reads; renaming a key here without changing the reader breaks loading of
        /// saved data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("collectionUID", this._collectionUid);
            info.AddValue("description", this._fileDescription);
            info.AddValue("password", this._password);
            info.AddValue("identifier", this._identifier);
            info.AddValue("metaData", this._metaData);
            info.AddValue("defaultPassword", this._defaultPassword);
            info.AddValue("defaultSecurity", this._defaultSecurity);
            info.AddValue("defaultUsername", this._defaultUsername);
            info.AddValue("originatorID", this._originatorId);
            info.AddValue("originatorName", this._originatorName);
            info.AddValue("friendlyName", this._friendlyName);
            info.AddValue("showTooltips", this._showTooltips);
            info.AddValue("showDescription", this._showDescription);
            info.AddValue("showPassword", this._showPassword);
            info.AddValue("showIdentifier", this._showIdentifier);
            info.AddValue("showMetadata", this._showMetadata);
            info.AddValue("showDocumentType", this._showDocumentType);
            info.AddValue("documentType", this._documentType);
            info.AddValue("_mode", this._mode);
            info.AddValue("_useDefaultText", this._useDefaultText);
            info.AddValue("_allowedFileTypes", this._allowedFileTypes);
            info.AddValue("_maximumUploadSize", this._maximumUploadSize);
        }

        /// <summary>
        /// Copies all settings from another file-attachment element through the properties, with
        /// DisableValidation set for the whole run and cleared only after the last assignment.
        /// Description is read through INode, so it takes the node's Description rather than
        /// FileDescription.
        /// </summary>
        public FilestoreElement(IFilestoreElement copyFrom)
            : base(copyFrom)
        {
            DisableValidation = true;
            this.CollectionUIDVariableName = copyFrom.CollectionUIDVariableName;
            this.Description = ((INode)copyFrom).Description;
            this.Password = copyFrom.Password;
            this.Identifier = copyFrom.Identifier;
            this.MetaData = copyFrom.MetaData;
            this.DefaultPassword = copyFrom.DefaultPassword;
            this.DefaultSecurity = copyFrom.DefaultSecurity;
            this.DefaultUsername = copyFrom.DefaultUsername;
            this.OriginatorIDVariableName = copyFrom.OriginatorIDVariableName;
            this.OriginatorNameVariableName = copyFrom.OriginatorNameVariableName;
            this.FriendlyName = copyFrom.FriendlyName;
            this.ShowTooltips = copyFrom.ShowTooltips;
            this.ShowDescription = copyFrom.ShowDescription;
            this.ShowPassword = copyFrom.ShowPassword;
            this.ShowIdentifier = copyFrom.ShowIdentifier;
            this.ShowMetadata = copyFrom.ShowMetadata;
            this.ShowDocumentType = copyFrom.ShowDocumentType;
            this.UseDefaultText = copyFrom.UseDefaultText;
            // Copies the pairs into a new dictionary so later edits to one element's table do not
            // show up in the other.
            DocumentType = new Dictionary<string, string>(copyFrom.DocumentType);
            Mode = copyFrom.Mode;
            this.AllowedFileTypes = copyFrom.AllowedFileTypes;
            this.MaximumUploadSize = copyFrom.MaximumUploadSize;
            DisableValidation = false;
        }

        /// <summary>
        /// Copies only what the base takes from a general element; every file-attachment setting
        /// keeps its field default, and the type table starts empty.
        /// </summary>
        public FilestoreElement(IElement copyFrom)
            : base(copyFrom)
        {
            DocumentType = new Dictionary<string, string>();
        }

        public FilestoreElement(string id, string name, ILayoutPositioner container,
            DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
            DocumentType = new Dictionary<string, string>();
        }

        public FilestoreElement()
        {
            DocumentType = new Dictionary<string, string>();
        }

        /// <summary>
        /// Rebuilds the element from a backend question by reading the Mapping entries that
        /// ConvertToBackendObject writes. Only MaximumUploadSize and AllowedFileTypes are checked
        /// for null; the other entries are read directly. The whole parse runs with
        /// DisableValidation set.
        /// </summary>
        public FilestoreElement(QuestionnaireQuestion backendQuestion, string collectionUidVariableName,
            string originatorIdVariableName, string originatorNameVariableName,
            ILayoutPositioner container,
            DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            var d = new QuestionCustomProperties(backendQuestion.CustomProperties);
            this.DisableValidation = true;
            this.CollectionUIDVariableName = collectionUidVariableName;
            this.OriginatorIDVariableName = originatorIdVariableName;
            this.OriginatorNameVariableName = originatorNameVariableName;
            // bool.Parse accepts "True" or "False" in any case, which is what bool.ToString writes
            // in ConvertToBackendObject; any other text throws FormatException.
            this.ShowTooltips = bool.Parse(d.Mapping["ShowTooltips"].Text);
            this.FileDescription = d.Mapping["Description"].Text;
            this.ShowDescription = d.Mapping["Description"].Display;
            // Mirrors the writer, which stores an empty ButtonText when the default text is used.
            // An empty or missing button text therefore restores UseDefaultText as true.
            this.UseDefaultText = string.IsNullOrEmpty(d.ButtonText);
            this.Password = d.Mapping["Password"].Text;
            this.ShowPassword = d.Mapping["Password"].Display;
            this.Identifier = d.Mapping["Identifier"].Text;
            this.ShowIdentifier = d.Mapping["Identifier"].Display;
            this.MetaData = d.Mapping["MetaData"].Text;
            this.ShowMetadata = d.Mapping["MetaData"].Display;
            this.DefaultPassword = d.Mapping["DefaultPassword"].Text;
            this.DefaultSecurity = d.Mapping["DefaultSecurity"].Text;
            this.DefaultUsername = d.Mapping["DefaultUsername"].Text;
            int temp;
            // A size that fails int.TryParse, such as "10MB", leaves the current value untouched
            // instead of throwing.
            if (d.Mapping["MaximumUploadSize"] != null && int.TryParse(d.Mapping["MaximumUploadSize"].Text, out temp))
            {
                this.MaximumUploadSize = temp;
            }
            if (d.Mapping["AllowedFileTypes"] != null)
            {
                this.AllowedFileTypes = d.Mapping["AllowedFileTypes"].Text;
            }

            // Parsed ignoring case because ConvertToBackendObject writes the mode lowercased; for
            // example "window" maps back to ModeChoices.Window. An unknown name throws
            // ArgumentException.
            this.Mode = (ModeChoices)Enum.Parse(typeof(ModeChoices), d.Mode, true);
            this.ShowDocumentType = d.Mapping["DocumentType"].Display;

            this.DocumentType = new Dictionary<string, string>();
            var temps = d.Mapping["DocumentType"].Values;
            // Parses the '§'-separated list of "key,value" pairs written by
            // ConvertToBackendObject. For example "INV,Invoice§CT,Contract" gives two entries,
            // INV→Invoice and CT→Contract, and an empty or blank string gives no entries.
            foreach (var s in temps.Split('§'))
            {
                if (s.Trim().Length > 0)
                {
                    // Only the first two comma-separated pieces are used, so "A,B,C" stores A→B. A
                    // piece with no comma throws IndexOutOfRangeException, and a repeated key
                    // makes Dictionary.Add throw ArgumentException.
                    var aux = s.Split(',');
                    DocumentType.Add(aux[0], aux[1]);
                }
            }
            DisableValidation = false;
        }

        /// <summary>
        /// Name of the variable to which the collectionuid will be set when 
        /// the interview is loaded.
        /// </summary>
        public string CollectionUIDVariableName
        {
            get { return _collectionUid; }
            set
            {
                _collectionUid = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Description to be included on the metadata page.
        /// </summary>
        public string FileDescription
        {
            get { return _fileDescription; }
            set
            {
                _fileDescription = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Password to be used to encrypt the file.  Optional.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// File identifier, to be included in the metadata page.  
        /// Does not have to be unique between files.
        /// </summary>
        public string Identifier
        {
            get { return _identifier; }
            set
            {
                _identifier = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// A string of additional meta data to be included with the file collection.
        /// </summary>
        public string MetaData
        {
            get { return _metaData; }
            set
            {
                _metaData = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string DefaultPassword
        {
            get { return _defaultPassword; }
            set
            {
                _defaultPassword = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string DefaultSecurity
        {
            get { return _defaultSecurity; }
            set
            {
                _defaultSecurity = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string DefaultUsername
        {
            get { return _defaultUsername; }
            set
            {
                _defaultUsername = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string OriginatorIDVariableName
        {
            get { return _originatorId; }
            set
            {
                _originatorId = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string OriginatorNameVariableName
        {
            get { return _originatorName; }
            set
            {
                _originatorName = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public string FriendlyName
        {
            get { return _friendlyName; }
            set
            {
                _friendlyName = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public bool ShowTooltips
        {
            get { return _showTooltips; }
            set
            {
                _showTooltips = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Assigning a value raises ModeChanged before Changed, so ModeChanged handlers run before
        /// general change handlers.
        /// </summary>
        public ModeChoices Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                this.OnModeChanged(EventArgs.Empty);
                this.OnChanged(EventArgs.Empty);
            }
        }

        public event EventHandler ModeChanged;

        public bool ShowDescription
        {
            get { return _showDescription; }
            set
            {
                _showDescription = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public bool ShowDocumentType
        {
            get { return _showDocumentType; }
            set
            {
                _showDocumentType = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public bool ShowPassword
        {
            get { return _showPassword; }
            set
            {
                _showPassword = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public bool ShowIdentifier
        {
            get { return _showIdentifier; }
            set
            {
                _showIdentifier = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public bool ShowMetadata
        {
            get { return _showMetadata; }
            set
            {
                _showMetadata = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Assigning a new dictionary raises Changed, but adding to or removing from the current
        /// dictionary does not.
        /// </summary>
        public Dictionary<string, string> DocumentType
        {
            get { return _documentType; }
            set
            {
                _documentType = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// True indicates that the pages under this node should use the control's
        /// default text, which will be different based on the mode.  False 
        /// indicates we use the value from the Text property, which will always be a scalar.
        /// </summary>
        public bool UseDefaultText
        {
            get { return _useDefaultText; }
            set
            {
                _useDefaultText = value;
                this.OnChanged(EventArgs.Empty);
            }
        }

        public int MaximumUploadSize
        {
            get { return _maximumUploadSize; }
            set { _maximumUploadSize = value; }
        }

        /// <summary>
        /// Holds a space-separated list of extensions; null is stored as is.
        /// </summary>
        public string AllowedFileTypes
        {
            get
            {
                return _allowedFileTypes;
            }


            set
            {
                // Strips every character other than letters, digits, spaces, semicolons and
                // commas, splits on those three separators and joins the non-empty pieces with
                // single spaces. For example ".pdf, *.docx;;jpg" is cleaned to "pdf, docx;;jpg",
                // split into "pdf", "", "docx", "", "jpg", and stored as "pdf docx jpg".
                if (value != null)
                {
                    //clean string: keep only numbers, letters and blanks, semi-colons or commas.
                    var noHtmlRegEx = new Regex("[^a-zA-Z0-9 \\;\\,]");
                    string cleaned = noHtmlRegEx.Replace(value, string.Empty);

                    string[] extensions = cleaned.Split(' ', ',', ';');

                    //eliminate blanks entries
                    value = string.Join(" ",
                        extensions.Select(fileExtension => new { fileExtension, trimmed = fileExtension.Trim() })
                         .Where(a => a.trimmed.Length > 0)
                         .Select(a => a.fileExtension)
                         .ToArray());

                }

                _allowedFileTypes = value;
            }
        }


        /// <summary>
        /// Checks for subscribers first, because raising an event with no handlers would
        /// dereference null.
        /// </summary>
        protected void OnModeChanged(EventArgs e)
        {
            if (ModeChanged != null)
            {
                ModeChanged(this, e);
            }
        }

        /// <summary>
        /// Casts to IFilestoreElement so the visitor's overload for this interface is chosen
        /// instead of a more general one.
        /// </summary>
        public override object Accept(NodeVisitor visitor, object[] parameters)
        {
            return visitor.Visit((IFilestoreElement)this, parameters);
        }

        /// <summary>
        /// The element is a leaf in the composite, so it accepts no child of any type and has none
        /// to remove.
        /// </summary>
        public override bool CanAdd(Type o)
        {
            return false;
        }

        public override bool CanRemove(INode childnode)
        {
            return false;
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            return false;
        }

        /// <summary>
        /// Builds the backend form as four questions: the main "FileStore" question and three
        /// hidden questions for CollectionUID, OriginatorID and OriginatorName. All four share the
        /// main question's SortOrder. The hidden questions' names are recorded in the main
        /// question's Mapping so each value can be linked back to its hidden question.
        /// </summary>
        public override object ConvertToBackendObject()
        {
            var q = (QuestionnaireQuestion)base.ConvertToBackendObject();
            q.Type = "FileStore";

            var customProperties = new QuestionCustomProperties(q.CustomProperties);
            // Stores the element's Text only when UseDefaultText is false. The backend constructor
            // treats an empty ButtonText as "use default text", so the flag survives the round
            // trip.
            customProperties.ButtonText = !UseDefaultText ? this.Text : String.Empty;

            // Hidden
            var customProperty = new QuestionCustomProperties();
            customProperty.Hidden = true;
            if (Parent is IGroup)
                customProperty.Group = Parent.UniqueID;
            String hiddenCustomProperties = customProperty.ToString();

            // CollectionUID
            var cQuestionCollectionUID =
                _CreateSignQuestion("CollectionUID", q.SortOrder, CollectionUIDVariableName, hiddenCustomProperties);
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(cQuestionCollectionUID.Name, "CollectionUID"));

            // OriginatorID
            var cQuestionOriginatorID =
                _CreateSignQuestion("OriginatorID", q.SortOrder, OriginatorIDVariableName, hiddenCustomProperties);
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(cQuestionOriginatorID.Name, "OriginatorID"));

            // OriginatorName
            var cQuestionOriginatorName =
                _CreateSignQuestion("OriginatorName", q.SortOrder, OriginatorNameVariableName, hiddenCustomProperties);
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(cQuestionOriginatorName.Name, "OriginatorName"));

            // Each entry is created first with an empty source name, because the indexer
            // assignments below can only fill entries that already exist.
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "ShowTooltips"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "Description"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "Password"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "Identifier"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "MetaData"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "DefaultPassword"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "DefaultSecurity"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "DefaultUsername"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "DocumentType"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "ShowDocumentType"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "MaximumUploadSize"));
            customProperties.Mapping.Add(customProperties.Mapping.CreateMap(String.Empty, "AllowedFileTypes"));

            customProperties.Mapping["ShowTooltips"].Text = ShowTooltips.ToString();
            customProperties.Mapping["Description"].Text = FileDescription;
            customProperties.Mapping["Description"].Display = ShowDescription;
            customProperties.Mapping["Password"].Text = Password;
            customProperties.Mapping["Password"].Display = ShowPassword;
            customProperties.Mapping["Identifier"].Text = Identifier;
            customProperties.Mapping["Identifier"].Display = ShowIdentifier;
            customProperties.Mapping["MetaData"].Text = MetaData;
            customProperties.Mapping["MetaData"].Display = ShowMetadata;
            customProperties.Mapping["DefaultPassword"].Text = DefaultPassword;
            customProperties.Mapping["DefaultSecurity"].Text = DefaultSecurity;
            customProperties.Mapping["DefaultUsername"].Text = DefaultUsername;
            // Written with the invariant culture so the number has no culture-specific formatting.
            customProperties.Mapping["MaximumUploadSize"].Text = MaximumUploadSize.ToString(System.Globalization.CultureInfo.InvariantCulture);
            customProperties.Mapping["AllowedFileTypes"].Text = AllowedFileTypes;

            // Serializes the table as "key,value" pairs, each followed by '§', with the trailing
            // '§' trimmed. For example {INV:Invoice, CT:Contract} becomes
            // "INV,Invoice§CT,Contract" in dictionary enumeration order, and an empty or null
            // table becomes an empty string.
            var documentTypes = new StringBuilder();

            if (DocumentType != null)
            {
                foreach (var key in DocumentType.Keys)
                {
                    documentTypes.Append(key);
                    documentTypes.Append(',');
                    documentTypes.Append(DocumentType[key]);
                    documentTypes.Append('§');
                }
            }
            customProperties.Mapping["DocumentType"].Values = documentTypes.ToString().TrimEnd('§');
            customProperties.Mapping["DocumentType"].Display = ShowDocumentType;
            // Lowercased here; the backend constructor parses it ignoring case.
            customProperties.Mode = Mode.ToString().ToLower();

            var backendProperties = customProperties.ToString();
            q.CustomProperties = backendProperties;
            // Callers get an object array rather than one question and must handle all four
            // entries.
            return new[] { q, cQuestionCollectionUID, cQuestionOriginatorID, cQuestionOriginatorName };
        }

        /// <summary>
        /// Fixed type identifier for this kind of node.
        /// </summary>
        public override string GetNodeTypeId()
        {
            return "filestore";
        }

        /// <summary>
        /// Creates one hidden text question bound to a project variable. Its name is the parent
        /// group's UniqueID plus ":-" when the parent is a group, then the element Id, ":-" and the
        /// value name. For example group "G1", Id "Q5" and "CollectionUID" give
        /// "G1:-Q5:-CollectionUID", and without a group "Q5:-CollectionUID". Reading and writing
        /// the project variable are turned on only when the variable name differs from the empty
        /// string, and a null name counts as different.
        /// </summary>
        QuestionnaireQuestion _CreateSignQuestion(string name, int sortorder, string varname, string cp)
        {
            return new QuestionnaireQuestion
            {
                Name = (Parent is IGroup ? Parent.UniqueID + ":-" : String.Empty) + this.Id + ":-" + name,
                Text = name,
                Type = "HiddenText",
                SortOrder = sortorder,
                VariableName = varname,
                CustomProperties = cp,
                SetProjectVariable = varname != String.Empty,
                GetProjectVariable = varname != String.Empty,
            };
        }

    }
}
