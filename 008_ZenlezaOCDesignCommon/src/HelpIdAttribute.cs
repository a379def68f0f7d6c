using System;

namespace Zenleza.OC.Design.Common
{
    /// <summary>
    /// Names the online help page of a node type, as a path inside the help file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HelpIdAttribute : Attribute
    {
        private readonly string _helpId;

        public HelpIdAttribute(string helpId)
        {
            _helpId = helpId;
        }

        public string HelpId
        {
            get { return _helpId; }
        }
    }
}
