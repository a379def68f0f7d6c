/*
 * Gathers the element and attribute names, and a few fixed attribute values, used by the workflow
 * XML conversion code in this assembly. The class is internal and every member is a const string,
 * so each value is copied into its callers at compile time. Changing one value changes every XML
 * name built from it. XML names are case sensitive, so the mixed casing here, such as
 * CreateReceipt beside autoGenerateReceipt, must be kept exactly.
 */
namespace Zenleza.OC.Design.Interview.Business.Conversion.Xml
{
    internal static class WorkflowXmlConstants
    {
        /// <summary>
        /// Lower-case attribute names for the email resume link activity. They are different
        /// strings from the ResumeExportType and ResumeEmailSubject keys in the OC Constants class.
        /// </summary>
        public const string EmailResumeLinkExportType= "exportType";
        public const string EmailResumeLinkSubject = "subject";
        public const string RoleToInvite = "roleToInvite";
		public const string FormXmlSchemaNode = "FormXmlSchema";
        public const string AutoGenerateFormXmlSchema = "autoGenerateFormXmlSchema";
		/// <summary>
		/// The oioXml, aggregate and signData groups each have the same three members: an
		/// export-name attribute, an autoGenerate attribute and an ExportData element. The receipt
		/// group adds a CreateReceipt flag and names its element ReceiptExportDataInfo.
		/// </summary>
		public const string OioXmlExportNameAttribute = "oioXmlExportName";
		public const string AutoGenerateOioXmlAttribute = "autoGenerateOioXml";
        public const string OioXmlExportDataElement = "OioXmlExportData";
		public const string TransactionXmlExportNameAttribute = "TransactionXmlExportName";			//Used by Infopath
        public const string GenerateSingleSchemaAttribute = "GenerateSingleSchema";						//Used by Infopath
		public const string AggregateExportNameAttribute = "aggregateExportName";
		public const string AutoGenerateAggregateAttribute = "autoGenerateAggregate";
        public const string AggregateExportDataElement = "AggregateExportData";
		public const string SignDataExportNameAttribute = "signDataExportName";
        public const string AutoGenerateSignDataAttribute = "autoGenerateSignData";
        public const string SignDataExportDataElement = "SignDataExportData";
        public const string ReceiptExportNameAttribute = "receiptExportName";
        public const string CreateReceiptAttribute = "CreateReceipt";
        public const string CreateOioXmlAttribute = "CreateOioXml";
        public const string CreateSignDataAttribute = "CreateSignData";
        public const string AutoGenerateReceiptAttribute = "autoGenerateReceipt";
        /// <summary>
        /// The element value ends in Info, unlike the member name, so search by the value when
        /// tracing it in XML.
        /// </summary>
        public const string ReceiptExportDataElement = "ReceiptExportDataInfo";
        public const string ReceiptExportDataTypeElement = "ReceiptExportDataType";
        public const string HtmlReceiptOutputFormat = "HtmlReceiptOutputFormat";
        public const string HtmlReceiptCssUrlSourceAttribute = "htmlReceiptCssUrlSource";
		public const string HtmlReceiptCssUrl = "HtmlReceiptCssUrl";
        public const string HtmlReceiptCssUrlVariableAttribute = "htmlReceiptCssUrlVariable";
        public const string HtmlReceiptLogoUrlSourceAttribute = "htmlReceiptLogoUrlSource";
        public const string HtmlReceiptLogoUrlLiteralAttribute = "htmlReceiptLogoUrlLiteral";
		public const string HtmlReceiptLogoUrlVariableAttribute = "htmlReceiptLogoUrlVariable";        
        public const string CustomFormdataType = "CustomFormdataType";
        public const string ReceiptType = "ReceiptType";
        public const string DefaultPurposesAttribute = "defaultpurposes";
        public const string NodeElement = "Node";
        public const string ShowPhasesAttribute = "showphases";
        public const string ShowActivitySetAttribute = "showactivitysets";
        /// <summary>
        /// The permission bindings container is the string Security, not a name that matches the
        /// member.
        /// </summary>
        public const string PermissionBindingsElement = "Security";
        public const string PermissionBinding = "PermissionBinding";
        public const string RoleReferenceName = "role";
        public const string PermissionElement = "Permission";
        public const string AccessTypeAttribute = "accesstype";
        public const string PermissionTypeAttribute = "permissiontype";
        public const string DataCollectionActivityElement = "DataCollectionActivity";
        public const string KeyAttribute = "key";
        public const string ReferenceElementRefIdAttribute = "refid";
        /// <summary>
        /// ReferenceElementTypeAttribute, NodeTypeIdAttribute and ScriptTypeAttribute all hold the
        /// string type, so they compare equal at runtime and differ only by member name.
        /// </summary>
        public const string ReferenceElementTypeAttribute = "type";
        /// <summary>
        /// Holds the same string role as RoleReferenceName, so the two compare equal even though
        /// one is named as an attribute name and the other as a value.
        /// </summary>
        public const string RoleReferenceElementTypeAttributeValue = "role";
        public const string NodeReferenceElementTypeAttributeValue = "node";
        public const string PurposeRuleAttribute = "purposerule";
        public const string Language = "language";
        public const string PredecessorsElement = "Predecessors";
        public const string PredecessorElement = "Predecessor";
        public const string CascadedResetAttribute = "cascadedreset";
        public const string PredecessorElementIdAttribute = "predecessorid";
        public const string InterviewAttribute =  "interview";
        public const string DataCollectionActivitiesElement = "DataCollectionActivities";
        public const string NodeTypeIdAttribute = "type";
        /// <summary>
        /// The invitee reference name starts with a capital letter while invitor and
        /// invitationactivity are lower case, and any lookup by these names must keep each casing.
        /// </summary>
        public const string InvitationActivityInviteeRefName = "Invitee";
        public const string InvitationActivityInvitorRefName = "invitor";
        public const string InvitationActivityCommitActivityRefName = "CommitActivity";
        public const string InvitationCommitActivityInvitationActivityRefName = "invitationactivity";
        public const string ScriptAttribute = "script";
        public const string ScriptsElement = "Scripts";
        public const string ScriptBehaviourAttribute = "scriptBehaviour";
        public const string ScriptNameElement = "Script";
        public const string PropagateToChildren = "PropagateToChildren";
        public const string ScriptTypeAttribute = "type";
        public const string ValueAttribute = "value";
        public const string CustomDatasElement = "CustomDatas";
        public const string CustomDataElement = "CustomData";
        public const string RolesElement = "Roles";
        public const string RoleElement = "Role";
        public const string NodeIdAttribute = "id";
        public const string NodeTextAttribute = "text";
        public const string NodeDescriptionAttribute = "description";
        public const string PropertiesElement = "Properties";
        public const string ChildrenElement = "Children";
        public const string FormIdAttribute = "formid";
        public const string NamespaceAttribute = "namespace";
        public const string NamespaceUriAttribute = "nameSpaceUri";
        /// <summary>
        /// Receipt recipients use the string ReceiptSendTo, which does not match the member name
        /// ReceiptEmails.
        /// </summary>
        public const string ReceiptEmails = "ReceiptSendTo";
        public const string Email = "Email";
        public const string ReceiptMailBody = "ReceiptMailBody";
        public const string ReceiptMailFormat = "ReceiptMailFormat";
        public const string ReceiptMailSubject = "ReceiptMailSubject";
        public const string ReceiptSendFrom = "ReceiptSendFrom";
        public const string ProjectBuilderTemplateNameAttribute = "template";
        public const string EnableSignCheckAttribute = "enablesigncheck";
        public const string EnableSuperSensitiveSignCheckAttribute = "enablesupersensitivesigncheck";
        public const string HiddenAttribute = "hidden";
        public const string OcmsVersionAttribute = "ocmsversion";
        public const string AttemptAutoCloseAttributeName = "autoclose";
		/// <summary>
		/// EmailSubject and ExportType are capitalised reference names. They are separate from the
		/// lower-case subject and exportType attribute names at the top of the class.
		/// </summary>
		public const string EmailSubjectRefName = "EmailSubject";
		public const string ExportTypeRefName = "ExportType";
		public const string ExternalResources = "ExternalResources";
		public const string ExternalResource = "Resource";
		public const string ExternalResourceNameAttribute = "name";
		public const string ExternalResourceContentTypeAttribute = "contenttype";
		public const string ExternalResourceLocationAttribute = "location";
		public const string EnableInterviewSessionAttribute = "enableinterviewsession";
		public const string XsltStyleSheetName = "xsltstylesheetname";
        public const string CategoriesElement = "Categories";
        public const string CategoryElement = "Category";
        /// <summary>
        /// Starts with a lower-case letter, unlike the IncludeRootElementInProjectVariables key in
        /// the OC Constants class, so the two strings do not compare equal.
        /// </summary>
        public const string IncludeRootElementInProjectVariablesAttribute = "includeRootElementInProjectVariables";
    }
}
