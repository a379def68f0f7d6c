/*
 * A data class that XmlSerializer writes into the AddHeader1 request of PdfServer2. Unlike
 * FooterSetting, it carries a top margin instead of a bottom margin and has no alignment. A height
 * or margin left unassigned is sent as 0.
 */
namespace Zenleza.DataExport.PdfServer2Reference
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Size and margins of a header placed by the PdfServer2 service.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class HeaderSetting
    {
        private int heightField;

        private int leftMarginField;

        private int rightMarginField;

        private int topMarginField;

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

        public int TopMargin
        {
            get { return this.topMarginField; }
            set { this.topMarginField = value; }
        }
    }
}
