/*
 * Produces the aggregate formdata definition for a data-submission activity. It either generates
 * an "Exports" XML document listing the activity's enabled exports or passes through the
 * activity's stored aggregate data. The constructor fixes the activity and whether generation is
 * forced. Build reads the activity's flags and export names each time it is called, and
 * IndentOutput must be set before Build for it to affect the output formatting.
 */
using System;
using System.Text;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
	///<summary>
	/// Builds <see cref="FormdataDefinition"/>s for aggregate forms.
	///</summary>
	internal class AggregateFormdataBuilder : FormdataBuilder
	{
		private readonly IDataSubmittionActivity node;
		/// <summary>
		/// When true, Build generates the XML even if the activity's AutoGenerateAggregate is
		/// false.
		/// </summary>
		private bool forceAuto;
		
		public AggregateFormdataBuilder(IDataSubmittionActivity node)
			: this( node, false )
		{
		}

		public AggregateFormdataBuilder(IDataSubmittionActivity node, bool forceAuto)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}
			this.node = node;
			this.forceAuto = forceAuto;
		}

		#region FormdataBuilder Members

		public override string Name
		{
			get { return node.AggregateExportName; }
		}

		public override FormdataDefinition Build()
		{
			// Either flag selects generation; otherwise the activity's stored aggregate text is
			// returned.
			if (forceAuto || node.AutoGenerateAggregate)
			{
				//generate the XML
				XmlDocument xmlDoc = new XmlDocument();
				XmlElement root = xmlDoc.CreateElement("Exports");
				xmlDoc.AppendChild(root);
				XmlDeclaration declaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
				xmlDoc.InsertBefore(declaration, root);
				XmlElement element;

				if (node.CreateSignData)
				{
					element = xmlDoc.CreateElement("Export");
					element.SetAttribute("heading", "Signdata");
					element.InnerText = node.SignDataExportName;
					xmlDoc.DocumentElement.AppendChild(element);
				}

#pragma warning disable 612,618
				if (node.CreateOioXml)
				{
					element = xmlDoc.CreateElement("Export");
					element.SetAttribute("heading", "AfterburnerFragment");
					element.InnerText = node.OioXmlExportName;
					xmlDoc.DocumentElement.AppendChild(element);
				}
#pragma warning restore 612,618

				if (node.CreateReceipt)
				{
					element = xmlDoc.CreateElement("Export");
					element.SetAttribute("heading", "Receipt");
					element.InnerText = node.ReceiptExportName;
					xmlDoc.DocumentElement.AppendChild(element);
				}

				// The Attachments export is added unconditionally with the text "true", so with
				// only CreateReceipt set the root holds a Receipt export followed by Attachments.
				XmlNode attachments = xmlDoc.DocumentElement.AppendChild(xmlDoc.CreateElement("Export"));
				attachments.Attributes.Append(xmlDoc.CreateAttribute("heading")).Value = "Attachments";
				attachments.InnerText = "true";

				StringBuilder builder = new StringBuilder();
				using (XmlWriter xmlWriter = XmlWriter.Create(builder, new XmlWriterSettings { Indent = IndentOutput }))
				{
					// Only the root element is copied into the writer through a node reader, with
					// indentation taken from IndentOutput.
					xmlWriter.WriteNode(new XmlNodeReader(xmlDoc.DocumentElement), false);
				}
				return new FormdataDefinition(Name, "Aggregate", builder.ToString(), new ContentId(Name, ContentTypeIds.Formdata));
			}
			else if (node != null)
			{
				// Without generation, AggregateExportData becomes the definition's content
				// unchanged.
				return new FormdataDefinition(Name, "Aggregate", node.AggregateExportData, new ContentId(Name, ContentTypeIds.Formdata));
			}
			else
			{
				return null;
			}
		}

		public bool IndentOutput { get; set; }

		#endregion
	}
}
