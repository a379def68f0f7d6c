/*
 * A SOAP client built on SoapHttpClientProtocol. Each public method packs its arguments into an
 * object array in parameter order, calls Invoke synchronously, and casts the first result to the
 * returned PDF bytes. The attributes fix the wire format: document/literal wrapped messages in the
 * tempuri.org namespace, with byte arrays written as base64 text. Every call blocks until the
 * service answers, and faults or HTTP errors surface as exceptions from Invoke.
 */
namespace Zenleza.DataExport.PdfServer2Reference
{
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client of the PdfServer2 web service (HTML to PDF and PDF operations). The service
    /// itself is not part of this project.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "PdfServer2Soap", Namespace = "http://tempuri.org/")]
    public partial class PdfServer2 : SoapHttpClientProtocol
    {
        public PdfServer2()
        {
            // The endpoint is read once per instance. Changing the setting later doesn't affect
            // clients already created, but Url can still be set on an instance.
            this.Url = global::Zenleza.DataExport.Properties.Settings.Default.Zenleza_DataExport_PdfServer2Reference_PdfServer2;
        }

        [SoapDocumentMethod("http://tempuri.org/ConvertHtml", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] ConvertHtml([XmlElement(DataType = "base64Binary")] byte[] html, string baseUrl, Paper paper)
        {
            // The name passed to Invoke must match this C# method, because the runtime looks up
            // the message description by method name.
            object[] results = this.Invoke("ConvertHtml", new object[] { html, baseUrl, paper });
            // results[0] is the single return value of the wrapped response. If the service
            // returns no bytes, the cast gives null rather than an exception.
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/ConvertHtml2", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] ConvertHtml2([XmlElement(DataType = "base64Binary")] byte[] html, string baseUrl, Paper paper, int topMargin, int bottomMargin, int leftMargin, int rightMargin)
        {
            object[] results = this.Invoke("ConvertHtml2", new object[] { html, baseUrl, paper, topMargin, bottomMargin, leftMargin, rightMargin });
            return ((byte[])(results[0]));
        }

        /// <summary>
        /// Each element of pdfs is sent as its own base64 item inside the pdfs array.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/Merge", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] Merge([XmlArrayItem(DataType = "base64Binary")] byte[][] pdfs, string[] bookmarks, bool[] flags)
        {
            object[] results = this.Invoke("Merge", new object[] { pdfs, bookmarks, flags });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/AddPageNumbersOnPdfByteStream", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] AddPageNumbersOnPdfByteStream([XmlElement(DataType = "base64Binary")] byte[] pdf, Font font, FooterSetting footerSetting)
        {
            object[] results = this.Invoke("AddPageNumbersOnPdfByteStream", new object[] { pdf, font, footerSetting });
            return ((byte[])(results[0]));
        }

        /// <summary>
        /// The request, response and result element names are fixed here, so renaming the C# method
        /// would not change the messages on the wire.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/AddHeader1", RequestElementName = "AddHeader1", RequestNamespace = "http://tempuri.org/", ResponseElementName = "AddHeader1Response", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("AddHeader1Result", DataType = "base64Binary")]
        public byte[] AddHeader1([XmlElement(DataType = "base64Binary")] byte[] pdf, [XmlElement(DataType = "base64Binary")] byte[] html, HeaderSetting headerSetting)
        {
            object[] results = this.Invoke("AddHeader1", new object[] { pdf, html, headerSetting });
            return ((byte[])(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/AddFooter", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] AddFooter([XmlElement(DataType = "base64Binary")] byte[] pdf, [XmlElement(DataType = "base64Binary")] byte[] html, FooterSetting footerSetting)
        {
            object[] results = this.Invoke("AddFooter", new object[] { pdf, html, footerSetting });
            return ((byte[])(results[0]));
        }
    }
}
