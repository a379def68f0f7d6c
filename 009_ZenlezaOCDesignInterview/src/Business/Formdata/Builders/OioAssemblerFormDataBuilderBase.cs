/*
 * Builds the OIO XML assembler export definition for a submitting node. Subclasses choose the data
 * collection steps through GetDataCollectionActivities. Build then makes an XSLT transform export:
 * a generated stylesheet comes first, followed by the form XML exports of those steps in the order
 * the subclass returns them. With forceAuto off, a node that does not create OIO XML yields null,
 * and a node that does not auto-generate yields its stored OioXmlExportData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Zenleza.DataExport;
using Zenleza.DataExport.XsltTransform;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// Builds the OIO XML assembler of a submitting node: an XSLT transform export that puts the
    /// form XML of each data collection step under one FormBody element in the node's namespace.
    /// With auto generation off, the node's own OioXmlExportData is used.
    /// </summary>
    internal abstract class OioAssemblerFormDataBuilderBase<NodeType> : FormdataBuilder
        where NodeType : IDataSubmittionWorkflowNode
    {
        /// <summary>
        /// When true, this overrides both CreateOioXml and AutoGenerateOioXml, so Build always
        /// generates an assembler.
        /// </summary>
        private readonly bool _forceAuto;

        protected OioAssemblerFormDataBuilderBase(NodeType node, IContentEnvironment<IContentItem> targetEnvironment, bool forceAuto)
            : base(targetEnvironment)
        {
            SubmitNode = node;
            _forceAuto = forceAuto;
        }

        public NodeType SubmitNode { get; private set; }

        public bool IndentOutput { get; set; }

        public override string Name
        {
            get { return SubmitNode.OioXmlExportName; }
        }

        protected abstract IEnumerable<IDataCollectionActivity> GetDataCollectionActivities();

        public override FormdataDefinition Build()
        {
            // Both conditions must hold for the early null, so a forced build never stops here.
            if (!SubmitNode.CreateOioXml && !_forceAuto)
            {
                return null;
            }

            string data;
            if (_forceAuto || SubmitNode.AutoGenerateOioXml)
            {
                // The default file name is the export name plus ".xml"; for example, "Order" gives
                // "Order.xml".
                var formData = new XsltTransformFormData { DefaultFileName = Name + ".xml" };
                // The stylesheet is serialized without formatting, stored as UTF-8 bytes and
                // placed first under a fixed docs URI, ahead of any step documents.
                formData.Documents.Add(new FixedDocument(new Uri("docs://oc_oio_assembler"), Encoding.UTF8.GetBytes(CreateStyleSheet().ToString(SaveOptions.DisableFormatting))));
                foreach (var activity in GetDataCollectionActivities())
                {
                    // Each step is referenced by its form XML export name and is not embedded.
                    formData.Documents.Add(new ExportDocument(null, activity.FormXmlExportName, null));
                }

                var builder = new StringBuilder();
                using (var writer = new XsltTransformFormDataWriter(XmlWriter.Create(builder, new XmlWriterSettings { Indent = IndentOutput })))
                {
                    writer.Write(formData);
                }
                data = builder.ToString();
            }
            else
            {
                // The stored text is used as it is; no stylesheet is generated on this path.
                data = SubmitNode.OioXmlExportData;
            }

            // Null stored data yields null rather than an empty definition, so callers must handle
            // a missing definition.
            return data == null ? null : new FormdataDefinition(Name, FormdataTypeNames.Xslt, data, new ContentId(Name, ContentTypeIds.Formdata));
        }

        /// <summary>
        /// Creates the XSLT 1.0 stylesheet that wraps the input in a FormBody element in the node's
        /// namespace.
        /// </summary>
        private XElement CreateStyleSheet()
        {
            XNamespace xsl = "http://www.w3.org/1999/XSL/Transform";
            // A null NameSpaceUri becomes the empty namespace, so FormBody is then written without
            // a namespace.
            XNamespace target = SubmitNode.NameSpaceUri ?? string.Empty;
            // A null or empty Namespace falls back to the prefix ns; for example, Namespace ""
            // with NameSpaceUri "urn:x" declares xmlns:ns="urn:x".
            var prefix = string.IsNullOrEmpty(SubmitNode.Namespace) ? "ns" : SubmitNode.Namespace;
            // The template that matches the root copies every child of the input's document
            // element into one FormBody element; for example, <Root><A/><B/></Root> becomes
            // <FormBody><A/><B/></FormBody>.
            return new XElement(xsl + "stylesheet",
                new XAttribute("version", "1.0"),
                new XAttribute(XNamespace.Xmlns + "xsl", xsl),
                new XAttribute(XNamespace.Xmlns + prefix, target),
                new XElement(xsl + "output", new XAttribute("method", "xml"), new XAttribute("indent", "yes")),
                new XElement(xsl + "template", new XAttribute("match", "/"),
                    new XElement(target + "FormBody",
                        new XElement(xsl + "copy-of", new XAttribute("select", "/*/*")))));
        }
    }
}
