namespace Zenleza.DataExport.PdfServer2Reference
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Horizontal alignment of a footer or of page numbers.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public enum FooterAlignment
    {
        Left,
        Center,
        Right
    }
}
