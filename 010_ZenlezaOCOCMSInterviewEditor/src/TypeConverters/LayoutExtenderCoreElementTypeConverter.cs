/*
 * Base for property grid converters that choose, from a closed drop-down, the element an extender
 * belongs to. The candidates are rebuilt on every call from the context: the edited instance's
 * Parent.BaseElement, then its containing page, then every descendant of that page that is
 * ILayoutable and passes the subclass's CanAttachToElement. Values are shown and typed as ids, and
 * ConvertFrom resolves an id against that same list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
    /// <summary>
    /// Chooses the element a layout extender (label, description, selector) belongs to: offers the
    /// elements of the extender's page that it can be attached to, shown by their ids.
    /// </summary>
    public abstract class LayoutExtenderCoreElementTypeConverter : TypeConverter
    {
        /// <summary>
        /// Whether the extender with these properties can be attached to the element.
        /// </summary>
        protected abstract bool CanAttachToElement(ILayoutable element, ILayoutElementExtenderProperties extenderPropertes);

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Together with GetStandardValuesExclusive, this makes the grid offer a fixed list
            // with no free text.
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Recomputed each time it is asked, so the list follows the current contents of the
            // page.
            return new StandardValuesCollection(GetElements(context));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string id = value as string;
            if (id == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            // A linear search where the first element with exactly this id wins. An unknown id, or
            // a missing context, returns null, which clears the target instead of throwing.
            foreach (ILayoutable element in GetElements(context))
            {
                if (element.Id == id)
                {
                    return element;
                }
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                ILayoutable element = value as ILayoutable;
                // Null and anything that is not ILayoutable show as empty text.
                return element == null ? string.Empty : element.Id;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// The elements on the page of the extender whose properties are edited, in tree order.
        /// </summary>
        private List<ILayoutable> GetElements(ITypeDescriptorContext context)
        {
            List<ILayoutable> elements = new List<ILayoutable>();
            // With no context, or an instance that is not extender properties, the list is empty,
            // so the drop-down is empty and every id converts to null.
            ILayoutElementExtenderProperties properties = context != null ? context.Instance as ILayoutElementExtenderProperties : null;
            if (properties == null || properties.Parent == null || properties.Parent.BaseElement == null)
            {
                return elements;
            }
            // An element that is not on a page has no candidates.
            IPage page = properties.Parent.BaseElement.FindContainingPage();
            if (page == null)
            {
                return elements;
            }
            // The order GetDescendants returns is the order of the drop-down.
            foreach (INode node in page.GetDescendants())
            {
                ILayoutable element = node as ILayoutable;
                if (element != null && CanAttachToElement(element, properties))
                {
                    elements.Add(element);
                }
            }
            return elements;
        }
    }
}
