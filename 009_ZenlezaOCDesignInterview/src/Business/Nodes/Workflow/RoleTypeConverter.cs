using System;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// Shows a role in the property grid by its id.
    /// </summary>
    public class RoleTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var role = value as IRole;
            if (destinationType == typeof(string) && role != null)
            {
                return role.Id;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
