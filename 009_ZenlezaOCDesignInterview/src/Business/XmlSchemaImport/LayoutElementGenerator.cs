/*
 * Builds questionnaire input fields and groups from XML schema simple types and adds each one to a
 * given page or group node. Every Generate method creates the element at the position returned by
 * the container's core layout element, then passes it to AddInput. AddInput binds the element to a
 * project variable, copies the required setting and attaches it to the container. Option values
 * come from GetOptionValues, which turns a boolean into true/false and otherwise reads the type's
 * enumeration facets. All elements share one layout store, either the injected one or the
 * process-wide default.
 */
using System.Xml.Schema;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.XmlSchemaImport
{
    /// <summary>
    /// Creates the questionnaire fields of schema elements, laid out in their page or group. Each
    /// field stores its value in the project variable given by its data path.
    /// </summary>
    public class LayoutElementGenerator
    {
        private readonly DefaultLayoutStore _defaultLayout;

        public LayoutElementGenerator(DefaultLayoutStore defaultLayout)
        {
            // A null store falls back to the shared instance from DefaultLayoutStore.GetDefault,
            // so every generator without its own store gets the same layout table.
            _defaultLayout = defaultLayout ?? DefaultLayoutStore.GetDefault();
        }

        public INode GenerateTextBoxElement(XmlSchemaElement schemaElement, XmlSchemaSimpleType simpleType, string id, string text, string description, string variableName, INode containerNode, RequiredChoices required)
        {
            var element = new TextBoxElement(id, text, GetPositioner(containerNode), _defaultLayout);
            // The element type comes only from the simple type's TypeCode; the schema element
            // argument is not read here.
            element.ElementType = TypeCodeToOcmsConverter.GetType(simpleType.TypeCode);
            int? maxLength = SchemaUtilities.GetMaxLengthFacetValue(simpleType);
            // Without a maxLength facet, MaxLength keeps whatever the TextBoxElement constructor
            // set.
            if (maxLength.HasValue)
            {
                element.MaxLength = maxLength.Value;
            }
            return AddInput(element, description, variableName, containerNode, required);
        }

        public INode GenerateCheckBoxElement(XmlSchemaElement schemaElement, XmlSchemaSimpleType simpleType, string id, string text, string description, string variableName, INode containerNode, RequiredChoices required)
        {
            var element = new CheckBoxElement(id, text, GetPositioner(containerNode), _defaultLayout);
            return AddInput(element, description, variableName, containerNode, required);
        }

        /// <summary>
        /// One option per enumeration value; a boolean gets the options true and false.
        /// </summary>
        public INode GenerateDropdownElement(XmlSchemaElement schemaElement, XmlSchemaSimpleType simpleType, string id, string text, string description, string variableName, INode containerNode, RequiredChoices required)
        {
            var element = new DropDownElement(id, text, GetPositioner(containerNode), _defaultLayout, false);
            // Each value becomes both the option id and its text, so an enumeration {"A","B"}
            // yields options A/A and B/B. A type with no enumeration facets and no boolean code
            // yields an empty dropdown.
            foreach (var value in GetOptionValues(simpleType))
            {
                element.Children.Add(new Option(value, value));
            }
            return AddInput(element, description, variableName, containerNode, required);
        }

        /// <summary>
        /// A boolean as two radio buttons, true and false.
        /// </summary>
        public INode GenerateRadioButtonElement(XmlSchemaElement schemaElement, XmlSchemaSimpleType simpleType, string id, string text, string description, string variableName, INode containerNode, RequiredChoices required)
        {
            var element = new RadioButtonElement(id, text, GetPositioner(containerNode), _defaultLayout);
            string[] values = GetOptionValues(simpleType);
            // This renames the option children the element already has instead of adding new ones.
            // The loop stops at the shorter of the two lists, so surplus values are dropped and
            // surplus children keep their texts. Two children and the boolean values give children
            // "true" and "false".
            for (int i = 0; i < element.Children.Count && i < values.Length; i++)
            {
                element.Children[i].Id = values[i];
                element.Children[i].Text = values[i];
            }
            return AddInput(element, description, variableName, containerNode, required);
        }

        /// <summary>
        /// The returned group is itself a container, so callers can pass it as containerNode to
        /// nest fields inside it.
        /// </summary>
        public INode GenerateGroupElement(string id, string text, INode containerNode)
        {
            var group = new Group(id, text, GetPositioner(containerNode), _defaultLayout);
            containerNode.Add(group);
            return group;
        }

        /// <summary>
        /// All properties are set before the element joins the container, so it is complete once it
        /// becomes reachable. The IInputElement casts throw if an element does not implement that
        /// interface.
        /// </summary>
        private static INode AddInput(InputElementBase element, string description, string variableName, INode containerNode, RequiredChoices required)
        {
            element.Description = description;
            ((IInputElement)element).VariableName = variableName;
            ((IInputElement)element).SetProjectVariable = true;
            // Required is copied through whichever of the two shapes the element has. An element
            // that is neither keeps its default.
            var requiredElement = element as ITextInputElement;
            if (requiredElement != null)
            {
                requiredElement.Required = required;
            }
            var symbolic = element as SymbolicInputElementBase;
            if (symbolic != null)
            {
                symbolic.Required = required;
            }
            containerNode.Add(element);
            return element;
        }

        private static string[] GetOptionValues(XmlSchemaSimpleType simpleType)
        {
            // A boolean ignores any enumeration facets and always yields exactly two values, in
            // the order true, false.
            if (simpleType.TypeCode == System.Xml.Schema.XmlTypeCode.Boolean)
            {
                return new[] { "true", "false" };
            }
            var facets = SchemaUtilities.GetEnumerationFacetList(simpleType);
            var values = new string[facets.Count];
            for (int i = 0; i < facets.Count; i++)
            {
                values[i] = facets[i].Value;
            }
            return values;
        }

        /// <summary>
        /// The container must be an ILayoutableContainer whose CoreLayoutElement is already set,
        /// for example a PageLayoutElement after Initialize; otherwise the cast or the call fails.
        /// </summary>
        private static ILayoutPositioner GetPositioner(INode containerNode)
        {
            return ((ILayoutableContainer)containerNode).CoreLayoutElement.GetLayoutPositioner();
        }
    }
}
