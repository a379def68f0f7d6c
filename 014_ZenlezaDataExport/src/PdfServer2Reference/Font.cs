/*
 * A plain data class that XmlSerializer writes as the font element of the
 * AddPageNumbersOnPdfByteStream request.
 */
namespace Zenleza.DataExport.PdfServer2Reference
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Font of the page numbers written by the PdfServer2 service.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Font
    {
        private string fontTypeField;

        /// <summary>
        /// Being unsigned, the size can't be negative; it is serialized as an unsignedInt.
        /// </summary>
        private uint fontSizeField;

        public string FontType
        {
            get { return this.fontTypeField; }
            set { this.fontTypeField = value; }
        }

        public uint FontSize
        {
            get { return this.fontSizeField; }
            set { this.fontSizeField = value; }
        }
    }
}
