/*
 * Replaces an interview element with a new element of another type, built from it by the
 * questionnaire factory, as one aggregate command. Execute first prepares the new element:
 * placeholder options for symbolic input types, plus default layout and a vertical shift so it
 * lines up where the old one stood. It then retargets codepicker mappings on the same page that
 * pointed at the old element. Finally it queues removal of the old element and insertion of the
 * new one at the same index, and runs everything through the base class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.Localization;
using Element = Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IElement;
namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// this command is used to replace an element by another in both the logical structure
    /// (xml) and the presentation (form)
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ConvertElementCommand : AbstractAggregateCommand
    {
        #region Fields

        /// <summary>
        /// Target type after the radio button option mapping below; used by the factory and by the
        /// input-element check on mappings.
        /// </summary>
        private readonly System.Type _convertToType;
        private readonly DefaultLayoutStore _defaultLayout;
        private readonly Element _element;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// instantiate a new (generic) Convert command
        /// </summary>
        /// <param name="element">element to convert</param>
        /// <param name="convertToType">type of current layable element</param>
        /// <param name="defaultLayout">The default layout store to use in the conversion process</param>
        public ConvertElementCommand(Element element, System.Type convertToType, DefaultLayoutStore defaultLayout)
        {
            _element = element;
            // As Add does, a radio button option is made inside a new radio button element, so an
            // element converted to a radio button option becomes that radio button element.
            _convertToType = convertToType == typeof (RadioButtonOption) ? typeof (RadioButtonElement) : convertToType;
            _defaultLayout = defaultLayout;
        }

        #endregion Constructor

        #region ICommand Members

        public override void Execute()
        {
            // Parent and index are read before anything changes, so the new element can later be
            // added at the old element's position.
            INode parent = _element.Parent;
            int index = parent.Children.IndexOf(_element);
            Element element = QuestionnaireFactory.Instance.CreateFrom(_element, _convertToType);

            // For symbolic input types the code writes into Children[0] and Children[1], so the
            // factory result must have at least two children. An old element with no children gets
            // both placeholders filled. With one child only the second is filled, and with two or
            // more none is touched. Ids are the resource text followed by 0 or 1.
            if (element is ISymbolicInputElement)
            {
                if (_element.Children.Count == 0)
                {
                    ((ISymbolicInputElement) element).Children[0].Id = ResourceFacade.Instance.GetText("CommandTexts", "Option_ID") + "0";
                    ((ISymbolicInputElement) element).Children[0].Text = ResourceFacade.Instance.GetText("CommandTexts", "Option_Text");
                    ((ISymbolicInputElement) element).Children[1].Id = ResourceFacade.Instance.GetText("CommandTexts", "Option_ID") + "1";
                    ((ISymbolicInputElement) element).Children[1].Text = ResourceFacade.Instance.GetText("CommandTexts", "Option_Text");
                }

                if (_element.Children.Count == 1)
                {
                    ((ISymbolicInputElement)element).Children[1].Id = ResourceFacade.Instance.GetText("CommandTexts", "Option_ID") + "1";
                    ((ISymbolicInputElement) element).Children[1].Text = ResourceFacade.Instance.GetText("CommandTexts", "Option_Text");
                }
            }

            // Layout is adjusted only when the old element sits in a layout container; without
            // one, the new element keeps the layout the factory gave it.
            ILayoutableContainer parentControl = _element.FindContainer();
            if (parentControl != null)
            {
                // 1.0.0.773 Make sure the converted element gets the initial layout settings
                element.ResetLayout(parentControl.CoreLayoutElement.GetLayoutPositioner(), _defaultLayout);
                
                // 1.0.0.514 determine the first element's position
                int firstElementPosition = GetTopmostLayoutElementPosition(_element);
                int firstConvertedDistanceFromTop = GetTopmostLayoutElementPosition(element);

                // Example: the old topmost control at 40 and the new one at 10 give a delta of 30,
                // so each control of the new element moves down by 30.
                int delta = firstElementPosition - firstConvertedDistanceFromTop;

                // 1.0.0.409 Shift vertical position of elements so they will fit in nicely
                if (delta != 0)
                {
                    foreach (var layoutElement in element.GetLayoutElements())
                    {
                        Control c = layoutElement as Control;
                        if (c != null)
                        {
                            // When the old element is a VariableElement, each control's Top is set
                            // to the new element's own topmost value instead of being shifted by
                            // delta.
                            VariableElement vel = _element as VariableElement;
                            if (vel != null)
                                c.Top = firstConvertedDistanceFromTop;
                            else
                                c.Top += delta;
                        }
                    }
                }
            }

            // Mappings are checked only when the old element is an input element. Every codepicker
            // among the descendants of its containing page is scanned.
            if (_element is IInputElement)
            {
                NodeCollection nodes = new NodeCollection(_element.FindContainingPage().GetDescendants());
                foreach (INode node in nodes)
                {
                    if (node.GetNodeTypeId() == "codepicker")
                    {
                        ICodepickerElement codePicker = (ICodepickerElement) node;
                        foreach (IMap map in codePicker.Mapping)
                        {
                            if (map.Element == _element)
                            {
                                // GetInterface by the interface's simple name tells whether the
                                // target type still implements IInputElement. If it does, the map
                                // points at the new element; if not, its Element is set to null.
                                // Either change is queued in Commands ahead of the remove and add.
                                if (_convertToType.GetInterface(typeof (IInputElement).Name) != null)
                                {
                                    Commands.Add(new SetValueCommand(map, element, "Element"));
                                }
                                else
                                {
                                    Commands.Add(new SetValueCommand(map, null, "Element"));
                                }
                            }
                        }
                    }
                }
            }

            // Queue order is mapping updates, then removal, then insertion at the index read
            // earlier; base.Execute runs them after this.
            Commands.Add(new RemoveItemCommand(_element, parent));
            Commands.Add(new AddItemCommand(parent, element, index, false));
            base.Execute();
        }

        #endregion ICommand Members

        #region Private Methods

        /// <summary>
        /// Returns the smallest Top among the element's layout controls. For a radio button element
        /// this is the minimum over its children, or int.MaxValue if it has none. Otherwise it is
        /// the Top of its own core layout control, or 0 when that is not a Control.
        /// </summary>
        private static int GetTopmostLayoutElementPosition(ILayoutable element)
        {
            if (element is IRadioButtonElement)
            {
                int distanceFromTop = int.MaxValue;
                // radiobutton elements are an exception: we need to check all the children to find the one
                //  that is topmost

                foreach (ILayoutable child in element.Children)
                {
                    // Cast directly, so each radio button child's core layout element must be a
                    // Control or this throws.
                    int distance = ((Control) child.CoreLayoutElement).Top;

                    if (distance < distanceFromTop)
                        distanceFromTop = distance;
                }

                return distanceFromTop;
            }
            
            Control c = element.CoreLayoutElement as Control;
            if (c == null)
                return 0;
            return c.Top;
        }

        #endregion Private Methods
    }
}
