namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// One expression of a line: a function call or a plain word or string.
    /// </summary>
    public class Expression
    {
        private readonly ExpressionBody _body;

        public Expression(ExpressionBody body)
        {
            _body = body;
        }

        public ExpressionBody Body
        {
            get { return _body; }
        }
    }
}
