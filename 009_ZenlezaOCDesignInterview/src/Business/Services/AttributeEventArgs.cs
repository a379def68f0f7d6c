/*
 * Event arguments that carry a single Attribute instance, exposed read-only through Attrib.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    public class AttributeEventArgs : EventArgs
    {
        private readonly Attribute _attrib;

        public AttributeEventArgs(Attribute attrib)
        {
            _attrib = attrib;
        }

        public Attribute Attrib
        {
            get { return _attrib; }
        }
    }
}
