/*
 * Runs data export definitions end to end through DataExportManager. Each test registers form data
 * for an export type in an in-memory loader, exports it with a dictionary of project variables and
 * checks the single file produced. HTML merges join documents under a header, footer and page
 * number, and a schema export fills an XML instance from variables. A PDF merge converts its
 * documents through a PDF service on a local server fixture, and export documents run another
 * definition. Form data that breaks validation rules is refused with FormDataValidationException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Xunit;
using Zenleza.DataExport;
using Zenleza.DataExport.Configuration;
using Zenleza.OC.Tests.Host;
using File = Zenleza.DataExport.File;

namespace Zenleza.OC.Tests.DataExport
{
    public class DataExportJobTests
    {
        /// <summary>
        /// The opening of HtmlMerge form data, left with Output open so the header, footer and page
        /// number can follow; the HtmlMerge helper closes it.
        /// </summary>
        private const string HtmlMergeStart =
            "<fd:HtmlMerge xmlns:fd='http://www.zenleza.com/Exports/HtmlMerge'>"
            + "<fd:Output defaultFileName='receipt.html' heading='Receipt' format='html' CssUrl='receipt.css' title='Receipt'"
            + " TopMargin='20' BottomMargin='15' LeftMargin='15' RightMargin='15'>";

        /// <summary>
        /// Placeholders have the form {ProjectVariables[key]}, and the footer key
        /// Transactions[7].TransactionId contains brackets of its own.
        /// </summary>
        private const string HeaderAndFooter =
            "<fd:HeaderHtml Enable='true' RepeatOnAllPages='true'><fd:HeaderSetting Height='45' />"
            + "<fd:HeaderContent><h1>{ProjectVariables[Project.Text]}</h1></fd:HeaderContent></fd:HeaderHtml>"
            + "<fd:FooterHtml Enable='true'><fd:FooterSetting Height='20' />"
            + "<fd:FooterContent><p>Id {ProjectVariables[Transactions[7].TransactionId]}</p></fd:FooterContent></fd:FooterHtml>";

        /// <summary>
        /// Page number settings; the PDF test below leaves this element out to get a refusal.
        /// </summary>
        private const string PageNumber =
            "<fd:PageNumber Enable='true' FontType='Verdana' FontSize='6'><fd:PageNumberFooterSetting FooterAlignment='Right' Height='10' /></fd:PageNumber>";

        /// <summary>
        /// A Person element in a target namespace with qualified elements: Name is a string and
        /// Children an int.
        /// </summary>
        private const string PersonSchema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:test:person' xmlns:p='urn:test:person' elementFormDefault='qualified'>"
            + "<xs:element name='Person'><xs:complexType><xs:sequence>"
            + "<xs:element name='Name' type='xs:string' /><xs:element name='Children' type='xs:int' />"
            + "</xs:sequence></xs:complexType></xs:element></xs:schema>";

        /// <summary>
        /// Holds the export definitions that each test registers, and is new for each test.
        /// </summary>
        private readonly MemoryDataLoader _loader = new MemoryDataLoader();
        private readonly AbstractExportFactory _factory;

        public DataExportJobTests()
        {
            // The config path is relative to the test output folder, where exportserver.config
            // sits under 014_DataExport/Data.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "014_DataExport", "Data", "exportserver.config") };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            _factory = new AbstractExportFactory((ExportSectionGroup)config.GetSectionGroup("exportServer"));
            // Plug-ins are loaded from the output folder after the factory is built from the
            // exportServer section group.
            _factory.Load(new AssemblyPlugInLoader(AppDomain.CurrentDomain.BaseDirectory));
        }

        private File Export(string name, IDictionary<string, string> variables)
        {
            // Any number of files other than one fails the test here.
            File[] files = DataExportManager.Export(name, variables, _loader, _factory, 1);
            Assert.Single(files);
            return files[0];
        }

        private static string HtmlMerge(string documents)
        {
            // The parts go in this order: start, header and footer, page number, then Output
            // closes and the documents go into Input/Documents.
            return HtmlMergeStart + HeaderAndFooter + PageNumber + "</fd:Output><fd:Input><fd:Documents>" + documents + "</fd:Documents></fd:Input></fd:HtmlMerge>";
        }

        [Fact]
        public void HtmlMergeJoinsDocumentsIntoOnePageWithHeaderAndFooterVariables()
        {
            _loader.AddExportType("Receipt", "HtmlMerge", HtmlMerge(
                "<fd:Document type='fixed' documentName='one.html'><Content><p>First</p></Content></fd:Document>"
                + "<fd:Document type='fixed' documentName='two.html'><Content><p>Second</p><p>Third</p></Content></fd:Document>"));

            // Project.Text holds an ampersand, which must appear escaped in the output.
            File file = Export("Receipt", new Dictionary<string, string> { { "Project.Text", "Ada & Co" }, { "Transactions[7].TransactionId", "4711" } });

            string html = Encoding.UTF8.GetString(file.Data);
            Assert.Equal("text/html", file.MimeType);
            Assert.Equal("receipt.html", file.DefaultFileName);
            // The HTML output begins with an XML declaration.
            Assert.StartsWith("<?xml", html);
            // No placeholder is left in the output; every one was replaced.
            Assert.DoesNotContain("ProjectVariables", html);
            // Expected order: body, then the header from Project.Text, then both documents'
            // content in sequence, then the footer with the id 4711.
            int header = html.IndexOf("<h1>Ada &amp; Co</h1>", StringComparison.Ordinal);
            int first = html.IndexOf("<p>First</p>", StringComparison.Ordinal);
            int third = html.IndexOf("<p>Second</p><p>Third</p>", StringComparison.Ordinal);
            int footer = html.IndexOf("<p>Id 4711</p>", StringComparison.Ordinal);
            Assert.True(html.IndexOf("<body>", StringComparison.Ordinal) < header && header < first && first < third && third < footer, html);
            Assert.EndsWith("</body></html>", html);
        }

        [Fact]
        public void HtmlMergeFillsInACssUrlGivenAsAProjectVariable()
        {
            // Replace changes only CssUrl, because the default file name ends in .html; the URL
            // becomes a placeholder.
            _loader.AddExportType("Styled", "HtmlMerge", HtmlMerge("<fd:Document type='fixed' documentName='one.html'><Content><p>First</p></Content></fd:Document>")
                .Replace("receipt.css", "{ProjectVariables[HtmlReceiptStyleSheet]}"));

            string html = Encoding.UTF8.GetString(Export("Styled", new Dictionary<string, string> { { "HtmlReceiptStyleSheet", "styles/receipt.css" } }).Data);

            // The variable's value becomes the stylesheet href.
            Assert.Contains("href=\"styles/receipt.css\"", html);
        }

        [Fact]
        public void HtmlMergeTakesAnAbsoluteCssUrl()
        {
            // An absolute http URL is written into the href as it is given.
            _loader.AddExportType("Linked", "HtmlMerge", HtmlMerge("<fd:Document type='fixed' documentName='one.html'><Content><p>First</p></Content></fd:Document>")
                .Replace("receipt.css", "http://styles.example/receipt.css"));

            string html = Encoding.UTF8.GetString(Export("Linked", new Dictionary<string, string>()).Data);

            Assert.Contains("href=\"http://styles.example/receipt.css\"", html);
        }

        [Fact]
        public void SchemaExportFillsTheInstanceFromProjectVariables()
        {
            // rootElementName joins the namespace and the local name with a colon, urn:test:person
            // plus Person, and the root is not taken from the variables.
            _loader.AddExportType("Person", "SchemaExport",
                "<fd:SchemaExport xmlns:fd='http://www.zenleza.com/Exports/SchemaExport'>"
                + "<fd:Output defaultFileName='person.xml' heading='Person' />"
                + "<fd:Input rootElementName='urn:test:person:Person' expectRootElementInProjectVariables='false'><fd:Documents>"
                + "<fd:Document type='fixed' documentName='person.xsd'>" + PersonSchema + "</fd:Document>"
                + "</fd:Documents></fd:Input></fd:SchemaExport>");

            // Variables are keyed by the element's local name; Children gets 3, which is valid for
            // the int type.
            File file = Export("Person", new Dictionary<string, string> { { "Name", "Ada" }, { "Children", "3" } });

            var instance = new XmlDocument();
            // The file's stream is parsed directly as the XML instance.
            instance.Load(file.Stream);
            var ns = new XmlNamespaceManager(instance.NameTable);
            ns.AddNamespace("p", "urn:test:person");
            Assert.Equal("person.xml", file.DefaultFileName);
            Assert.Equal("Ada", instance.SelectSingleNode("/p:Person/p:Name", ns).InnerText);
            Assert.Equal("3", instance.SelectSingleNode("/p:Person/p:Children", ns).InnerText);
            // The export server hands the file on in its XML form, which must give back its encoding.
            var serializer = new XmlSerializer(typeof(File));
            var xml = new StringWriter();
            serializer.Serialize(xml, file);
            Assert.Equal("utf-8", ((File)serializer.Deserialize(new StringReader(xml.ToString()))).CharacterEncoding.WebName);
        }

        [Fact]
        public void PdfMergeConvertsAndMergesTheDocumentsThroughPdfServer2()
        {
            // The fixture runs on a free port, and its Url is used to point the factory at its PDF
            // service.
            using (OcServerFixture server = OcServerFixture.OnFreePort())
            {
                // This changes only this test's factory configuration, since the constructor
                // builds a new factory for each test.
                _factory.Configuration.Server.Services.PdfServerUrl = server.Url + "/PdfServer2/PdfServer2.asmx";
                // The second document of the merge refers to this inner export by name.
                _loader.AddExportType("Inner", "XsltReceipt", "<Content><p>Inner part</p></Content>");
                // The header placeholder here uses the Hashtable[...] form, filled from the same
                // variables.
                _loader.AddExportType("Letter", "PdfMerge",
                    "<fd:PdfMerge xmlns:fd='http://www.zenleza.com/Exports/PdfMerge'><fd:Output defaultFileName='letter.pdf'>"
                    + "<fd:PageNumber Enable='true' FontType='Arial' FontSize='8'>"
                    + "<fd:FooterSetting BottomMargin='10' FooterAlignment='Center' Height='10' LeftMargin='15' RightMargin='15' /></fd:PageNumber>"
                    + "<fd:HeaderHtml Enable='true'><fd:HeaderContent><p>For +{Hashtable[Name]}</p></fd:HeaderContent>"
                    + "<fd:HeaderSetting Height='8' LeftMargin='15' RightMargin='15' TopMargin='5' /></fd:HeaderHtml>"
                    + "</fd:Output><fd:Input><fd:Documents>"
                    + "<fd:Document type='fixed'><html><body><p>Outer part</p></body></html></fd:Document>"
                    + "<fd:Document type='export'>Inner</fd:Document>"
                    + "</fd:Documents></fd:Input></fd:PdfMerge>");

                File file = Export("Letter", new Dictionary<string, string> { { "Name", "Ada" } });

                // One page for each document, merged into one PDF.
                string pdf = Encoding.ASCII.GetString(file.Data);
                Assert.Equal("application/pdf", file.MimeType);
                // ASCII decoding keeps the PDF keywords searchable even in binary content.
                Assert.StartsWith("%PDF-", pdf);
                // In the page tree dictionary, /Count gives the total number of pages.
                Assert.Contains("/Count 2", pdf);
            }
        }

        [Fact]
        public void NestedExportDocumentRunsTheInnerDefinition()
        {
            _loader.AddExportType("Inner", "XsltReceipt", "<Content><p>Inner part</p></Content>");
            // The name inside the export document is surrounded by a newline and spaces, which are
            // ignored when Inner is looked up.
            _loader.AddExportType("Outer", "HtmlMerge", HtmlMerge(
                "<fd:Document type='export'>\n  Inner\n</fd:Document>"
                + "<fd:Document type='fixed'><Content><p>Outer part</p></Content></fd:Document>"));

            string html = Encoding.UTF8.GetString(Export("Outer", new Dictionary<string, string>()).Data);

            int inner = html.IndexOf("<p>Inner part</p>", StringComparison.Ordinal);
            // inner > 0 also rules out the content being absent (-1); the inner content must come
            // before the outer one.
            Assert.True(inner > 0 && inner < html.IndexOf("<p>Outer part</p>", StringComparison.Ordinal), html);
        }

        [Theory]
        [InlineData("<fd:Document type='fixed' size='1'><Content /></fd:Document>", "size")]
        [InlineData("<fd:Document type='export'>Inner<b /></fd:Document>", "Document elements with type export cannot have sub elements")]
        public void FormDataThatBreaksTheRulesIsRefused(string document, string expected)
        {
            // Each case wraps one offending document in otherwise valid HtmlMerge form data.
            _loader.AddExportType("Broken", "HtmlMerge", HtmlMerge(document));

            // Validation refuses the form data, and the message names the rule it breaks.
            var ex = Assert.Throws<FormDataValidationException>(() => Export("Broken", new Dictionary<string, string>()));

            Assert.Contains(expected, ex.Message);
        }

        [Fact]
        public void PdfFormDataWithoutPageNumberIsRefused()
        {
            // The format is switched to pdf and there is no PageNumber element; the documents list
            // is empty.
            _loader.AddExportType("NoPages", "HtmlMerge", HtmlMergeStart.Replace("format='html'", "format='pdf'") + HeaderAndFooter
                + "</fd:Output><fd:Input><fd:Documents /></fd:Input></fd:HtmlMerge>");

            var ex = Assert.Throws<FormDataValidationException>(() => Export("NoPages", new Dictionary<string, string>()));

            // The message names PageNumber, which pdf output requires.
            Assert.Contains("PageNumber", ex.Message);
        }
    }
}
