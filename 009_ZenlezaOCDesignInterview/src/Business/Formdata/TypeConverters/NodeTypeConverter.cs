using System;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.ComponentModel;
using Zenleza.OC.Design.Interview.Business.Nodes;
using System.Diagnostics;
using Zenleza.OC.Design.Common;
using System.ComponentModel.Design.Serialization;

namespace Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters
{
    ///<summary>Class for converting Node properties</summary>
    public class NodeTypeConverter : TypeConverter
    {
        /// <summary>
        /// Set only as a side effect of ConvertTo, so string input is accepted only after a node
        /// has been converted to text at least once on this converter instance.
        /// </summary>
        private ITreeSelectionService _selectionService = null;

        #region Methods

        /// <summary>
        /// Indicates whether this converter can convert an object of the given type to the type of
        /// this converter, using the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns>True if this object can be performed, otherwise false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String input depends on the selection service, because the friendly id is resolved
            // against the tree of the selected node.
            if (sourceType == typeof(string))
                return (_selectionService != null);
            else
                return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to the type of this converter, using the specified context and culture information.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Convert from string and we have a selected node: can convert to node
            // Convert from string and we have no selected node: cannot convert to node.
            if ((value is string) && (_selectionService != null))
            {
                // if it is empty return null!
                if (((string)value).Trim() == "")
                    return null;

                // The lookup starts from the primary selection, not from the edited value, so the
                // id is resolved in whatever tree is currently selected.
                INode node = (_selectionService.PrimarySelection as INode);
                // No selected node yields null rather than a lookup.
                if (node == null)
                    return null;
                else
                    return ((INode)node.FindRoot()).FindNodeByUniqueID(Group.FromFriendlyId((string)value));
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <remarks>
        /// We are interested <em>only</em> in converting from&nbsp;<see cref="INode"/> to <c>string</c>.&nbsp;
        /// In all other cases we defer to our base class implementation.
        /// </remarks>
        /// <param name="context">
        /// If you need contextual information about the object using this converter, such as their nested
        /// position within the containing object's hierarchy, or a user interface context &mdash; such as
        /// an object browser, using this information is possible.
        /// </param>
        /// <param name="culture">
        /// A culture that governs, for example, the contextual/regional representation
        /// of dates, numbers, etc. as well as any localized values.
        /// </param>
        /// <param name="value">the value to be converted</param>
        /// <param name="destinationType">the type to convert to</param>
        /// <returns>The friendly id of the node, or the base class conversion in all other cases.</returns>
        /// <remarks>As a side effect update our selection service.</remarks>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Any other value or destination type falls through to the base converter, and
            // _selectionService is left as it is.
            INode node = value as INode;
            if (null != node && destinationType == typeof(string))
            {
                IRootnode rootNode = node.FindRoot();
                if (null != rootNode)
                {
                    // Refreshes the cached service from the root of the node being displayed, so a
                    // later ConvertFrom resolves ids in that tree.
                    _selectionService = (ITreeSelectionService)((IServiceProvider)rootNode).GetService(typeof(ITreeSelectionService));
                }
                else
                {
                    Trace.WriteLine("NodeTypeConverter: warning could not find root, cannot convert from string!");
                    // Cleared so that CanConvertFrom reports false for strings until a root is
                    // found again.
                    _selectionService = null;
                }
                // The friendly id is returned even when no root was found; only string-to-node
                // conversion is disabled in that case.
                return Group.ToFriendlyId(node.UniqueID);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }
}
