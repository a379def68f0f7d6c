/*
 * Exposes a PredecessorRef's predecessor name, successor name and nested-reset flag as flat
 * read/write properties, each forwarding straight to the wrapped object, so an edit made in a
 * bound grid changes that object at once, with no command or event of its own.
 */
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
    // GUI-wrapper for PredecessorRef, used to show it in a grid

    public class PredecessorRefGridItem
    {
        PredecessorRef _ref;

        public PredecessorRef PredecessorRef { get { return _ref; } }

        public string PredecessorName 
        {
            get
            {
                return _ref.Predecessor.Name;
            }
            set
            {
                _ref.Predecessor.Name = value;
            }
        }

        public string SuccessorName
        {
            get
            {
                return _ref.Successor.Name;
            }
            set
            {
                _ref.Successor.Name = value;
            }
        }

        public bool UseNestedReset
        {
            get
            {
                return _ref.NestedReset;
            }
            set
            {
                _ref.NestedReset = value;
            }
        }

        /// <summary>
        /// predecessorRef must not be null, since every property dereferences _ref without a check.
        /// </summary>
        public PredecessorRefGridItem(PredecessorRef predecessorRef)
        {
            _ref = predecessorRef;
        }
    }
}
