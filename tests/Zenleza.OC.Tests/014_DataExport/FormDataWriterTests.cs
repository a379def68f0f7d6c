/*
 * Checks that the schema, HTML-merge and PDF-merge form-data writers each produce XML that their
 * matching validator accepts without a single message. Documents builds a FormData with one fixed
 * binary document, one fixed text document and one export document, and all three cases reuse that
 * list. Validate writes the data through the writer into a StringBuilder, parses the text back
 * into a DOM and records every validator callback as a "severity: message" string, so an empty
 * list means the validator raised nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Xunit;
using Zenleza.DataExport;
using Zenleza.DataExport.HtmlMerge;
using Zenleza.DataExport.HtmlMerge.Formdata;
using Zenleza.DataExport.PdfMerge;
using Zenleza.DataExport.Xml;
using Zenleza.DataExport.XmlSchema;

namespace Zenleza.OC.Tests.DataExport
{
    public class FormDataWriterTests
    {
        /// <summary>
        /// A new FormData is built on every call, so each writer gets its own document list. The
        /// schema case copies the documents across, and the HTML-merge case passes the whole
        /// FormData to its constructor.
        /// </summary>
        private static FormData Documents()
        {
            var formData = new FormData { DefaultFileName = "out", Heading = "Out" };
            formData.Documents.Add(new FixedDocument(new Uri("a.xsd", UriKind.Relative), Encoding.UTF8.GetBytes("<Content><p>x</p></Content>")));
            formData.Documents.Add(new FixedTextDocument(new Uri("xpath", UriKind.Relative), "//*"));
            formData.Documents.Add(new ExportDocument(null, "Inner"));
            return formData;
        }

        private static List<string> Validate<T>(FormDataXmlWriterBase<T> writer, T formData, StringBuilder xml, FormDataValidator validator) where T : FormData
        {
            // The writer is disposed before the StringBuilder is read, so anything it emits on
            // disposal is part of the text that LoadXml parses.
            using (writer)
            {
                writer.Write(formData);
            }
            var dom = new XmlDocument();
            dom.LoadXml(xml.ToString());
            var messages = new List<string>();
            // Messages of every severity are recorded, so a warning fails the Assert.Empty checks
            // just as an error does.
            validator.Validate(dom.DocumentElement, (message, severity) => messages.Add(severity + ": " + message));
            return messages;
        }

        [Fact]
        public void WrittenFormDataPassesItsValidator()
        {
            var schemaXml = new StringBuilder();
            var schemaData = new SchemaFormData { RootElementName = new XmlQualifiedName("Person", "urn:test:person"), CultureName = "en-US" };
            schemaData.Documents.AddRange(Documents().Documents);
            Assert.Empty(Validate(new SchemaFormDataWriter(XmlWriter.Create(schemaXml)), schemaData, schemaXml, new SchemaFormDataValidator()));

            var htmlXml = new StringBuilder();
            var htmlData = new HtmlMergeFormData(Documents()) { OutputFormat = "pdf", LogoUrl = "logo.png", CssUrl = "receipt.css", ActivityText = "Receipt" };
            Assert.Empty(Validate(new HtmlMergeFormDataWriter(XmlWriter.Create(htmlXml)), htmlData, htmlXml, new HtmlMergeFormDataValidator()));

            var pdfXml = new StringBuilder();
            Assert.Empty(Validate(new PdfMergeFormDataWriter(XmlWriter.Create(pdfXml)), Documents(), pdfXml, new PdfMergeFormDataValidator()));
        }
    }
}
