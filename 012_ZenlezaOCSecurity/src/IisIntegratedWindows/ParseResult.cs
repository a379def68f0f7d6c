namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// Outcome of parsing one description line; Error and Position say where parsing stopped.
    /// </summary>
    public class ParseResult
    {
        private readonly bool _success;
        private readonly string _error;
        private readonly int _position;

        public ParseResult(bool success, string error, int position)
        {
            _success = success;
            _error = error;
            _position = position;
        }

        public bool Success
        {
            get { return _success; }
        }

        public string Error
        {
            get { return _error; }
        }

        public int Position
        {
            get { return _position; }
        }
    }
}
