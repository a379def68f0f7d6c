/*
 * Workflow activity that attaches an InfoPath form and exposes that form's runtime base name,
 * stylesheet id, XML schemas and embedded content items. Each of these first requires InterviewId
 * to be set and not a template id; otherwise it returns null or adds nothing. If the id passes,
 * EnsureInfoPathContentItemIsInitialized loads the form from the content environment and caches it
 * in _infoPathContentItem. Setting InterviewId clears that cache, so the next access reloads from
 * the new id. The IncludeRootElementInProjectVariables flag is written and read through custom
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using Zenleza.IconSweatshop;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Properties;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Interview.Business.Formdata.Editors;


namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    /// <summary>
    /// Activity node for an attached InfoPath form; its content item is loaded on first use and
    /// cached until the attached form changes.
    /// </summary>
    [Serializable]
	internal class InfoPathActivity : DataCollectionActivityBase, IInfoPathActivity
	{
		/// <summary>
		/// Null means either not yet loaded or cleared by the InterviewId setter; all reads go
		/// through EnsureInfoPathContentItemIsInitialized.
		/// </summary>
		private InfoPathContentItem _infoPathContentItem;

		public InfoPathActivity(IActivity copyFrom)
			: base(copyFrom)
		{
			// Every constructor except the deserializing one sets the flag to true, matching the
			// DefaultValue(true) attribute, whatever the copied activity holds.
			IncludeRootElementInProjectVariables = true;
		}

		public InfoPathActivity(string id)
			: base(id)
		{
			IncludeRootElementInProjectVariables = true;
		}

		public InfoPathActivity()
		{
			IncludeRootElementInProjectVariables = true;
		}

		public InfoPathActivity(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{
			// The key must match the one written in GetObjectData, or deserialization throws.
			IncludeRootElementInProjectVariables = info.GetBoolean("IncludeRootElementInProjectVariables");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("IncludeRootElementInProjectVariables", IncludeRootElementInProjectVariables);
		}

		[DefaultValue(true)]
		public bool IncludeRootElementInProjectVariables
		{
			get; set;
		}

		public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
		{
			// An empty sequence: this activity adds no script arguments.
			yield break;
		}

		public override void Accept(IWorkflowNodeVisitor nodeVisitor)
		{
			nodeVisitor.VisitInfoPathActivity(this);
		}

		public override string GetNodeTypeId()
		{
			return "infopath";
		}

		public override void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite)
		{
			// The default questionnaire template is no InfoPath form, so none is set here.
		}

		public string GetResourcesBaseDir()
		{
			// Unset or template ids have no form to load, so null is returned rather than
			// triggering a load.
			if (InterviewId != null && !InterviewId.IsTemplateId)
			{
				EnsureInfoPathContentItemIsInitialized();
				return _infoPathContentItem.GetRuntimeBaseName();
			}
			return null;
		}

		public override ContentId GetStyleSheetId(ReceiptExportDataInformation.ReceiptExportType receiptType)
		{
			if (InterviewId != null && !InterviewId.IsTemplateId)
			{
				EnsureInfoPathContentItemIsInitialized();
				return _infoPathContentItem.GetStyleSheetId();
			}
			return null;
		}

		public FormdataTypes GetReceiptFormDataTypeName()
		{
			return FormdataTypes.Xslt;
		}

		public override XmlQualifiedName GetXmlSchemaForAttachedForm(IContentEnvironment<IContentItem> targetEnvironment, XmlSchemaSet schemaSet)
		{
			if (InterviewId != null && !InterviewId.IsTemplateId)
			{
				EnsureInfoPathContentItemIsInitialized();

				// Schemas go into the caller's set; the returned root name tells the caller which
				// element in them is the form's root.
				IList<XmlSchema> schemas = _infoPathContentItem.GetSchemas();
				XmlQualifiedName rootElementName = _infoPathContentItem.GetRootSchemaElementName();

				foreach (XmlSchema schema in schemas)
				{
					schemaSet.Add(schema);
				}
				return rootElementName;
			}
			return null;
		}

		[LocalizedName("InterviewId_txt", typeof(IActivity))]
		[LocalizedDescription("InterviewId_desc", typeof(IActivity))]
		[TypeConverter(typeof(ContentIdTypeConverter))]
        [Editor(typeof(InfoPathReferenceTypeEditor), typeof(UITypeEditor))]
		public override ContentId InterviewId
		{
			get { return base.InterviewId; }
			// Dropping the cache after the change makes the next access load the form for the new
			// id.
			set { base.InterviewId = value; _infoPathContentItem = null; }
		}

		public override bool GetIncludeRootElementInProjectVariables()
		{
			return IncludeRootElementInProjectVariables;
		}

		[Category("Form data")]
        [Editor(typeof(InfoPathReceiptFormdataUITypeEditor), typeof(UITypeEditor))]
		public override ReceiptExportDataInformation ReceiptExportDataInfo { get; set; }

		protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
		{
			switch (property.Name)
			{
				// ScriptBehaviour returns true here without consulting the base class; every other
				// property falls through to it.
				case "ScriptBehaviour":
					return true;
			}

			return base.OnPropertyConstructing(property, ref readOnly, properties);
		}

		protected internal override List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> contentEnvironment, IContentVersionProvider versionProvider)
		{
			var result = base.GetEmbeddedContentItems(contentEnvironment, versionProvider);

			if (InterviewId != null && !InterviewId.IsTemplateId)
			{
				// Loading first means a missing form throws before any formdata is created.
				EnsureInfoPathContentItemIsInitialized();

				// The resulting list holds base items, then the generated formdata definitions,
				// then the form's own embedded items.
				var formdatas = FormdataFacade.Instance.CreateFormdata(this, contentEnvironment, versionProvider);

				result.AddRange(formdatas.Cast<IContentItem>());

				List<IContentItem> infopathEmbeddedItems = _infoPathContentItem.GetEmbeddedContentItems(contentEnvironment, versionProvider);
				result.AddRange(infopathEmbeddedItems);				
			}

			return result;
		}

		/// <summary>
		/// Loads and caches the form on first use; later calls reuse the cached item until
		/// InterviewId is set again.
		/// </summary>
		private void EnsureInfoPathContentItemIsInitialized()
		{
			// Only loads when nothing is cached, so repeated calls cost one lookup until
			// InterviewId is reassigned.
			if (_infoPathContentItem==null)
			{
				var content = ContentEnvironmentFactory.Instance.Get<IContentItem>(InterviewId);
				if (content == null)
				{
					// Thrown when the content environment has no item for the id.
					throw new AttachedExternalResourceNotFoundException(InterviewId.Name, ContentTypeIds.InfoPath.ContentTypeName, Id);
				}

				// The cast throws if Export returns another type; only a null result reaches the
				// check below.
				_infoPathContentItem = (InfoPathContentItem) content.Export(new ContentId(InterviewId));

				if (_infoPathContentItem == null)
				{
					throw new AttachedExternalResourceNotFoundException(InterviewId.Name, ContentTypeIds.InfoPath.ContentTypeName, Id);
				}
			}
		}
	}


}
