/*
 * Hands ConstructedPropertyDescriptor handlers the spec together with the descriptor just built
 * for it, so they can adjust that descriptor, for example its CompileStatus, before the grid uses
 * it.
 */
using System;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// Raised after the descriptor of a property has been built.
    /// </summary>
    public class PropertyDescriptorEventArgs : EventArgs
    {
        private readonly PropertySpec _propertySpec;
        private readonly PropertySpecDescriptor _descriptor;

        public PropertyDescriptorEventArgs(PropertySpec propertySpec, PropertySpecDescriptor descriptor)
        {
            _propertySpec = propertySpec;
            _descriptor = descriptor;
        }

        public PropertySpec PropertySpec
        {
            get { return _propertySpec; }
        }

        public PropertySpecDescriptor Descriptor
        {
            get { return _descriptor; }
        }
    }
}
