/*
 * Presents a changing set of properties to a PropertyGrid by implementing ICustomTypeDescriptor.
 * GetProperties turns each PropertySpec in Properties into a PropertySpecDescriptor bound to this
 * bag. The descriptors hold no values: when the grid reads or writes one, the descriptor calls
 * RaiseGetValue or RaiseSetValue, and the GetValue and SetValue events let the bag's owner supply
 * and store the values. Two more events let the owner hide a spec before its descriptor is built
 * and see each descriptor after it is built. Apart from the properties and the default property,
 * every member falls back to the bag's own type description.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag
{
    /// <summary>
    /// An object whose grid properties are the PropertySpecs in Properties rather than its own
    /// members. The grid reads and writes them through OnGetValue and OnSetValue.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        /// <summary>
        /// Created once and never replaced, so specs are added and removed through Properties.
        /// </summary>
        private readonly PropertySpecCollection _properties = new PropertySpecCollection();

        public event PropertySpecEventHandler GetValue;
        public event PropertySpecEventHandler SetValue;
        public event ConstructingPropertyDescriptorEventHandler ConstructingPropertyDescriptor;
        public event ConstructedPropertyDescriptorEventHandler ConstructedPropertyDescriptor;

        public PropertySpecCollection Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Internal entry points for PropertySpecDescriptor, which cannot call the protected On
        /// methods. A subclass that overrides OnGetValue or OnSetValue still sees every read and
        /// write.
        /// </summary>
        internal void RaiseGetValue(PropertySpecEventArgs e)
        {
            OnGetValue(e);
        }

        internal void RaiseSetValue(PropertySpecEventArgs e)
        {
            OnSetValue(e);
        }

        protected virtual void OnGetValue(PropertySpecEventArgs e)
        {
            if (GetValue != null)
            {
                GetValue(this, e);
            }
        }

        protected virtual void OnSetValue(PropertySpecEventArgs e)
        {
            if (SetValue != null)
            {
                SetValue(this, e);
            }
        }

        /// <summary>
        /// Called before a spec becomes a grid property; setting Cancel hides it.
        /// </summary>
        protected virtual void OnPropertyConstructing(PropertyDescriptorCancelEventArgs e)
        {
            if (ConstructingPropertyDescriptor != null)
            {
                ConstructingPropertyDescriptor(this, e);
            }
        }

        protected virtual void OnPropertyConstructed(PropertyDescriptorEventArgs e)
        {
            if (ConstructedPropertyDescriptor != null)
            {
                ConstructedPropertyDescriptor(this, e);
            }
        }

        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Runs each time the grid asks for properties, so new descriptors are built every time and
        /// anything set on an earlier one, such as CompileStatus, is not kept.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            ArrayList descriptors = new ArrayList();
            foreach (PropertySpec spec in _properties)
            {
                PropertyDescriptorCancelEventArgs constructing = new PropertyDescriptorCancelEventArgs(spec);
                OnPropertyConstructing(constructing);
                if (constructing.Cancel)
                {
                    // A cancelled spec gets no descriptor and no ConstructedPropertyDescriptor
                    // event.
                    continue;
                }
                PropertySpecDescriptor descriptor = new PropertySpecDescriptor(spec, this, spec.Attributes);
                // A filter is applied only when attributes are given, and a spec is kept only when
                // its descriptor's attributes match every one of them. For example, a grid passing
                // BrowsableAttribute.Yes drops specs marked Browsable(false).
                if (attributes != null && attributes.Length > 0 && !descriptor.Attributes.Contains(attributes))
                {
                    continue;
                }
                descriptors.Add(descriptor);
                // Filtered-out specs neither reach this event nor appear in the result, but they
                // did raise ConstructingPropertyDescriptor above.
                OnPropertyConstructed(new PropertyDescriptorEventArgs(spec, descriptor));
            }
            // The order follows Properties, minus the hidden and filtered specs.
            return new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // An empty array means no filter, so every spec that is not cancelled is returned.
            return GetProperties(new Attribute[0]);
        }

        public AttributeCollection GetAttributes()
        {
            // The true argument skips the custom descriptor, so this reads the bag's own type and
            // does not call back into these methods.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // The first visible spec is the default, and with none visible the grid gets null.
            // Building it calls GetProperties, so the constructing and constructed events fire
            // again.
            PropertyDescriptorCollection properties = GetProperties();
            return properties.Count > 0 ? properties[0] : null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Values live with the bag's listeners, so the bag itself is the owner the grid passes
            // to GetValue and SetValue.
            return this;
        }

        #endregion
    }
}
