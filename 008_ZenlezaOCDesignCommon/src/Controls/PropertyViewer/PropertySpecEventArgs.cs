using System;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// Carries the property being read or written and its value.
    /// </summary>
    public class PropertySpecEventArgs : EventArgs
    {
        private readonly PropertySpec _property;

        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            _property = property;
            Value = value;
        }

        public PropertySpec Property
        {
            get { return _property; }
        }

        public object Value { get; set; }
    }
}
