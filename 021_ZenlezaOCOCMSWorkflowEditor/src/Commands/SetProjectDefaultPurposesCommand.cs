/*
 * Replaces a project's default purposes with a comma-joined list of the given purpose names. The
 * previous value is kept so Undo can restore it, and Redo applies the joined list again.
 */
using System.Text;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    public class SetProjectDefaultPurposesCommand : IUndoableCommand
    {
        private Project _prj;
        private string _oldValue;
        private string _newValue;

        public SetProjectDefaultPurposesCommand(Project prj, string[] purposes)
        {
            _prj = prj;
            // The old value is captured at construction, not at Execute, so Undo restores whatever
            // the project held when the command was built.
            _oldValue = prj.DefaultPurposes;

            StringBuilder str = new StringBuilder();

            // The loop appends every name but the last with a trailing comma, then appends the
            // last one. For example, ["a","b","c"] gives "a,b,c", and an empty array gives an
            // empty string. A null array throws.
            if (purposes.Length > 0)
            {
                int i;
                for (i = 0; i < purposes.Length - 1; i++)
                {
                    str.Append(purposes[i] + ",");
                }
                str.Append(purposes[i]);
            }

            _newValue = str.ToString();

        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _prj.DefaultPurposes = _oldValue;
        }

        #endregion

        #region ICommand Members

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            Execute();
        }

        public void Execute()
        {
            _prj.DefaultPurposes = _newValue;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion
    }
}
