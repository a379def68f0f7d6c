namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Represents settings for the receipt generator. Values are kept as the strings written into
    /// the receipt definition.
    /// </summary>
    public class ReceiptConfig
    {
        public ReceiptConfig()
        {
            ReceiptIncludeIfEmpty = "false";
            ExportToPDF = "true";
            ShowIfEmpty = "false";
            ShowIfNotEmpty = "true";
        }

        public string ReceiptIncludeIfEmpty { get; set; }

        public string ExportToPDF { get; set; }

        public string ShowIfEmpty { get; set; }

        public string ShowIfNotEmpty { get; set; }
    }
}
