namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// Holds either a Function or, for plain text, a Literal; the other one is null.
    /// </summary>
    public class ExpressionBody
    {
        private readonly Function _function;
        private readonly string _literal;

        public ExpressionBody(Function function)
        {
            _function = function;
        }

        public ExpressionBody(string literal)
        {
            _literal = literal;
        }

        public Function Function
        {
            get { return _function; }
        }

        public string Literal
        {
            get { return _literal; }
        }
    }
}
