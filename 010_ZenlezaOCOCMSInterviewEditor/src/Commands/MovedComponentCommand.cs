/*
 * Moves the base elements behind a set of layout elements from one layout container to another, as
 * one undoable step. Execute gathers the distinct non-null base elements and runs a single
 * MoveItemsCommand through a private CommandStack. Undo and Redo repeat the stack's undo or redo
 * until it has nothing left.
 */
using System; 
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
   public class MovedComponentCommand : IUndoableCommand
    {
        readonly CommandStack _commandStack = new CommandStack();
        private readonly ILayoutElement[] _elements;
        private readonly ILayoutContainer _movedFrom;
        private readonly ILayoutContainer _movedTo; 

        public MovedComponentCommand(ILayoutElement[] elements, ILayoutContainer movedFrom, ILayoutContainer movedTo)
        {
            _elements = elements;
            _movedFrom = movedFrom;
            _movedTo = movedTo; 
        }

        #region IUndoableCommand Members
        public bool CanUndo()
        {
            return (true);
        }

        public void Undo()
        {
        while(_commandStack.CanUndo)
        {
          _commandStack.Undo();
        }
        }
        #endregion

        #region ICommand Members
        public bool CanRedo()
        {
            return (true);
        }

        public void Redo()
        {
            
        while (_commandStack.CanRedo)
        {
          _commandStack.Redo();
        }
        }

        public void Execute()
        {
            // Resolved at Execute time, not in the constructor, so the containers' current base
            // elements are used.
            ILayoutableContainer movedFrom = _movedFrom.BaseElement;
            ILayoutableContainer movedTo = _movedTo.BaseElement;
            NodeCollection nodes = new NodeCollection();
            foreach (ILayoutElement element in _elements)
            {
                if (element.BaseElement != null)
                {
                    // Several layout elements can share one base element, such as the options of
                    // one radio group, and each base node is added only once.
                    if (nodes.IndexOf(element.BaseElement) < 0)
                    {
                        nodes.Add(element.BaseElement);
                    }
                }
            }
            // If no element has a base element, no move command is executed, and the stack stays
            // empty for Undo and Redo.
            if (nodes.Count > 0)
            {
                // The target index is the current child count of the destination, so the nodes are
                // appended at the end. For example, a destination with 3 children receives them
                // from index 3 on.
                _commandStack.Execute(new MoveItemsCommand(nodes, movedTo, movedFrom,movedTo.Children.Count,false));
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        } 
        #endregion
    }
}
