/*
 * Lets the property grid show a role as its Id and pick a role from a list. ConvertFrom and
 * GetStandardValues both find the project by walking from the edited node, context.Instance, up to
 * its root.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// Shows a role in the property grid by its id, and offers the roles of the edited node's
    /// project to choose from.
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
                // Only IRole values become their Id; anything else goes to the base converter.
                return role.Id;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var id = value as string;
            if (id == null)
            {
                return base.ConvertFrom(context, culture, value);
            }
            IProject project = FindProject(context);
            // Typed text becomes the project's role with that Id, or null when no project is
            // found.
            return project != null ? project.FindRole(id) : null;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive standard values make the grid offer a drop-down of roles only, with no
            // free text.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            IProject project = FindProject(context);
            // Without a project in the context, the list is empty.
            return new StandardValuesCollection(project != null ? project.GetRoles() : new IRole[0]);
        }

        private static IProject FindProject(ITypeDescriptorContext context)
        {
            var node = context != null ? context.Instance as INode : null;
            // A null context, an instance that is not an INode, or a root that is not an IProject
            // all give null.
            return node != null ? node.FindRoot() as IProject : null;
        }
    }
}
