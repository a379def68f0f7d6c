/*
 * Exposes a filestore interview element's settings to a property grid. Each public property reads
 * straight from the wrapped IFilestoreElement. Each setter instead wraps the new value in a
 * SetValueCommand and hands it to _ExecuteCommand, using the command stack that the constructor
 * passed to the base class. Attributes supply grid labels, descriptions, defaults and editors, and
 * Browsable(false) keeps some members off the grid while leaving them usable from code.
 * DocumentType converts in both directions between the node's string pairs and a list of
 * DocumentType rows.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Grid-facing wrapper over one filestore node; its getters read only from that node, so two
    /// instances over the same node show the same values.
    /// </summary>
    public class FilestoreProperties : UsesExpressionProperties
    {
        /// <summary>
        /// Requiring IFilestoreElement here is what the cast in Node depends on; the node and
        /// command stack are passed on to the base class.
        /// </summary>
        public FilestoreProperties(IFilestoreElement node, CommandStack commandStack) : base(node, commandStack)
        {
        }

        /// <summary>
        /// Hides the inherited Node with the filestore type so the properties below can reach
        /// filestore members; the cast relies on the base returning the node given to the
        /// constructor.
        /// </summary>
        private IFilestoreElement Node
        {
            get { return (IFilestoreElement) base.Node; }
        }

        #region Properties

        /// <summary>
        /// DefaultValue only tells the property grid which value counts as unchanged, shown
        /// non-bold and restored by Reset; it does not set the node's value.
        /// </summary>
        [LocalizedName("CollectionUIDVariableName_txt", typeof (FilestoreProperties))]
        [DefaultValue("CTRL_CollectionUID")]
        [LocalizedDescription("CollectionUIDVariableName_desc", typeof (FilestoreProperties))]
        public string CollectionUIDVariableName
        {
            get { return Node.CollectionUIDVariableName; }
            // The member name is passed as a string literal, not derived from the property, so
            // renaming the property leaves this string as it is.
            set { _ExecuteCommand(new SetValueCommand(Node, value, "CollectionUIDVariableName")); }
        }

        [LocalizedName("ShowTooltips_txt", typeof (FilestoreProperties))]
        [DefaultValue(true)]
        [LocalizedDescription("ShowTooltips_desc", typeof (FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public bool ShowTooltips
        {
            get { return Node.ShowTooltips; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowTooltips")); }
        }

        /// <summary>
        /// Its display name and description are looked up against StreamerProperties rather than
        /// this class, so the resource keys for this entry live with that type.
        /// </summary>
        [LocalizedName("UseDefaultText_txt", typeof (StreamerProperties))]
        [LocalizedDescription("UseDefaultText_desc", typeof (StreamerProperties))]
        [DefaultValue(true)]
        public bool UseDefaultText
        {
            get { return Node.UseDefaultText; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "UseDefaultText")); }
        }

        [LocalizedName("FileDescription_txt", typeof (FilestoreProperties))]
        [DefaultValue("")]
        [LocalizedDescription("FileDescription_desc", typeof (FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public string FileDescription
        {
            get { return Node.FileDescription; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "FileDescription")); }
        }

        /// <summary>
        /// Browsable(false) removes Password from the grid, but it stays a public property that
        /// code can still set through the same command path.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public string Password
        {
            get { return Node.Password; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "Password")); }
        }

        [LocalizedName("Identifier_txt", typeof (FilestoreProperties))]
        [DefaultValue("")]
        [LocalizedDescription("Identifier_desc", typeof (FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public string Identifier
        {
            get { return Node.Identifier; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "Identifier")); }
        }

        /// <summary>
        /// The grid treats ModeChoices.Window as the unchanged value for this enum.
        /// </summary>
        [LocalizedName("Mode_txt", typeof (FilestoreProperties))]
        [DefaultValue(ModeChoices.Window)]
        [LocalizedDescription("Mode_desc", typeof (FilestoreProperties))]
        public ModeChoices Mode
        {
            get { return Node.Mode; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "Mode")); }
        }

        /// <summary>
        /// Retrieves the metadata used by the filestore
        /// </summary>
        [LocalizedName("MetaData_txt", typeof(FilestoreProperties))]
        [DefaultValue("")]
        [LocalizedDescription("MetaData_desc", typeof(FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public string MetaData
        {
            get { return Node.MetaData; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "MetaData")); }
        }

        /// <summary>
        /// DefaultPassword, DefaultSecurity and DefaultUsername follow the Password pattern: hidden
        /// from the grid, read from the node, written by command.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public string DefaultPassword
        {
            get { return Node.DefaultPassword; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "DefaultPassword")); }
        }
        [Browsable(false)]
        [DefaultValue("")]
        public string DefaultSecurity
        {
            get { return Node.DefaultSecurity; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "DefaultSecurity")); }
        }
        [Browsable(false)]
        [DefaultValue("")]
        public string DefaultUsername
        {
            get { return Node.DefaultUsername; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "DefaultUsername")); }
        }

        [FilestoreAdvancedFeature]
        [LocalizedName("OriginatorIDVariableName_txt", typeof(FilestoreProperties))]
        [DefaultValue("CTRL_OriginatorID")]
        [LocalizedDescription("OriginatorIDVariableName_desc", typeof(FilestoreProperties))]
        public string OriginatorIDVariableName
        {
            get { return Node.OriginatorIDVariableName; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "OriginatorIDVariableName")); }
        }

        [FilestoreAdvancedFeature]
        [LocalizedName("OriginatorNameVariableName_txt", typeof(FilestoreProperties))]
        [DefaultValue("CTRL_OriginatorName")]
        [LocalizedDescription("OriginatorNameVariableName_desc", typeof(FilestoreProperties))]
        public string OriginatorNameVariableName
        {
            get { return Node.OriginatorNameVariableName; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "OriginatorNameVariableName")); }
        }

        [Browsable(false)]
        [DefaultValue("")]
        public string FriendlyName
        {
            get { return Node.FriendlyName; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "FriendlyName")); }
        }

        [LocalizedName("ShowDescription_txt", typeof(FilestoreProperties))]
        [DefaultValue(false)]
        [LocalizedDescription("ShowDescription_desc", typeof(FilestoreProperties))]
        public bool ShowDescription
        {
            get { return Node.ShowDescription; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowDescription")); }
        }

        /// <summary>
        /// Unlike Height, this setter passes any int through without a range check, so zero or
        /// negative values reach the command as given.
        /// </summary>
        [LocalizedName("MaximumUploadSize_txt", typeof(FilestoreProperties))]
        [DefaultValue(1024)]
        [LocalizedDescription("MaximumUploadSize_desc", typeof(FilestoreProperties))]
        public int MaximumUploadSize
        {
            get { return Node.MaximumUploadSize; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "MaximumUploadSize")); }
        }

        [LocalizedName("AllowedFileTypes_txt", typeof(FilestoreProperties))]
        [DefaultValue(1024)]
        [LocalizedDescription("AllowedFileTypes_desc", typeof(FilestoreProperties))]
        public string AllowedFileTypes
        {
            get { return Node.AllowedFileTypes; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "AllowedFileTypes")); }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public bool ShowPassword
        {
            get { return Node.ShowPassword; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowPassword")); }
        }

        [LocalizedName("ShowIdentifier_txt", typeof(FilestoreProperties))]
        [DefaultValue(false)]
        [LocalizedDescription("ShowIdentifier_desc", typeof(FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public bool ShowIdentifier
        {
            get { return Node.ShowIdentifier; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowIdentifier")); }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        public bool ShowMetadata
        {
            get { return Node.ShowMetadata; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowMetadata")); }
        }

        [LocalizedName("ShowDocumentType_txt", typeof(FilestoreProperties))]
        [DefaultValue(false)]
        [LocalizedDescription("ShowDocumentType_desc", typeof(FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public bool ShowDocumentType
        {
            get { return Node.ShowDocumentType; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ShowDocumentType")); }
        }

        /// <summary>
        /// TypeConverter and Editor point the grid at custom types for showing and editing the
        /// list, while the node holds the data as string pairs keyed by Text.
        /// </summary>
        [LocalizedName("DocumentType_txt", typeof (FilestoreProperties))]
        [TypeConverter(typeof(DocumentTypeTypeConverter))]
        [Editor(typeof(DocumentTypeEditor), typeof(UITypeEditor))]
        [LocalizedDescription("DocumentType_desc", typeof (FilestoreProperties))]
        [FilestoreAdvancedFeature]
        public List<DocumentType> DocumentType
        {
            get 
            {
                // Builds a new list on every read, one DocumentType per node entry, with Key as
                // Text and Value as Value; for example an entry "Invoice" to "INV" reads as Text
                // "Invoice", Value "INV". Changing the returned items does not touch the node
                // until a list is assigned back.
                return Node.DocumentType.Select(pair => new DocumentType
                                                        {
                                                            Text = pair.Key,
                                                            Value = pair.Value
                                                        }).ToList();
            }
            set
            {
                // Turns the list back into a dictionary keyed by Text. ToDictionary throws
                // ArgumentException when two rows share a Text, and ArgumentNullException for a
                // null list or a null Text, so no command is sent in those cases.
                Dictionary<string, string> dictionary = value.ToDictionary(
                    documentType => documentType.Text,
                    documentType => documentType.Value);

                _ExecuteCommand(new SetValueCommand(Node, dictionary, "DocumentType"));
            }
        }

        #region Height
        /// <summary>
        /// new hides the inherited Height member; code holding a base-typed reference still reaches
        /// the base one.
        /// </summary>
        [LocalizedName("Height_txt", typeof(FilestoreProperties))]
        [DefaultValue(-1)]
        [LocalizedDescription("Height_desc", typeof(FilestoreProperties))]
        public new int Height
        {
            get { return Node.Height; }
            // Only values accepted by ElementProperties.validateNumber produce a command; for a
            // rejected value this setter does nothing, leaving the node and the command stack
            // untouched.
            set { if (ElementProperties.validateNumber(value)) _ExecuteCommand(new SetValueCommand(Node, value, "Height")); }
        }
        #endregion

        #endregion
    }
}
