/*
 * Builds an Afterburner formdata definition for a set of questionnaires. Generate calls
 * CreateAfterburnerXml, which writes a ProcessingData root with schema, form and version
 * attributes plus a FieldList. It fills that list by walking every node of each questionnaire in
 * preorder through one AfterburnerVisitor. The finished XML text becomes the content of a
 * definition named from the form ID and part name.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
	internal class AfterburnerGenerator
	{
		/// <summary>
		/// Generates the Afterburner formdata for a questionnaire stream
		/// </summary>
		/// <param name="formid">The FormID</param>
		/// <param name="partName">The part name</param>
		/// <param name="config">The formdata config settings</param>
		/// <returns content="FormdataDefinition">The processing data definition</returns>
		public FormdataDefinition Generate(IEnumerable<IQuestionnaire> questionnaires, string formid, string partName, FormdataGeneratorConfig config, NamespaceInfo namespac)
		{
			XmlDocument xDoc = CreateAfterburnerXml(questionnaires, formid, config, namespac);
			string name = FormDataConstantResolver.GetAfterburnerFormDataName(formid, partName);
			string type = "Afterburner";
			// The document's InnerXml includes the XML declaration inserted in
			// CreateAfterburnerXml.
			var content = xDoc.InnerXml;
			var contentId = new ContentId(name, ContentTypeIds.Formdata);
			return new FormdataDefinition(name, type, content, contentId);
		}

		/// <summary>
		/// Create the formdata xml
		/// </summary>
		/// <param name="questionnaires"></param>
		/// <param name="formid">The FormID</param>
		/// <param name="config">The config settings</param>
		/// <param name="namespac">Holds the schema name</param>
		/// <returns content="XmlDocument"></returns>
		internal static XmlDocument CreateAfterburnerXml(IEnumerable<IQuestionnaire> questionnaires, string formid, FormdataGeneratorConfig config, NamespaceInfo namespac)
		{
			XmlDocument xDoc = new XmlDocument();

			XmlElement processingData = xDoc.CreateElement("ProcessingData");
			processingData.SetAttribute("rootNamespacePrefix", namespac.RootNamespacePrefix);
			processingData.SetAttribute("schemaPath", namespac.SchemaPath);
			processingData.SetAttribute("FormID", formid);
            string include;
			string includeOIOXML;
			string nillable;
			bool includeIfHidden;
			// CompareTo is case-sensitive, so only the exact text "true" enables hidden fields.
			// "True" or any other value gives false, and a null setting throws
			// NullReferenceException.
			if (config.Afterburner.IncludeIfHidden.CompareTo("true") == 0)
				includeIfHidden = true;
			else
				includeIfHidden = false;

			processingData.SetAttribute("Version", config.Afterburner.Version);
			include = config.Afterburner.Include;
			includeOIOXML = config.Afterburner.IncludeOIOXML;
			nillable = config.Afterburner.Nillable;
			xDoc.AppendChild(processingData);

			XmlDeclaration xmlDeclaration = xDoc.CreateXmlDeclaration("1.0", "utf-8", null);
			// The root is appended first so it can serve as the reference node. The declaration is
			// then placed in front of it.
			xDoc.InsertBefore(xmlDeclaration, processingData);


			XmlElement fieldList = xDoc.CreateElement("FieldList");

			ReadAfterburnerChildren(questionnaires, xDoc, fieldList, include, includeOIOXML, nillable, includeIfHidden);

			// FieldList is attached only after it is filled. DocumentElement here is the
			// ProcessingData root appended above.
			xDoc.DocumentElement.AppendChild(fieldList);
			return xDoc;
		}
		private static void ReadAfterburnerChildren(IEnumerable<IQuestionnaire> parents, XmlDocument xDoc, XmlElement fieldListEl, string include, string includeOIOXML, string nillable, bool includeIfHidden)
		{
			XmlElement field;
			// One visitor serves every node of every questionnaire, so any state it keeps carries
			// over from one questionnaire to the next.
			var visitor = new AfterburnerVisitor(include, includeOIOXML, nillable, includeIfHidden);

			foreach (INode rootNode in parents)
			{
				foreach (INode cnNode in rootNode.Preorder)
				{
					// A fresh Field element is offered for every node. The visitor may fill it,
					// return a different element, or return null to leave the node out.
					field = xDoc.CreateElement("Field");
					field = cnNode.Accept(visitor, field) as XmlElement;
					// Skips elements the visitor already placed in the list, since AppendChild on
					// an existing child would move it to the end and reorder the fields.
					if (field != null && field.ParentNode != fieldListEl)
						fieldListEl.AppendChild(field);
				}
			}
		}

	}
}
