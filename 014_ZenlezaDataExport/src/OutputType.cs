namespace Zenleza.DataExport
{
    /// <summary>
    /// The output types that OutputConverterFactory creates converters for.
    /// </summary>
    public enum OutputType
    {
        Pdf,
        Html
    }
}
