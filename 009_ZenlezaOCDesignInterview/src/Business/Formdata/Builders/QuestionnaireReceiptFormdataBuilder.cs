/*
 * Produces receipt formdata for a data-collection activity: an XSLT stylesheet loaded from an
 * embedded resource, and a properties XML document that describes the activity's questionnaire.
 * GetDocuments finds the questionnaire in TargetEnvironment. It takes the authority name from the
 * transaction's namespace and the form-data namespace URI from the cached per-environment
 * namespace provider, then serializes both into one fixed document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Zenleza.DataExport;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.Formdata.Generators;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using static Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities.ReceiptExportDataInformation;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Providers;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
	internal class QuestionnaireReceiptFormdataBuilder : ReceiptFormdataBuilder<IDataCollectionActivity>
	{
		/// <summary>
		/// Both constructors set TargetEnvironment after the base call, because the base receives
		/// only the activity, the auto flag and the version provider; this one passes false for
		/// that flag.
		/// </summary>
		public QuestionnaireReceiptFormdataBuilder(IDataCollectionActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
			: base(activity, false, versionProvider)
		{
		    TargetEnvironment = targetEnvironment;
		}

		public QuestionnaireReceiptFormdataBuilder(IDataCollectionActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider, bool forceAuto)
			: base(activity, forceAuto, versionProvider)
		{
		    TargetEnvironment = targetEnvironment;
		}

		/// <summary>
		/// Reads the embedded XSLT as text and replaces every DEFAULT_STYLESHEET_URI placeholder
		/// with the name of the activity's stylesheet id for the given receipt type before parsing,
		/// so each receipt type gets its own stylesheet reference.
		/// </summary>
		protected override XmlDocument CreatStyleSheet(ReceiptExportType receiptType)
		{
		    using (var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Zenleza.OC.Design.Interview.Business.Formdata.Builders.QuestionnaireStyleSheet.xslt"))
			{
				var sr = new StreamReader(resourceStream);
				var styleSheetText = new StringBuilder(sr.ReadToEnd());
				styleSheetText.Replace("DEFAULT_STYLESHEET_URI", Activity.GetStyleSheetId(receiptType).Name);
				XmlDocument styleSheetxmlDocument = new XmlDocument();
				styleSheetxmlDocument.LoadXml(styleSheetText.ToString());
				sr.Close();
				return styleSheetxmlDocument;
			}
		}


		protected override IEnumerable<Document> GetDocuments()
		{
			var questionnaire = GetQuestionnaire(Activity, TargetEnvironment);

			if (questionnaire != null)
			{
				var propertiesDocument = new XmlDocument();
				// The activity's transaction must be an IDataSubmittionWorkflowNode, or the cast
				// throws InvalidCastException.
				NamespaceInfo namespaceInfo = GetNamespaceInfo(((IDataSubmittionWorkflowNode)Activity.GetTransaction()).Namespace);
				var questionnaires = new[] { questionnaire };
				INamespaceProvider namespaceProviderFactory = NamespaceProviderFactory.Instance.Get(TargetEnvironment);
				// Maps the single questionnaire to the URI of the namespace named by its
				// FormDataTargetNamespace; an unknown name yields a null URI rather than an
				// exception.
				var namespaces = questionnaires.ToDictionary(q => q, q => namespaceProviderFactory.GetNamespace(q.FormDataTargetNamespace)).ToDictionary(x => x.Key, x => (x.Value != null) ? x.Value.NamespaceURI : null);
				XmlElement questionnaireExtensionPropertiesElement = XsltReceiptGenerator.CreateExtensionPropertiesElement(
					propertiesDocument, questionnaire.Text, namespaceInfo.AuthorityName, namespaces);
				propertiesDocument.AppendChild(questionnaireExtensionPropertiesElement);
				var sb = new StringBuilder();
				using (var writer = XmlWriter.Create(sb, new XmlWriterSettings() { Indent = IndentOutput, OmitXmlDeclaration = true }))
				{
					writer.WriteNode(new XmlNodeReader(propertiesDocument.DocumentElement), false);
				}
				var propertiesXmlString = sb.ToString();
				yield return new FixedDocument(new Uri("docs://oc_q_properties"), Encoding.UTF8.GetBytes(propertiesXmlString));
			}
		}
	}
}
