/*
 * Moves one child of a node from one index to another as a self-inverting command. After each move
 * the two indexes are swapped, so the next call moves the child back. Undo and Redo both just call
 * Execute, which means calls must alternate as execute, undo, redo, undo, and so on.
 */
using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Nodes;
namespace Zenleza.OC.Design.Interview.Business.Commands
{
    internal class ChangePositionCommand : IUndoableCommand
    {
        #region Fields

        private readonly INode _parent;
        private int _fromIndex;
        private int _toIndex;

        #endregion Fields

        #region Constructor

        public ChangePositionCommand(INode parent, int fromIndex, int toIndex)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }


            // Both indexes must lie in 0..Count-1 of the children as they are now; later changes
            // to the child list are not rechecked.
            if ((fromIndex < 0) || (fromIndex >= parent.Children.Count))
            {
                throw new ArgumentOutOfRangeException("fromIndex");
            }

            if ((toIndex < 0) || (toIndex >= parent.Children.Count))
            {
                throw new ArgumentOutOfRangeException("toIndex");
            }

            _parent = parent;
            _fromIndex = fromIndex;
            _toIndex = toIndex;
        }

        #endregion Constructor

        #region ICommand Members

        public void Execute()
        {
            _parent.Children.Move(_fromIndex, _toIndex);

            // Swap the indexes 
            int temp = _fromIndex;
            // Example: moving from 2 to 5 puts the child at index 5, and the swap makes the next
            // call move it from 5 back to 2 for Undo.
            _fromIndex = _toIndex;
            _toIndex = temp;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        public bool CanUndo()
        {
            return true;
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Undo()
        {
            Execute();
        }

        public void Redo()
        {
            Execute();
        }

        #endregion ICommand Members
    }
}
