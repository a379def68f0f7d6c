namespace Zenleza.DataExport
{
    /// <summary>
    /// Receives the messages of a form data validation.
    /// </summary>
    /// <param name="message">The validation message.</param>
    /// <param name="severity">The severity of the message.</param>
    public delegate void FormDataValidationEventHandler(string message, FormDataValidationSeverity severity);
}
