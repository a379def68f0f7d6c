/*
 * A data class that XmlSerializer writes into PdfServer2 requests. The same type is passed to
 * AddFooter and to AddPageNumbersOnPdfByteStream, so it places both footers and page numbers.
 */
namespace Zenleza.DataExport.PdfServer2Reference
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Size, margins and alignment of a footer or of page numbers placed by the PdfServer2 service.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class FooterSetting
    {
        private int heightField;

        private int leftMarginField;

        private int rightMarginField;

        private int bottomMarginField;

        /// <summary>
        /// Fields left unassigned are sent with their default values, which is 0 for the integers.
        /// </summary>
        private FooterAlignment footerAlignmentField;

        public int Height
        {
            get { return this.heightField; }
            set { this.heightField = value; }
        }

        public int LeftMargin
        {
            get { return this.leftMarginField; }
            set { this.leftMarginField = value; }
        }

        public int RightMargin
        {
            get { return this.rightMarginField; }
            set { this.rightMarginField = value; }
        }

        public int BottomMargin
        {
            get { return this.bottomMarginField; }
            set { this.bottomMarginField = value; }
        }

        public FooterAlignment FooterAlignment
        {
            get { return this.footerAlignmentField; }
            set { this.footerAlignmentField = value; }
        }
    }
}
