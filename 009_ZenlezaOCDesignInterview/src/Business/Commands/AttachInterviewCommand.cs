/*
 * Points an activity at an interview as an undoable command. Execute records the activity's
 * current interview id and then assigns the new one. Undo writes the recorded id back, and Redo
 * reassigns the new one. Execute must therefore run once before Undo, or Undo has no recorded id
 * to restore.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
namespace Zenleza.OC.Design.Interview.Business.Commands
{
    /// <summary>
    /// Command used to attach an interview to an activity
    /// </summary>
    public class AttachInterviewCommand : IUndoableCommand
    {
        #region Fields

        private readonly IActivity _activity;
        private readonly ContentId _interviewId;
        /// <summary>
        /// Set only by Execute; until then it holds the default value of ContentId.
        /// </summary>
        private ContentId _oldId;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Creates an attach interview command 
        /// </summary>
        public AttachInterviewCommand(IActivity activity, ContentId interviewId)
        {
            _activity = activity;
            _interviewId = interviewId;
        }

        #endregion Constructor

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return true;
        }

        public void Undo()
        {
            _activity.InterviewId = _oldId;
        }

        public bool CanRedo()
        {
            return true;
        }

        public void Redo()
        {
            _activity.InterviewId = _interviewId;
        }

        public void Execute()
        {
            // Read before the assignment so Undo can restore it. A second Execute would record the
            // new id here instead.
            _oldId = _activity.InterviewId;

            _activity.InterviewId = _interviewId;
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        #endregion IUndoableCommand Members
    }
}
