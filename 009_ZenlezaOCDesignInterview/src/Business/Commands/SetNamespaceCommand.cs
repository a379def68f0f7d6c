/*
 * Undoably sets the namespace and namespace URI on either a Transaction or a
 * DataSubmittionActivityBase. Which one is chosen by the isTransaction flag, not by the object's
 * runtime type. Execute casts the node, saves the old pair and writes the new one. Undo writes the
 * saved pair back, and Redo writes the new pair again.
 */
using System;

using Zenleza.OC.Design.Common.LegacyFramework;



using Zenleza.OC.Design.Interview.Interface.Exceptions;

using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    class SetNamespaceCommand : IUndoableCommand
    {
        /// <summary>
        /// Picks the cast in Execute, Undo and Redo. If the flag does not match the node's type,
        /// the cast throws InvalidCastException when any of them runs.
        /// </summary>
        protected bool _isTransaction;
        protected string _newnamespace;
        protected string _newnamespaceUri;
        protected object _node;
        protected string _oldnamespace;
        protected string _oldnamespaceUri;


        /// <summary>
        /// Only the node is checked for null; both namespace strings are stored and written exactly
        /// as given.
        /// </summary>
        public SetNamespaceCommand(object node, string newNameSpace, string newNameSpaceUri, bool isTransaction)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            _node = node;
            _newnamespace = newNameSpace;
            _newnamespaceUri = newNameSpaceUri;
            _isTransaction = isTransaction;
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
            Transaction transaction;
            if (_isTransaction)
            {
                // Namespace and URI are always written together, so the two stay a matching pair.
                transaction = (Transaction)_node;
                transaction.Namespace = _oldnamespace;
                transaction.NameSpaceUri = _oldnamespaceUri;
            }
            else
            {
                DataSubmittionActivityBase activity = (DataSubmittionActivityBase)_node;
                activity.Namespace = _oldnamespace;
                activity.NameSpaceUri = _oldnamespaceUri;
            }
        }


        public void Redo()
        {
            Transaction transaction;
            if (_isTransaction)
            {
                transaction = (Transaction)_node;
                transaction.Namespace = _newnamespace;
                transaction.NameSpaceUri = _newnamespaceUri;
            }
            else
            {
                DataSubmittionActivityBase activity = (DataSubmittionActivityBase)_node;
                activity.Namespace = _newnamespace;
                activity.NameSpaceUri = _newnamespaceUri;
            }
        }

        public bool ModifiesState
        {
            get { return true; }
        }

        public void Execute()
        {
            Transaction transaction;
            if (_isTransaction)
            {
                transaction = (Transaction)_node;
                // The old values are captured only in Execute, and Undo and Redo reuse them.
                _oldnamespace = transaction.Namespace;
                _oldnamespaceUri = transaction.NameSpaceUri;
                transaction.Namespace = _newnamespace;
                transaction.NameSpaceUri = _newnamespaceUri;
            }
            else
            {
                DataSubmittionActivityBase activity = (DataSubmittionActivityBase)_node;
                _oldnamespace = activity.Namespace;
                _oldnamespaceUri = activity.NameSpaceUri;
                activity.Namespace = _newnamespace;
                activity.NameSpaceUri = _newnamespaceUri;
            }
        }
    }
}
