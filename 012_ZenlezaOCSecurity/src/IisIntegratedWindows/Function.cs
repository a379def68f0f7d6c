using System.Collections.Generic;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    /// <summary>
    /// A call such as bindaccount("DOMAIN\user"): its name and its arguments, quotes removed.
    /// </summary>
    public class Function
    {
        private readonly string _name;
        private readonly List<string> _arguments;

        public Function(string name, IEnumerable<string> arguments)
        {
            _name = name;
            _arguments = new List<string>(arguments);
        }

        public string Name
        {
            get { return _name; }
        }

        public IList<string> Arguments
        {
            get { return _arguments; }
        }
    }
}
