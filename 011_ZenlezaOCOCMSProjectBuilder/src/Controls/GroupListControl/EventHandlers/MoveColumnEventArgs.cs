using System;
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.EventHandlers
{
    /// <summary>
    /// Asks for a column to be moved: Column is the column's tag and Index the position it is
    /// dropped on.
    /// </summary>
    public class MoveColumnEventArgs : EventArgs
    {
        private readonly object _column;
        private readonly int _index;

        public MoveColumnEventArgs(object column, int index)
        {
            _column = column;
            _index = index;
        }

        public object Column
        {
            get { return _column; }
        }

        public int Index
        {
            get { return _index; }
        }
    }
}
