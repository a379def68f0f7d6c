/*
 * Inserts pasted nodes into a target node at a given index and then repairs references that point
 * outside what was pasted. Unlike the move, Execute does the work itself: it shifts the nodes'
 * controls down, runs an AddItemsCommand, then visits every pasted node. Each clearing
 * SetValueCommand is executed at once, kept in Commands, and reported with a message on the
 * element. A reference counts as outside the paste when the referenced node has no Parent after
 * the add, which is why the visits must come after the insertion.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Commands {
    /// <summary>
    /// Serves as its own visitor; Execute calls Accept with this on each pasted node.
    /// </summary>
    public class PasteNodesCommand : AbstractAggregateCommand, NodeVisitor {
        /// <summary>
        /// Child position in the target for the insertion; fixed at construction, unlike the move
        /// command's settable index.
        /// </summary>
        private readonly int index;
        private readonly NodeCollection nodesToMove;
        private readonly INode target;

        public PasteNodesCommand(NodeCollection nodesToMove, INode target, int index) {
            if (nodesToMove == null) {
                throw new ArgumentNullException("nodesToMove");
            }
            if (target == null) {
                throw new ArgumentNullException("target");
            }
            this.nodesToMove = nodesToMove;
            this.target = target;
            this.index = index;
        }

        #region NodeVisitor Members

        public object Visit(ITextBoxElement node, params object[] parameters) {
            // A map whose target node has no Parent is treated as pointing outside the paste and
            // is set to null.
            if ((node.Picker != null) && (node.Picker.Map != null) && (node.Picker.Map.Parent == null)) {
                var mapRemoveCommand = new SetValueCommand(node.Picker, null, "Map");
                // Executed immediately and then recorded, because this class's Execute never calls
                // base.Execute; keeping it in Commands leaves it with the other sub-commands.
                mapRemoveCommand.Execute();
                Commands.Add(mapRemoveCommand);
                AddMessage(node, "The picker mapping was removed because the target of the mapping was not part of the move.");
            }
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IHeaderElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IDividerElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IHelpTextElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.ICheckBoxElement node, params object[] parameters) {
            // Check boxes, drop-downs and radio buttons share the default-option check in
            // VisitISymbolicInputElement.
            VisitISymbolicInputElement(node);
            return null;
        }

        object NodeVisitor.Visit(IOption node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IDropDownElement node, params object[] parameters) {
            VisitISymbolicInputElement(node);
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IRadioButtonElement node, params object[] parameters) {
            VisitISymbolicInputElement(node);
            return null;
        }

        object NodeVisitor.Visit(IVariableElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(ILabelElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(ILinkElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IStreamerElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(ITextAreaElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(ICodepickerElement node, params object[] parameters) {
            // The positioning element and each mapping entry follow the same parentless-target
            // test, with one message per cleared mapping naming its field.
            if ((node.PositionElement != null) && (node.PositionElement.Parent == null)) {
                var positionRemoveCommand = new SetValueCommand(node, null, "PositionElement");
                positionRemoveCommand.Execute();
                Commands.Add(positionRemoveCommand);
                AddMessage(node, "The positioning element mapping was removed because the target of the mapping was not part of the move.");
            }

            foreach (IMap mapItem in node.Mapping) {
                if ((mapItem.Element != null) && (mapItem.Element.Parent == null)) {
                    var mapRemoveCommand = new SetValueCommand(mapItem, null, "Element");
                    mapRemoveCommand.Execute();
                    Commands.Add(mapRemoveCommand);
                    AddMessage(node, string.Format("The mapping for field '{0}' on the codepicker was removed because the target of the mapping was not part of the move.", mapItem.Field));
                }
            }
            return null;
        }

        object NodeVisitor.Visit(ISignAppletElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IButtonElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IIFrameElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IImageElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IGroup node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IQuestionnaire node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IPage node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IHTMLElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IFilestoreElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(IFileElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IDynamicDropDownElement node, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IAnnotationElement node, params object[] parameters) {
            return null;
        }

        #endregion

        public override void Execute() {
            // The pasted nodes keep the rows they had where they were cut or copied; together they
            // go below all the rows the target's container shows, options included.
            ILayoutableContainer container = target as ILayoutableContainer ?? target.FindContainer();
            Control[] controls = nodesToMove.OfType<ILayoutable>().SelectMany(n => n.GetLayoutElements()).OfType<Control>().ToArray();
            // No shift happens without a container or without any Control among the nodes' layout
            // elements.
            if (container != null && controls.Length > 0) {
                // Same arithmetic as the move: with GetLastRow() 3, GridSizeY 25 and the topmost
                // control at Top 10, offset is 3*25-10 = 65, so a control at 10 goes to 75 and one
                // at 35 to 100.
                int offset = container.CoreLayoutElement.GetLastRow() * container.CoreLayoutElement.GridSizeY - controls.Min(c => c.Top);
                // Top is assigned directly here, before the add, rather than through a
                // SetValueCommand, so the new positions are in place when AddItemsCommand runs.
                Array.ForEach(controls, c => c.Top += offset);
            }
            // Passes true where MoveItemsCommand passes its relative-layout flag.
            var addCommand = new AddItemsCommand(nodesToMove, target, index, true, false);
            addCommand.Execute();
            Commands.Add(addCommand);
            // The visits run after the add, so each Parent reflects the pasted tree.
            foreach (INode nodeToMove in nodesToMove) {
                nodeToMove.Accept(this);
            }
        }

        private void VisitISymbolicInputElement(ISymbolicInputElement node) {
            // Same parentless test for the default option; an option left outside the paste is
            // reset to null, with a message.
            if ((node.DefaultOption != null) && (node.DefaultOption.Parent == null)) {
                var mapRemoveCommand = new SetValueCommand(node, null, "DefaultOption");
                mapRemoveCommand.Execute();
                Commands.Add(mapRemoveCommand);
                AddMessage(node, "The default option was reset because the option was not part of the move");
            }
        }
    }
}
