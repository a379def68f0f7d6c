/*
 * A data class with one string property, sent as the paper argument of ConvertHtml and
 * ConvertHtml2. A null PaperSize is left out of the XML.
 */
namespace Zenleza.DataExport.PdfServer2Reference
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Paper settings of the PdfServer2 service.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Paper
    {
        private string paperSizeField;

        public string PaperSize
        {
            get { return this.paperSizeField; }
            set { this.paperSizeField = value; }
        }
    }
}
