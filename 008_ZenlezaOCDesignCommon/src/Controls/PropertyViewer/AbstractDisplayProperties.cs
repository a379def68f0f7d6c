using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// A property bag that shows the browsable public properties of a display object (usually
    /// the subclass itself) with their localized names, categories and descriptions, and reads
    /// and writes them on that object.
    /// </summary>
    public abstract class AbstractDisplayProperties : PropertyBag.PropertyBag
    {
        /// <summary>
        /// The object whose properties are shown; subclasses set it before calling Init.
        /// </summary>
        protected object _displayObject;

        /// <summary>
        /// The command stack belongs to the subclasses, which execute their changes on it.
        /// </summary>
        protected AbstractDisplayProperties(CommandStack commandStack)
        {
        }

        /// <summary>
        /// Builds one spec per browsable public property of the display object.
        /// </summary>
        protected void Init()
        {
            Properties.Clear();
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(_displayObject.GetType());
            foreach (PropertyInfo info in _displayObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyDescriptor descriptor = descriptors[info.Name];
                // The bag's own members (Properties) are not shown.
                if (descriptor == null || !descriptor.IsBrowsable || info.GetIndexParameters().Length > 0
                    || info.DeclaringType.IsAssignableFrom(typeof(AbstractDisplayProperties)))
                {
                    continue;
                }
                Attribute[] attributes = new Attribute[descriptor.Attributes.Count];
                descriptor.Attributes.CopyTo(attributes, 0);
                Properties.Add(new PropertySpec(info, descriptor.DisplayName, descriptor.Category, descriptor.Description, attributes));
            }
        }

        /// <summary>
        /// Hides the properties whose ConditionalBrowsable attributes say so; asked on every
        /// build of the grid, so a changed condition shows at the next refresh.
        /// </summary>
        protected override void OnPropertyConstructing(PropertyDescriptorCancelEventArgs e)
        {
            base.OnPropertyConstructing(e);
            foreach (Attribute attribute in e.PropertySpec.Attributes)
            {
                ConditionalBrowsableAttribute conditional = attribute as ConditionalBrowsableAttribute;
                if (conditional != null && !conditional.Browsable)
                {
                    e.Cancel = true;
                }
            }
        }

        protected override void OnGetValue(PropertySpecEventArgs e)
        {
            base.OnGetValue(e);
            e.Value = e.Property.PropertyRef.GetValue(_displayObject, null);
        }

        protected override void OnSetValue(PropertySpecEventArgs e)
        {
            base.OnSetValue(e);
            try
            {
                e.Property.PropertyRef.SetValue(_displayObject, e.Value, null);
            }
            catch (TargetInvocationException te)
            {
                // The property grid under Mono swallows what a setter throws, so the refusal is
                // shown here before it goes on to the caller.
                Exception error = te.GetBaseException();
                MessageBox.Show(error.Message, e.Property.Name, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                throw error;
            }
        }
    }
}
