/*
 * Holds the export settings of a form-collecting activity and supplies the editors that build its
 * form data. It records whether the form XML schema and the receipt stylesheet are generated
 * automatically, and it stores the export names for both along with receipt export data. Export
 * names are normally derived from the attached interview's name. A stored name is used only in the
 * custom modes. The flag setters flush the property cache, so the designer's read-only state and
 * property set follow each change, and OnPropertyConstructing decides them per property from
 * whether a data-submission activity under an ancestor transaction lists this activity.
 * GetXmlSchemaForAttachedForm exports the attached questionnaire and writes its schema into a
 * caller's schema set. Three UI type editors build form-data editor dialogs whose builders are
 * created lazily from the root's server information.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;
using System.Reflection;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.CodeDom;
using System.CodeDom.Compiler;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;


using Zenleza.OC.OCMS.Localization;


using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using ContentTypeIds = Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypeIds;
using OcRuntimeContentEnvironment = Zenleza.OC.Design.Interview.Business.ImportExport.OcRuntimeContentEnvironment;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.DataExport;
using Zenleza.DataExport.XmlSchema;
using Zenleza.DataExport.LegacyFormdata;
using Zenleza.OC.Design.Interview.Business.Formdata.Editors;
using Zenleza.OC.Design.Interview.Business.Formdata.Schema;
using System.ComponentModel.Design;
using System.ServiceModel;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Core;
using System.Collections;
using System.Windows.Forms.Design.Behavior;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    /// <summary>
    /// Represents a component that collects some data from someone.
    /// </summary>
    public abstract class DataCollectionActivityBase : ActivityBase, IDataCollectionActivity
    {
		private bool autoGenerateFormXmlSchema;
		private DataCollectionActivityGenerateReceiptOptions autoGenerateReceipt;
		private string/*?*/ formXmlExportName;
		private string/*?*/ receiptExportName;
		/// <summary>
		/// Created up front because the deserializing constructor writes ReceipExportData and Type
		/// through ReceiptExportDataInfo without checking for null.
		/// </summary>
		private ReceiptExportDataInformation _receiptExportdata = new ReceiptExportDataInformation();

		/// <summary>
		/// Initializes a new instance of the <see cref="DataCollectionActivityBase"/> class when deserializing.
		/// </summary>
		protected DataCollectionActivityBase()
		{
			// Set through the properties, not the fields, so the receipt setter also fills
			// ReceiptExportDataInfo from the GenerateXsltForHtml option and both setters flush the
			// property cache and raise OnChanged.
			this.AutoGenerateFormXmlSchema = true;
			this.AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataCollectionActivityBase"/> class.
		/// </summary>
		/// <param name="id">The node ID of the node.</param>
		protected DataCollectionActivityBase(string id)
			: base(id)
		{
			// Same defaults as the parameterless constructor, applied after the base has taken the
			// node id.
			this.AutoGenerateFormXmlSchema = true;
			this.AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataCollectionActivityBase"/> class using another activity as a template.
		/// </summary>
		/// <param name="copyFrom">The activity to get information from.</param>
		protected DataCollectionActivityBase(IActivity copyFrom)
			: base(copyFrom)
		{
			// Defaults are applied after copying, so flag values of the template are not carried
			// over by this constructor.
			AutoGenerateFormXmlSchema = true;
			AutoGenerateReceipt = DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataCollectionActivityBase"/> class from serialization data.
		/// </summary>
		/// <param name="info">Data used for serialization/remoting.</param>
		/// <param name="context">Context associated with the stream.</param>
		protected DataCollectionActivityBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			AutoGenerateFormXmlSchema = info.GetBoolean("AutoGenerateFormXmlSchema");
			AutoGenerateReceipt = ReceiptExportDataInformation.ParseDataCollectionActivityGenerateReceiptOptions(info.GetString("AutoGenerateReceipt"));
			FormXmlSchema = info.GetString("FormXmlSchema");
			ReceiptExportDataInfo.ReceipExportData = info.GetString("ReceiptExportDataInfo");
			ReceiptExportDataInfo.Type = ReceiptExportDataInformation.ParseReceiptExportType(info.GetString("ReceiptExportDataType"));
			// The value lands in the raw field; the getter returns it only when
			// AutoGenerateReceipt is Custom or another non-generated option.
			ReceiptExportName = info.GetString("ReceiptExportName");
			FormXmlExportName = info.GetString("FormXmlExportName");
			// GetBoolean throws SerializationException when the key is absent, so streams written
			// without this key cannot be read here.
			EnableInterviewSession = info.GetBoolean("EnableInterviewSession");
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"/> object with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
		/// <param name="context">The destination for this serialization.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data is written first, and the keys below must match the names read by the
			// deserializing constructor.
			base.GetObjectData(info, context);
			info.AddValue("AutoGenerateFormXmlSchema", AutoGenerateFormXmlSchema);
			// Written as the enum value but read back with GetString and parsed by
			// ReceiptExportDataInformation.
			info.AddValue("AutoGenerateReceipt", AutoGenerateReceipt);
			info.AddValue("FormXmlSchema", FormXmlSchema);
			info.AddValue("ReceiptExportDataInfo", ReceiptExportDataInfo.ReceipExportData);
			info.AddValue("ReceiptExportDataType", ReceiptExportDataInfo.Type);
			// Stores the computed getter value, so in generated modes the derived name such as
			// "Loan_XsltHtmlReceipt" is saved, not the raw field.
			info.AddValue("ReceiptExportName", ReceiptExportName);
			// Likewise the derived name is saved; when AutoGenerateFormXmlSchema is true the
			// loaded value is ignored by the getter.
			info.AddValue("FormXmlExportName", FormXmlExportName);
			info.AddValue("EnableInterviewSession", EnableInterviewSession);
        }

        [PropertyOrder(430)]
        [DefaultValue(false)]
        [Category("Interview"),
        LocalizedName("EnableInterviewSession_txt", typeof(IActivity)),
        LocalizedDescription("EnableInterviewSession_desc", typeof(IActivity))]
        public bool EnableInterviewSession {get; set;}

		[DefaultValue(true)]
		[Category("Export Definition, Schema")]
		[LocalizedName("AutoGenerateFormXmlSchema_txt", typeof(IActivity))]
		[LocalizedDescription("AutoGenerateFormXmlSchema_desc", typeof(IActivity))]
		public bool AutoGenerateFormXmlSchema
		{
			get
			{
				return this.autoGenerateFormXmlSchema;
			}
			set
			{
				this.autoGenerateFormXmlSchema = value;

				// Important to flush property cache so that the FormXmlExportName is readonly if necessary.
				this.FlushPropertyCache();
				// Notifies listeners after the cache flush so they see the updated read-only
				// state.
				this.OnChanged(EventArgs.Empty);
			}
		}

		///<summary>Gets or sets the name of the export in export settings that is generating the receipt.</summary>
		[Category("Export Definition, Receipt")]
		[LocalizedName("ReceiptExportName_txt", typeof(IActivity))]
		[LocalizedDescription("ReceiptExportName_desc", typeof(IActivity))]
		public string ReceiptExportName
		{
			get
			{
                // The name is derived from the receipt mode. For an interview named "Loan":
                // GenerateXsltForPdf gives "Loan_XsltPdfReceipt" and GenerateXsltForHtml gives
                // "Loan_XsltHtmlReceipt". Without an interview the "DefaultQuestionnaire" prefix
                // is used.
                switch (this.AutoGenerateReceipt)
				{
                    //auto generate pdf xslt from xhtml
                    case DataCollectionActivityGenerateReceiptOptions.GenerateXsltForPdf:
                        return (this.InterviewId != null) ? this.InterviewId.Name + "_XsltPdfReceipt" : "DefaultQuestionnaire_XsltPdfReceipt";

                    //auto generate html xslt from xhtml
					case DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml:
                        return (this.InterviewId != null) ? InterviewId.Name + "_XsltHtmlReceipt" : "DefaultQuestionnaire_XsltHtmlReceipt";

					case DataCollectionActivityGenerateReceiptOptions.Custom:
					default:
                        // Only Custom and any other option read the stored name. If it is null or
                        // empty the result falls back to "Loan_XsltReceipt" for the example
                        // interview.
                        if (!string.IsNullOrEmpty(receiptExportName))
							return receiptExportName;
						return (this.InterviewId != null) ? this.InterviewId.Name + "_XsltReceipt" : "DefaultQuestionnaire_XsltReceipt";
				}
			}
			set
			{
				// Stored whatever the mode; it has no visible effect until AutoGenerateReceipt is
				// switched to a non-generated option.
				this.receiptExportName = value;
			}
		}

		/// <summary>
		/// The formdata describing the schema of the collected form.
		/// </summary>
		[LocalizedName("FormXmlSchema_txt", typeof(IActivity))]
		[LocalizedDescription("FormXmlSchema_desc", typeof(IActivity))]
		[System.ComponentModel.Category("Export Definition, Schema")]
		[System.ComponentModel.Editor(typeof(DataCollectionFormXmlSchemaFormdataUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual string FormXmlSchema { get; set; }

		/// <summary>
		/// A stub method that should be overriden by derived objects to mimic rules around when to include rootelements or not
		/// </summary>
		/// <returns>True if the object wants roots elements included in project variables</returns>
        public virtual bool GetIncludeRootElementInProjectVariables() { return false; }


		///<summary>Gets or sets how the receipt is generated.</summary>
		[Category("Export Definition, Receipt")]
		[DefaultValue(GenerateReceiptType.GenerateHtmlMergeReceipt)]
		[LocalizedName("AutoGenerateReceipt_txt", typeof(IActivity))]
		[LocalizedDescription("AutoGenerateReceipt_desc", typeof(IActivity))]
		public DataCollectionActivityGenerateReceiptOptions AutoGenerateReceipt
		{
			get
			{
				return this.autoGenerateReceipt;
			}
			set
			{
				this.autoGenerateReceipt = value;
				// For Custom, ReceiptExportDataInfo is left as it is, so user-edited receipt data
				// survives. Other modes overwrite it to match. The null check covers a null
				// assigned through the public setter.
				if (this.autoGenerateReceipt != DataCollectionActivityGenerateReceiptOptions.Custom)
				{
					// Update the ReceiptExportDataInfo to match the AutoGenerateReceipt setting.
					if (this.ReceiptExportDataInfo == null)
						this.ReceiptExportDataInfo = new ReceiptExportDataInformation();
					this.ReceiptExportDataInfo.SetFromDataCollectionActivityReceiptOptions(value);
				}

				// Important to flush property cache so that the ReceiptExportName is readonly if necessary.
				this.FlushPropertyCache();
				this.OnChanged(EventArgs.Empty);
			}
		}

		///<summary>Gets or sets the name of the export in export settings that are exporting the form data. Is empty if the form is not available for load in a context.</summary>
		[Category("Export Definition, Schema")]
		[LocalizedName("FormXmlExportName_txt", typeof(IActivity))]
		[LocalizedDescription("FormXmlExportName_desc", typeof(IActivity))]
		public string FormXmlExportName
		{
			get
			{
				// With auto-generation on, any stored name is ignored. Either way, an interview
				// named "Loan" yields "Loan_Schema", and no interview yields
				// "ProjectBuilder.DefaultQuestionnaire_Schema".
				if (this.AutoGenerateFormXmlSchema)
					return (this.InterviewId != null) ? this.InterviewId.Name + "_Schema" : "ProjectBuilder.DefaultQuestionnaire_Schema";
				else if (!string.IsNullOrEmpty(formXmlExportName))
					return formXmlExportName;
				else
					return (this.InterviewId != null) ? this.InterviewId.Name + "_Schema" : "ProjectBuilder.DefaultQuestionnaire_Schema";
			}
			set
			{
				this.formXmlExportName = value;
			}
		}

		/// <summary>
		/// Defines variable destination for generating receipts.
		/// </summary>
		[LocalizedDescription("ReceiptExportDataInfo_desc", typeof(IActivity))]
		[LocalizedName("ReceiptExportDataInfo_txt", typeof(IActivity))]
		[System.ComponentModel.Category("Export Definition, Receipt")]
		[System.ComponentModel.Editor(typeof(QuestionnaireReceiptFormdataUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public virtual ReceiptExportDataInformation ReceiptExportDataInfo
		{
			get
			{
				// Can be null only if null was assigned through the setter. The
				// AutoGenerateReceipt setter recreates it, but other readers here dereference it
				// directly.
				return this._receiptExportdata;
			}
			set
			{
				this._receiptExportdata = value;
			}
		}

		/// <summary>
		/// Gets the id (path) to the stylesheet used when generating a receipt that uses stylesheets.
		/// </summary>
		public virtual ContentId GetStyleSheetId(ReceiptExportDataInformation.ReceiptExportType receiptType)
		{
			// Only XsltForHtml maps to the HTML merge stylesheet; every other receipt type,
			// including PDF ones, gets the default stylesheet path.
			if (receiptType == ReceiptExportDataInformation.ReceiptExportType.XsltForHtml)
				return new ContentId("private/Xslt/HtmlMergeXsltStylesheet.xslt", ContentTypeIds.FileRepositoryFile);
			else
				return new ContentId("private/Xslt/DefaultXsltStylesheet.xslt", ContentTypeIds.FileRepositoryFile);
		}

		/// <summary>
		/// Gets the xml schema for the attached form.
		/// </summary>
		/// <param name="targetEnvironment">the environment the attached form is exported from</param>
		/// <param name="schemaSet">the schema set to add the attached form schema to</param>
		/// <returns>the name of the root element of the attached form</returns>
		public virtual XmlQualifiedName GetXmlSchemaForAttachedForm(IContentEnvironment<IContentItem> targetEnvironment, XmlSchemaSet schemaSet)
		{
			// Stays Empty, and schemaSet is left untouched, when no interview is attached or the
			// id is a template id.
			var parentElementAndRootElementName = XmlQualifiedName.Empty;

			if (this.InterviewId != null && !this.InterviewId.IsTemplateId)
			{
				// The namespace provider is fetched before export because both namespace branches
				// below need it.
				var nameSpaceProvider = (INamespaceProvider)targetEnvironment.GetService(typeof(INamespaceProvider));
				IContentItem attachedInterview = targetEnvironment.Export(new ContentId(this.InterviewId));
				if (attachedInterview == null)
				{
					// A null export means the attached interview is absent in the target
					// environment; the exception names the interview and this node.
					throw new AttachedQuestionnaireNotFoundException(this.InterviewId.Name, this.Id);
				}
				var questionnaire = (IQuestionnaire)attachedInterview.GetRootnode();

				SchemaNamespaceRepository nameSpaceRespository;
				XmlQualifiedName defaultNamespaceMap;
				// The questionnaire's declared target namespace string decides the mapping; an
				// empty or null one falls back to the repository default.
				string TargetNamespace = questionnaire.FormDataTargetNamespace;

				if (!String.IsNullOrEmpty(TargetNamespace))
				{
					var nameSpaceUriFromString = nameSpaceProvider.GetNameSpaceUriFromString(TargetNamespace);
					// Name is the declared namespace string itself and Namespace is the URI the
					// provider resolves for it, so the repository and root element share that URI.
					defaultNamespaceMap = new XmlQualifiedName(TargetNamespace, nameSpaceUriFromString);
					nameSpaceRespository = new SchemaNamespaceRepository(nameSpaceProvider, defaultNamespaceMap);
				}
				else
				{
					nameSpaceRespository = new SchemaNamespaceRepository(nameSpaceProvider);
					defaultNamespaceMap = nameSpaceRespository.DefaultNamespaceMapping;
				}

				// The root element is always named FormBody; only its namespace URI varies between
				// the two branches above.
				parentElementAndRootElementName = new XmlQualifiedName("FormBody", defaultNamespaceMap.Namespace);

				//create SchemaGenerationData
				SchemaGenerationData data = new SchemaGenerationData
					{
						SchemaSet = schemaSet,
						NamespaceRepository = nameSpaceRespository,
						ParentElementName = parentElementAndRootElementName,
					};

				//generate schema
				SchemaGeneration.GenerateSchema(questionnaire, data);
			}

			return parentElementAndRootElementName;
		}

        /// <summary>
        /// Computes the reference flag once per property and returns per-name results. When
        /// referenced: AutoGenerateFormXmlSchema, AutoGenerateReceipt and both export names return
        /// false, FormXmlSchema returns AutoGenerateFormXmlSchema, and ReceiptExportDataInfo
        /// returns true unless the mode is Custom. When not referenced, those six return true.
        /// </summary>
        protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
        {
            bool result = IsReferencedBySigningActivity();
            switch (property.Name)
            {
                case "AutoGenerateFormXmlSchema":
                    return !result;
                case "AutoGenerateReceipt":
                    return !result;
                case "FormXmlSchema":
                    return result ? this.AutoGenerateFormXmlSchema : true;
                case "ReceiptExportDataInfo":
                    return result ? !(this.AutoGenerateReceipt == DataCollectionActivityGenerateReceiptOptions.Custom) : true;
                case "FormXmlExportName":
                    readOnly = this.AutoGenerateFormXmlSchema;
                    return !result;
                case "ReceiptExportName":
                    // Editable only in Custom mode, matching the getter, which ignores the stored
                    // name in generated modes.
                    readOnly = !(this.AutoGenerateReceipt == DataCollectionActivityGenerateReceiptOptions.Custom);
                    return !result;
                default:
                    // Properties not handled here keep the base class decision.
                    return base.OnPropertyConstructing(property, ref readOnly, properties);
            }
        }

        public bool IsReferencedBySigningActivity()
        {
            // Only transactions among the ancestors matter; with none, the result is false.
            IEnumerable<ITransaction> ancestorTransactions = this.GetAncestors().OfType<ITransaction>();

            // Gathers every data-submission activity below those transactions, de-duplicated, then
            // flattens the data-collection activities each one lists.
            IEnumerable<IDataCollectionActivity> referencedDataCollectionActivities =
                (from t in ancestorTransactions.Distinct().SelectMany(t => t.GetDescendants())
                 where t is IDataSubmittionActivity
                 select t as IDataSubmittionActivity).Distinct().SelectMany(dsa => dsa.DataCollectionActivities);

            // True only if some submission activity lists this instance among its
            // DataCollectionActivities.
            return referencedDataCollectionActivities.Contains(this);
        }

       public string[] GetAllFormdataNames()
       {
           List<String> retVal = new List<string>();

           // Unreferenced activities yield an empty array. Referenced ones yield the form export
           // name then the receipt export name, both computed by their getters.
           if (this.IsReferencedBySigningActivity())
           {
               retVal.Add(this.FormXmlExportName);
               retVal.Add(this.ReceiptExportName);
           }

           return retVal.ToArray();
       }
    }

    class DataCollectionFormXmlSchemaFormdataUITypeEditor : FormdataUITypeEditorBase
    {
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service)
        {
            // The instance being edited in the property grid; the cast fails for instances not
            // implementing IDataCollectionActivity.
            IDataCollectionActivity activity = (IDataCollectionActivity)context.Instance;
            // The builder is created only when the dialog asks for it. It returns null when no
            // server information is found for the activity's root.
            Func<FormdataBuilder> getFormdataBuilder = () =>
            {
                OcRuntimeContentEnvironment server = GetServerInfo(activity.FindRoot());
                return server == null ? null : new SchemaExportFormdataBuilder<IDataCollectionActivity>(activity, server, null, true) { IndentOutput = true };
            };

            // One builder paired with a schema validator, so edited schema form data is checked
            // before use.
            return new FormDataEditor(new FormDataEditor.BuilderValidatorPair(getFormdataBuilder, new SchemaFormDataValidator()));
        }
    }

    class QuestionnaireReceiptFormdataUITypeEditor : ReceiptFormdataUITypeEditorBase
    {
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service)
        {
            // Builds a receipt dialog offering three receipt export types for the same activity.
            var activity = (IDataCollectionActivity)context.Instance;
            Func<FormdataBuilder> getPdfFormdataBuilder = () =>
            {
                OcRuntimeContentEnvironment server = GetServerInfo(activity.FindRoot());
                // Both receipt builders are identical apart from TargetGeneration, which selects
                // PDF or HTML stylesheet output.
                return server == null ? null : new QuestionnaireReceiptFormdataBuilder(activity, server, null, true) { IndentOutput = true, TargetGeneration = DataCollectionActivityGenerateReceiptOptions.GenerateXsltForPdf };
            };
            Func<FormdataBuilder> getHtmlFormdataBuilder = () =>
            {
                OcRuntimeContentEnvironment server = GetServerInfo(activity.FindRoot());
                return server == null ? null : new QuestionnaireReceiptFormdataBuilder(activity, server, null, true) { IndentOutput = true, TargetGeneration = DataCollectionActivityGenerateReceiptOptions.GenerateXsltForHtml };
            };
            // The PDF XSLT pair is primary and has no validator.
            var primary = new FormDataEditor.BuilderValidatorPair(getPdfFormdataBuilder, null) { Type = ReceiptExportDataInformation.ReceiptExportType.XsltForPdf };
            return new FormDataEditor(primary
                , new[] { new FormDataEditor.BuilderValidatorPair() { Type = ReceiptExportDataInformation.ReceiptExportType.PdfMapping}
                , new FormDataEditor.BuilderValidatorPair(getHtmlFormdataBuilder, null) { Type = ReceiptExportDataInformation.ReceiptExportType.XsltForHtml } });
        }
    }

    class InfoPathReceiptFormdataUITypeEditor : ReceiptFormdataUITypeEditorBase
    {
        protected override FormDataEditor GetDialog(ITypeDescriptorContext context, IWindowsFormsEditorService service)
        {
            // Same dialog pattern for InfoPath activities, with PdfMerge as primary and PdfMapping
            // as the alternative.
            IInfoPathActivity activity = (IInfoPathActivity)context.Instance;
            Func<FormdataBuilder> getPdfMergeFormdataBuilder = () =>
            {
                OcRuntimeContentEnvironment server = GetServerInfo(activity.FindRoot());
                // The server lookup only gates creation: the InfoPath builder is not given the
                // server, but a null server still yields no builder.
                return server == null ? null : new InfoPathReceiptFormdataBuilder(activity, true, null) { IndentOutput = true };
            };
            var primary = new FormDataEditor.BuilderValidatorPair(getPdfMergeFormdataBuilder, null) { Type = ReceiptExportDataInformation.ReceiptExportType.PdfMerge };
            // As in the questionnaire editor, PdfMapping has no builder or validator attached.
            return new FormDataEditor(primary, new[] { new FormDataEditor.BuilderValidatorPair() { Type = ReceiptExportDataInformation.ReceiptExportType.PdfMapping } });
        }
    }
}
