using System;
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers
{
    /// <summary>
    /// Carries the row and the column of a click on a cell; ReverseDirection is set when the
    /// click was made with Shift held.
    /// </summary>
    public class ColumnEventArgs : ItemEventArgs
    {
        private readonly GroupListColumn _column;
        private readonly bool _reverseDirection;

        public ColumnEventArgs(Item item, GroupListColumn column, bool reverseDirection) : base(item)
        {
            _column = column;
            _reverseDirection = reverseDirection;
        }

        public GroupListColumn Column
        {
            get { return _column; }
        }

        public bool ReverseDirection
        {
            get { return _reverseDirection; }
        }
    }
}
