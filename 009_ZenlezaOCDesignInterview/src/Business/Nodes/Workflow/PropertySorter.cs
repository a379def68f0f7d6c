/*
 * Orders the properties a type descriptor exposes by their PropertyOrderAttribute value, and adds
 * a converter that maps a node to its identity path string and back. PropertySorter records a name
 * and an order for each property, sorts those pairs through PropertyOrderPair.CompareTo, and then
 * has the descriptor collection reorder itself by the resulting name list.
 * NodeIdentityPathTypeConverter inherits that ordering and resolves typed paths from the root of
 * the workflow item being edited.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(
        ITypeDescriptorContext context,
        object value,
        Attribute[] attributes
        )
        {
            PropertyDescriptorCollection pdc;

            pdc = TypeDescriptor.GetProperties(value, attributes);

            // Sort the properties.
            ArrayList orderedProperties = new ArrayList();
            // Properties without the attribute get order 0, so they sort ahead of any positive
            // order. For example, orders 1510, none and 1220 come out as none, 1220, 1510.
            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    var poAttribute = (PropertyOrderAttribute)attribute;

                    orderedProperties.Add(
                       new PropertyOrderPair(pd.Name, poAttribute.Order)
                       );
                }
                else
                {
                    orderedProperties.Add(
                       new PropertyOrderPair(pd.Name, 0)
                       );
                }
            }
            orderedProperties.Sort();

            ArrayList names = new ArrayList();

            foreach (PropertyOrderPair pop in orderedProperties)
            {
                names.Add(pop.Name);
            }

            // Every property name is in the list, so the returned collection follows the sorted
            // order throughout.
            return pdc.Sort((string[])names.ToArray(typeof(string)));
        }
    }


    class NodeIdentityPathTypeConverter : PropertySorter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String input is only accepted when the edited instance is a workflow item, because
            // ConvertFrom casts it to find the root node to search from.
            return sourceType == typeof(string) && context.Instance is IWorkflowItem;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = (string)value;
            INode node = (IWorkflowItem)context.Instance;
            var root = node.FindRoot();
            // The path is searched from the root rather than from the edited item, so a path
            // points to the same node wherever it is typed in the tree.
            return root.FindNodeByIdentityPath(text);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var node = (INode)value;
            // A null node is shown as an empty string rather than failing on IdentityPath.
            if (node == null) return String.Empty;
            return node.IdentityPath;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;
        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }
        public int Order { get { return _order; } }
    }

    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
        }
        public PropertyOrderPair(String name, int order)
        {
            _order = order;
            _name = name;
        }

        /// <summary>
        /// Sorts by ascending order: when the other pair's order is larger, this one comes first
        /// (-1). Equal orders fall back to String.Compare on the names, so 1220 "B" and 1220 "A"
        /// end up as "A", "B". Any non-PropertyOrderPair argument fails the cast.
        /// </summary>
        public int CompareTo(Object obj)
        {
            int val = ((PropertyOrderPair)obj)._order;
            return val == _order ?
                String.Compare(_name, ((PropertyOrderPair)obj)._name) :
                    (val > _order ? -1 : 1);
        }
    }

}
