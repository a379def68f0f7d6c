/*
 * Moves a set of nodes from one parent to another as one command built from smaller ones. Execute
 * first checks whether source and target sit on the same page. Only when they differ does it visit
 * each moved node, queuing SetValueCommand entries that clear picker maps, default options,
 * positioning elements and codepicker field mappings that point at nodes outside the moved set,
 * each with a message. With relative layout and different containers it also queues new Top values
 * for the nodes' controls. It then queues a RemoveItemsCommand and an AddItemsCommand and finally
 * calls base.Execute over the assembled Commands.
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
    /// Acts as its own visitor: Execute passes this to each moved node's Accept, and the Visit
    /// overloads add clearing commands to the Commands list inherited from the aggregate base.
    /// </summary>
    public class MoveItemsCommand : AbstractAggregateCommand, NodeVisitor {
        /// <summary>
        /// Passed on to AddItemsCommand, and also required before the moved controls are shifted
        /// down in Execute.
        /// </summary>
        private readonly bool _relativeLayout;
        /// <summary>
        /// Child position in the target where the nodes are inserted; it is read only when Execute
        /// builds the AddItemsCommand, so setting Index after construction still takes effect.
        /// </summary>
        private int index;
        private NodeCollection nodesToMove;
        private INode source;
        private INode target;

        /// <summary>
        /// Wraps one node in a new collection and sets the index to the target's current child
        /// count, so the node goes after the last existing child; with three children it is
        /// inserted at 3.
        /// </summary>
        public MoveItemsCommand(INode nodeToMove, INode target, INode source, bool relativeLayout) {
            nodesToMove = new NodeCollection(new[] {nodeToMove});
            this.target = target;
            this.source = source;
            index = target.Children.Count;
            _relativeLayout = relativeLayout;
        }

        /// <summary>
        /// Takes the caller's collection as given; the same collection is later searched by the
        /// visitors and handed to both the remove and the add commands.
        /// </summary>
        public MoveItemsCommand(NodeCollection nodesToMove, INode target, INode source, int index, bool relativeLayout) {
            this.nodesToMove = nodesToMove;
            this.target = target;
            this.source = source;
            this.index = index;
            _relativeLayout = relativeLayout;
        }

        public NodeCollection NodesToMove {
            get { return nodesToMove; }
            set { nodesToMove = value; }
        }

        public INode Target {
            get { return target; }
            set { target = value; }
        }

        public INode Source {
            get { return source; }
            set { source = value; }
        }

        public int Index {
            get { return index; }
            set { index = value; }
        }

        #region NodeVisitor Members

        public object Visit(ITextBoxElement node, params object[] parameters) {
            // A picker map is kept only when the mapped node is in the moved collection; a map
            // pointing at any other node is queued to be set to null.
            if ((node.Picker != null) && (node.Picker.Map != null) && !nodesToMove.Contains(node.Picker.Map)) {
                var mapRemoveCommand = new SetValueCommand(node.Picker, null, "Map");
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
            // Same rule for the codepicker's positioning element and for each entry of its
            // Mapping: a reference to a node not in the moved collection is queued to be cleared,
            // with one message per cleared mapping naming its field.
            if ((node.PositionElement != null) && !nodesToMove.Contains(node.PositionElement)) {
                var positionRemoveCommand = new SetValueCommand(node, null, "PositionElement");
                Commands.Add(positionRemoveCommand);
                AddMessage(node, "The positioning element mapping was removed because the target of the mapping was not part of the move.");
            }
            foreach (IMap mapItem in node.Mapping) {
                if ((mapItem.Element != null) && !nodesToMove.Contains(mapItem.Element)) {
                    var mapRemoveCommand = new SetValueCommand(mapItem, null, "Element");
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

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IDynamicDropDownElement nod, params object[] parameters) {
            return null;
        }

        object NodeVisitor.Visit(Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements.IAnnotationElement node, params object[] parameters) {
            return null;
        }

        #endregion

        public override void Execute() {
            // Pages are compared by reference through FindContainingPage on both ends; a move
            // within one page leaves every cross reference intact.
            bool samePage = target.FindContainingPage() == source.FindContainingPage();
            // The remove command drops references only on a move between pages, matching the
            // visits below that clear references leaving the moved set.
            var removeCommand = new RemoveItemsCommand(nodesToMove, source) {RemoveReferences = !samePage};
            if (!samePage) {
                // Accept dispatches to the Visit overload for the node's type, so the clearing
                // commands come earlier in Commands than the remove and add commands.
                foreach (INode nodeToMove in nodesToMove) {
                    nodeToMove.Accept(this);
                }
            }
            // Moved out of another container, the nodes go, together, below all the rows the target's
            // container shows, as pasted nodes do; the shift is undone with the move.
            ILayoutableContainer container = target as ILayoutableContainer ?? target.FindContainer();
            // Collects the Control instances among the layout elements of the moved nodes that are
            // ILayoutable; other nodes and non-control layout elements contribute nothing.
            Control[] controls = nodesToMove.OfType<ILayoutable>().SelectMany(n => n.GetLayoutElements()).OfType<Control>().ToArray();
            // The shift needs relative layout, a container to shift into, at least one control,
            // and a target container different from the source's; within one container the
            // controls keep their Top.
            if (_relativeLayout && container != null && controls.Length > 0 && container != (source as ILayoutableContainer ?? source.FindContainer())) {
                // The offset puts the topmost control on the container's last row: with
                // GetLastRow() 5, GridSizeY 20 and the topmost control at Top 40, offset is
                // 5*20-40 = 60, so controls at 40 and 60 move to 100 and 120, keeping their
                // spacing.
                int offset = container.CoreLayoutElement.GetLastRow() * container.CoreLayoutElement.GridSizeY - controls.Min(c => c.Top);
                // New Top values are computed from the current positions now and recorded as
                // SetValueCommand entries instead of being assigned directly.
                Array.ForEach(controls, c => Commands.Add(new SetValueCommand(c, c.Top + offset, "Top")));
            }
            // Removal is queued before the add, so the nodes leave the source before they are
            // inserted into the target at index.
            Commands.Add(removeCommand);
            Commands.Add(new AddItemsCommand(nodesToMove, target, index, _relativeLayout, false));
            // All sub-commands are built before this call hands the Commands list to the base
            // class.
            base.Execute();
        }

        /// <summary>
        /// A default option is kept only if it is in the moved collection; otherwise it is queued
        /// to be set to null, with a message on the element.
        /// </summary>
        private void VisitISymbolicInputElement(ISymbolicInputElement node) {
            if ((node.DefaultOption != null) && !nodesToMove.Contains(node.DefaultOption)) {
                var mapRemoveCommand = new SetValueCommand(node, null, "DefaultOption");
                Commands.Add(mapRemoveCommand);
                AddMessage(node, "The default option was reset because the option was not part of the move");
            }
        }
    }
}
