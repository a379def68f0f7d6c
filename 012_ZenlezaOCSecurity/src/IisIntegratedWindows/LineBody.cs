using System.Collections.Generic;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// The expressions of one parsed line, in the order they were written.
    /// </summary>
    public class LineBody
    {
        private readonly List<Expression> _expressions = new List<Expression>();

        public IList<Expression> Expressions
        {
            get { return _expressions; }
        }
    }
}
