/*
 * Builds a LegacyFormData definition for a form activity's PDF receipt export and writes it as
 * indented XML. It adds an XPath document that locates the activity node, the receipt mapping
 * without its XML declaration, and each fixed .xsd document from the activity's embedded schema
 * export. It then wraps the XML in a FormdataDefinition named after the receipt export.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Zenleza.DataExport;
using Zenleza.DataExport.LegacyFormdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
	internal class LegacyFormdataFormdataBuilder
	{
		public FormdataDefinition Build(DataCollectionActivityBase formActivity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
		{
			var exportName = formActivity.ReceiptExportName;
			var schemaSet = new XmlSchemaSet();
			var formdata = new LegacyFormData
			{
				IncludeRootElement = formActivity.GetIncludeRootElementInProjectVariables(),
				StartSchemaElementName = formActivity.GetXmlSchemaForAttachedForm(targetEnvironment, schemaSet),
				DefaultFileName = exportName + ".pdf"
			};
			// local-name() matches the element whatever its namespace, and EncodeLocalName escapes
			// characters that are not valid in an XML name before the Id is placed in the
			// expression.
			var activityNodeXPath = "//*[local-name()='" + XmlConvert.EncodeLocalName(formActivity.Id) + "']";
			formdata.Documents.Add(new FixedTextDocument(new Uri("xpath", UriKind.Relative), activityNodeXPath));
			formdata.Documents.Add(new FixedDocument(new Uri("pdfmapping", UriKind.Relative), Encoding.UTF8.GetBytes(GetDataWithoutXMLDeclaration(formActivity.ReceiptExportDataInfo.ReceipExportData))));
			AddSchemaDocuments(formActivity, versionProvider, targetEnvironment, formdata);
			var stringBuilder = new StringBuilder();
			using (var writer = new LegacyFormDataWriter(XmlWriter.Create(stringBuilder, new XmlWriterSettings { Indent = true })))
				writer.Write(formdata);
			return new FormdataDefinition(exportName, "LegacyFormData", stringBuilder.ToString(), new OC.Design.Interview.Business.ImportExport.ContentId(exportName, ContentTypeIds.Formdata));
		}

		static void AddSchemaDocuments(DataCollectionActivityBase formActivity, OC.Design.Interview.Business.ImportExport.IContentVersionProvider versionProvider, OC.Design.Interview.Business.ImportExport.IContentEnvironment<OC.Design.Interview.Business.ImportExport.IContentItem> targetEnvironment, FormData formdata)
		{
			var embeddedContentItems = formActivity.GetEmbeddedContentItems(targetEnvironment, versionProvider);
			var schemaExportName = formActivity.FormXmlExportName;
			// Single throws unless exactly one embedded item has the schema export name, and the
			// cast throws if that item is not a FormdataDefinition.
			var xmlSchemaExport = (FormdataDefinition) embeddedContentItems.Where(item => item.Name == schemaExportName).Single();
			var schemaDefinitionAsXML = XDocument.Parse(xmlSchemaExport.Data);
			XNamespace ns = "http://www.zenleza.com/Exports/SchemaExport"; 
			// Keeps only Document elements of type fixed whose documentName ends in .xsd. Each
			// becomes a FixedDocument at that relative path, holding the element's inner content
			// as UTF-8.
			var schemaDocuments =
				schemaDefinitionAsXML
					.Descendants(ns + "Document")
					.Where(d => (string) d.Attribute("type") == "fixed" && ((string) d.Attribute("documentName")).EndsWith(".xsd"))
					.Select(d => new FixedDocument(new Uri((string) d.Attribute("documentName"), UriKind.Relative), Encoding.UTF8.GetBytes(GetInnerXml(d))));

			foreach (var document in schemaDocuments)
				formdata.Documents.Add(document);
		}

		/// <summary>
		/// Joins the markup of the child nodes without the element's own tags, so the schema nested
		/// inside a Document element comes back on its own.
		/// </summary>
		static string GetInnerXml(XContainer element)
		{
			var stringBuilder = new StringBuilder();
			foreach (var node in element.Nodes())
				stringBuilder.Append(node.ToString());
			return stringBuilder.ToString();
		}

		static string GetDataWithoutXMLDeclaration(string data)
		{
			var document = new XmlDocument();
			document.XmlResolver = null;
			document.LoadXml(data);

			// The root's OuterXml leaves out the XML declaration, and the raw data is returned
			// only when there is no root element.
			return document.DocumentElement != null
				? document.DocumentElement.OuterXml
				: data;
		}
	}
}
