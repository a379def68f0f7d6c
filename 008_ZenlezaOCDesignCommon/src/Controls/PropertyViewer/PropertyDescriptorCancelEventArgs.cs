using System.ComponentModel;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// Raised before the descriptor of a property is built. Handlers may change the spec (name,
    /// description, category) or cancel, and the property is then not shown.
    /// </summary>
    public class PropertyDescriptorCancelEventArgs : CancelEventArgs
    {
        private readonly PropertySpec _propertySpec;

        public PropertyDescriptorCancelEventArgs(PropertySpec propertySpec)
        {
            _propertySpec = propertySpec;
        }

        public PropertySpec PropertySpec
        {
            get { return _propertySpec; }
        }
    }
}
