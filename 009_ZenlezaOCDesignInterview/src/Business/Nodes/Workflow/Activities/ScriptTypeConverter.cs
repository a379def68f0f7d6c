/*
 * Renders a ContentIdCollection as one display string and accepts no conversion from any other
 * type; any other value or target type goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    internal class ScriptTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ContentIdCollection)
            {
                var contentIds = (ContentIdCollection)value;
                // Items keep their order and are joined with "; ", and an item with
                // PropagateToChildren set gets a "$" prefix, so items A (propagating) and B give
                // "$A; B".
                return string.Join("; ", contentIds.Select(i => i.PropagateToChildren ? "$" + i.Name : i.Name).ToArray());
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(ContentIdCollection);
        }
    }
}
