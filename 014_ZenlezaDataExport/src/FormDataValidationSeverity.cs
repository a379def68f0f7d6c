namespace Zenleza.DataExport
{
    /// <summary>
    /// Severity of a form data validation message; the values match XmlSeverityType.
    /// </summary>
    public enum FormDataValidationSeverity
    {
        Error = 0,
        Warning = 1
    }
}
