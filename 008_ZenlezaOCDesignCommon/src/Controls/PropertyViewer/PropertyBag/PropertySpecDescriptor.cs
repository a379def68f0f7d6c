/*
 * Adapts one PropertySpec to the PropertyDescriptor the grid uses. The descriptor's name, its type
 * and whether it can be written come from the spec's PropertyRef, while the shown name,
 * description and category come from the spec itself. GetValue and SetValue ignore the component
 * and go through the owning bag's events. The reset and serialize checks compare that value with a
 * DefaultValueAttribute when one is present.
 */
using System;
using System.ComponentModel;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag
{
    /// <summary>
    /// The grid's descriptor of one PropertySpec. Reads and writes go through the bag, so the bag
    /// decides where values come from. CompileStatus holds the last check result of an expression
    /// property for the editors that paint it.
    /// </summary>
    public class PropertySpecDescriptor : PropertyDescriptor
    {
        private readonly PropertyBag _bag;
        private readonly PropertySpec _spec;

        /// <summary>
        /// The descriptor's Name is PropertyRef.Name, not the spec's Name, which is only shown to
        /// the user.
        /// </summary>
        public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag, Attribute[] attributes)
            : base(spec.PropertyRef.Name, attributes)
        {
            _spec = spec;
            _bag = bag;
        }

        public PropertySpec PropertySpec
        {
            get { return _spec; }
        }

        public object CompileStatus { get; set; }

        public override string DisplayName
        {
            get { return _spec.Name; }
        }

        public override string Description
        {
            get { return _spec.Description; }
        }

        public override string Category
        {
            get { return _spec.Category; }
        }

        public override Type ComponentType
        {
            get { return _bag.GetType(); }
        }

        public override bool IsReadOnly
        {
            get
            {
                ReadOnlyAttribute readOnly = (ReadOnlyAttribute)Attributes[typeof(ReadOnlyAttribute)];
                // Read-only when the PropertyRef cannot be written or a ReadOnlyAttribute says so;
                // either one alone is enough.
                return !_spec.PropertyRef.CanWrite || (readOnly != null && readOnly.IsReadOnly);
            }
        }

        public override Type PropertyType
        {
            get { return _spec.PropertyRef.PropertyType; }
        }

        public override bool CanResetValue(object component)
        {
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
            // Reset is offered only with a default, on a writable property, and when the current
            // value differs. For example, with a default of 0 a current 5 offers reset and a
            // current 0 does not. Each check raises GetValue on the bag.
            return defaultValue != null && !IsReadOnly && !object.Equals(GetValue(component), defaultValue.Value);
        }

        public override object GetValue(object component)
        {
            // The value starts null, so a bag with no GetValue handler shows null for every
            // property.
            PropertySpecEventArgs e = new PropertySpecEventArgs(_spec, null);
            _bag.RaiseGetValue(e);
            return e.Value;
        }

        public override void ResetValue(object component)
        {
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
            if (defaultValue != null)
            {
                SetValue(component, defaultValue.Value);
            }
        }

        public override void SetValue(object component, object value)
        {
            _bag.RaiseSetValue(new PropertySpecEventArgs(_spec, value));
            // ValueChanged is raised after the bag's handlers run, whether or not they stored the
            // value.
            OnValueChanged(component, EventArgs.Empty);
        }

        public override bool ShouldSerializeValue(object component)
        {
            DefaultValueAttribute defaultValue = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
            // Without a default every value counts as changed, so the grid shows it in bold.
            return defaultValue == null || !object.Equals(GetValue(component), defaultValue.Value);
        }
    }
}
