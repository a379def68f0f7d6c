/*
 * Holds default values for project, workflow and interview element properties as compile-time
 * constants. Because they are const, each value is copied into the code that uses it when that
 * code is compiled. Changing a value here therefore takes effect elsewhere only after that code is
 * rebuilt. The members are implicitly static, so nothing needs an instance of the class.
 */
using System;

using Zenleza.OC.Design.Interview.Interface.Rules;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    public class DefaultValues
    {
        public const Boolean AllowContinue = false;

        // AppletTypeVariable is no longer in use - we keep it defined to support legacy projects
        public const string AppletTypeVariableName = "";

        /// <summary>
        /// Most string defaults here are empty strings rather than null, so code that reads them
        /// gets "" and String.IsNullOrEmpty treats them as unset.
        /// </summary>
        public const string ApplicationName = "";

        public const string CustomUrl = "";
        public const string Buildtable = "";
        public const bool CascadedReset = false;
        public const string CheckedText = "Checked";
        /// <summary>
        /// CheckedValue and UnCheckedValue are the lowercase "true" and "false". Boolean.ToString
        /// produces the capitalised "True" and "False", so a case-sensitive ordinal comparison
        /// between the two spellings does not match.
        /// </summary>
        public const string CheckedValue = "true";

        public const string CollectionIDVariableName = "";

        /// <summary>
        /// Unlike the empty variable-name defaults around it, this one and the two originator names
        /// further down carry fixed names with the CTRL_ prefix.
        /// </summary>
        public const string CollectionUIDVariableName = "CTRL_CollectionUID";
        public const string CommandVariableName = "";

        public const string Condition = "";
        public const int DecimalDigit = -1;
        public const string DefaultCustomFormat = "";

        public const string DefaultPassword = "";

        public const string DefaultSecurity = "";

        public const TextBoxElementSymbolTypeChoices DefaultSymbol = TextBoxElementSymbolTypeChoices.None;
        public const string DefaultText = "";

        public const string DefaultUsername = "";
        public const string DefaultValue = "";

        public const string Description = "";

        public const string DescriptionStyles = "";

        // The following constants define the Display/Static property,
        // i.e. wether form elements are input or just view elements
        public const DisplayModeChoices DisplayMode = DisplayModeChoices.Static;

        public const bool ElementsShowIcons = false;

        /// <summary>
        /// Both sign check defaults are on. A project that never sets them starts with both checks
        /// enabled.
        /// </summary>
        public const bool EnableSignCheck = true;
        public const bool EnableSuperSensitiveSignCheck = true;
        public const string Events_OnChange = "";
        public const string Events_OnClick = "";
        public const string Events_OnEnter = "";
        public const string Events_OnKeyPress = "";
        public const string Events_OnLeave = "";
        public const string Events_OnLoad = "";
        public const string Events_OnValidate = "";
        public const string ExitLink = "";

        public const string ExportName = "";
        // Needed for formx
        public const string FileDescription = "";
        public const string FormDataTargetNamespace = "tmp";
        public const string FormDataTargetUri = "http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/";

        public const string FriendlyName = "";


        public const bool GetProjectVariable = false;
        public const bool GetUserVariable = false;
        public const string GroupStyles = "";

        public const int Height = -1;
        public const string HelpID = "";
        public const bool Hidden = false;
        public const string HTML = "";

        public const string Icon = "";

        public const string Identifier = "";

        public const string IFrameUrl = "";
        public const string ImageUrl = "";
        /// <summary>
        /// This default is on while ElementsShowIcons above is off, so input elements and other
        /// elements differ in icon display unless one of them is set explicitly.
        /// </summary>
        public const bool InputElementsShowIcons = true;

        public const bool IsFreeLayout = false;
        public const bool IsVisibleInLayout = true; // base properties
        public const bool IsVisibleInSigning = true;
        public const bool IsThousandSeparator = true;

        public const string PlaceholderText = "";

        public const LabelElementTypeChoices LabelElementType = LabelElementTypeChoices.Text;
        public const string LabelStyles = "";
        public const string Layout = "";  // Defunct - choices will be freelayout, table, list..

        public const string LinkUrl = "";
        public const int MaxLength = 255;

        public const int MaximumResultAmount = 50;

        /// <summary>
        /// Arbitrary text holder used for information exchange...
        /// </summary>
        public const string MetaData = "";
        public const ModeChoices Mode = ModeChoices.Window;

        // Constants used for saving the OIOXML of the current collection
        public const string OIOXMLExportName = "";
        public const string OIOXMLExportNameVariableName = "";
        public const LinkOpenMode OpenMode = LinkOpenMode.NewWindow;
        public const bool OptimizedForSearch = false;

        /// <summary>
        /// The option ids and texts share their number suffix: id1 goes with text1 and id2 with
        /// text2. Any change should keep the pairs aligned.
        /// </summary>
        public const string Option1ID = "id1";
        public const string Option1Text = "text1";
        public const string Option2ID = "id2";
        public const string Option2Text = "text2";
        public const string OriginatorIDVariableName = "CTRL_OriginatorID";

        public const string OriginatorNameVariableName = "CTRL_OriginatorName";

        public const string Password = "";
        public const bool ReadOnly = false;
        public const string ReceiptIdVariableName = "";

        public const RequiredChoices Required = RequiredChoices.NotRequired;
        /// <summary>
        /// A const of a reference type other than string can only be null in C#, so Rules has no
        /// non-null default here. Code that reads it must handle null.
        /// </summary>
        public const SentenceFragmentValueCollection Rules = null;

        public const string Script = "";

        public const bool SetProjectVariable = false;
        public const bool SetUserVariable = false;
        public const bool ShowActivitySet = true;
        public const bool ShowBorder = false;
        public const bool ShowDescription = false;
        public const bool ShowDocumentType = false;
        public const bool ShowIdentifier = false;
        public const bool ShowMetadata = false;
        public const bool ShowPassword = false;
        public const bool ShowPhases = true;
        public const bool ShowTooltips = true;
        public const string SignExportName = "";
        public const string SignExportNameVariableName = "";
        public const string SignIdVariableName = "";

        public const string SigningValidationIdVariableName = "";

        public const string Styles = "";
        public const string StylesImplementation = "";
        public const int TabOrder = 0;

        public const int TextAreaMaxLength = 32767;

        public const bool ShowCharacterCount = true;

        public const TextBoxElementTypeChoices TextBoxElementType = TextBoxElementTypeChoices.Text;
        public const string TransactionIdVariableName = "";
        public const string UnCheckedText = "UnChecked";
        public const string UnCheckedValue = "false";
        public const bool UseDefaultStreamerButtonText = true;
        public const string ValidationScriptFunction = "";
        public const string ValidationScriptName = "";
        public const string VariableName = "";
        /// <summary>
        /// Enum-typed defaults such as this one must name a member of their enum type. Changing one
        /// means choosing another member of the same type.
        /// </summary>
        public const VariableTypeChoices VariableType = VariableTypeChoices.Text;
        public const string WaitText = "";
        public const int Width = -1;

        public const int MaximumUploadSize = 1024;
    }
}
