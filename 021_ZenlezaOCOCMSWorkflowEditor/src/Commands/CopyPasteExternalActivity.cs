/*
 * Commands for pasting an external activity. The copy command looks up the interview proxy that
 * belongs to the source activity in its owning project, and Execute rebuilds that proxy from its
 * own serialized bytes. Neither command can be undone or redone.
 */
using Zenleza.OC.Core;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
    class CopyPasteExternalActivityCmd : IUndoableCommand
    {
        private IInterviewProxy proxy;
        private Project targetProject;
        private Activity sourceActivity;
        private ActivitySet targetActivitySet;


        public CopyPasteExternalActivityCmd(Activity sourceActivity, Project targetProject, ActivitySet targetActivitySet)
        {
            // The lookup key is the owning project together with the activity; the cast throws if
            // the activity's owner is not a Project.
            proxy = ProxyList.Instance[(Project)sourceActivity.Owner, sourceActivity];
            this.targetProject = targetProject;
            this.sourceActivity = sourceActivity;
            this.targetActivitySet = targetActivitySet;
        }

        #region ICommand Members

        public void Execute()
        {
            // With no proxy registered for the activity, Execute does nothing.
            if (proxy != null)
            {
                // Serializing and then deserializing through the factory replaces the held proxy
                // with one rebuilt from its bytes, rather than keeping a reference to the source's
                // proxy object.
                byte[] data = InterviewProxyFactory.Instance.ToByteArray(proxy);
                proxy = InterviewProxyFactory.Instance.FromByteArray(data);
            }
        }

        public bool ModifiesState
        {
            get { return false; }
        }
        #endregion

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return false;
        }

        public void Undo()
        {
            
        }

        #endregion

        #region ICommand Members

        public bool CanRedo()
        {
            return false;
        }

        public void Redo()
        {
           
        }

        #endregion
    }
    /// <summary>
    /// Holds no state, reports that it can be neither undone nor redone, and its Execute, Undo and
    /// Redo have empty bodies.
    /// </summary>
    class CutPasteExternalActivityCmd : IUndoableCommand
    {
      

        public CutPasteExternalActivityCmd()
        {
        }

        #region IUndoableCommand Members

        public bool CanUndo()
        {
            return false;
        }

        public void Undo()
        {
            
        }

        #endregion

        #region ICommand Members

        public bool CanRedo()
        {
            return false;
        }

        public void Redo()
        {
            
        }

        public void Execute()
        {
           
        }

        public bool ModifiesState
        {
            get { return false; }
        }
        #endregion
    }
}
