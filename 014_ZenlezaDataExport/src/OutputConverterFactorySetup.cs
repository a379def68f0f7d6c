namespace Zenleza.DataExport
{
    /// <summary>
    /// Settings that OutputConverterFactory hands to the converters it creates.
    /// </summary>
    public class OutputConverterFactorySetup
    {
        public string PdfServerUrl { get; set; }

        public string PdfPaperSize { get; set; }

        public string PdfMimeType { get; set; }
    }
}
