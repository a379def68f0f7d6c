/*
 * Models a link from a predecessor workflow item to a successor, together with a CascadedReset
 * flag, and gives the link a string form for property editing. The reference bookkeeping required
 * by IReferencedObject is handed to the predecessor, so a NodeReference to this link is registered
 * in the predecessor's cache. The type converter writes the predecessor's identity path, with a
 * trailing "l" when CascadedReset is set. It reads the text back by resolving the path from the
 * root of the item being edited, and that item becomes the successor.
 */
using System;
using System.Collections.Generic;

using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.ComponentModel;
using System.Globalization;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
    [Serializable]
    [TypeConverter(typeof(PredecessorTypeConverter))]
    public class PredecessorRef : IPredecessor, IReferencedObject
    {
        private readonly Nodes.Workflow.IWorkflowItem _predecessor;
        private readonly Nodes.Workflow.IWorkflowItem _successor;
        private bool _cascadedReset = false;

        public PredecessorRef(
            Nodes.Workflow.IWorkflowItem predecessor,
            Nodes.Workflow.IWorkflowItem successor)
        {
            if (predecessor == null)
            {
                throw new ArgumentNullException("predecessor");
            }
            if (successor == null)
            {
                throw new ArgumentNullException("successor");
            }
            this._predecessor = predecessor;
            this._successor  = successor;
        }

        public PredecessorRef(IPredecessor copyFrom)
        {
            // Copies predecessor, successor and the CascadedReset flag from the source link.
            this._predecessor = copyFrom.Predecessor;
            this._successor = copyFrom.Successor;
            this._cascadedReset = copyFrom.CascadedReset;
        }

        public Nodes.Workflow.IWorkflowItem Successor
        {
            get { return this._successor; }
        }

        public Nodes.Workflow.IWorkflowItem Predecessor
        {
            get { return this._predecessor; }
        }

        public bool CascadedReset
        {
            get
            {
                return _cascadedReset;
            }
            set
            {
                this._cascadedReset = value;
            }
        }

        #region IReferencedObject Members

        public IList<IReference> ReferencesCache
        {
            // The cast throws InvalidCastException if the predecessor item does not implement
            // IReferencedObject.
            get { return ((IReferencedObject)this.Predecessor).ReferencesCache; }
        }

        public IList<IReference> GetAllReferences()
        {
            return ((IReferencedObject)this.Predecessor).GetAllReferences();
        }

        #endregion
    }

    class PredecessorTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context,
            Type sourceType)
        {
            // Converting from a string needs the edited object in context.Instance, because that
            // item supplies the root to search and becomes the successor.
            return sourceType == typeof(string) &&
                context.Instance is Zenleza.OC.Design.Interview.Business.Nodes.Workflow.IWorkflowItem;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context,
            Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            CultureInfo culture, object value)
        {
            string identityPath = (string)value;

            bool cascadedReset = false;
            // storedPath keeps the untouched text for the fallback lookup below.
            string storedPath = identityPath;

            // Check if resetRule is cascading.
            if (identityPath.EndsWith("l", StringComparison.Ordinal))
            {
                cascadedReset = true;
                identityPath = identityPath.Remove(identityPath.Length - 1); 

            }

            Nodes.Workflow.IWorkflowItem node =
                (Zenleza.OC.Design.Interview.Business.Nodes.Workflow.IWorkflowItem)context.Instance;

            IRootnode root = ((INode)node).FindRoot();
            
            Nodes.Workflow.IWorkflowItem predecessor = 
                (Nodes.Workflow.IWorkflowItem )root.FindNodeByIdentityPath(identityPath);

            // Example: for "x/yl", "x/y" is tried first with CascadedReset true; if no node has
            // that path, "x/yl" is tried as it stands with CascadedReset false.
            if (predecessor == null && cascadedReset)
            {
                // The trailing "l" may be part of the identity path itself.
                cascadedReset = false;
                predecessor = (Nodes.Workflow.IWorkflowItem)root.FindNodeByIdentityPath(storedPath);
            }

            // If neither lookup finds a node, predecessor is null and the PredecessorRef
            // constructor throws ArgumentNullException.
            return new PredecessorRef(predecessor, node) { CascadedReset = cascadedReset };
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, object value, Type destinationType)
        {
            IPredecessor predecessor = (IPredecessor )value;
            // Only the predecessor is written; the successor is left out of the text because
            // ConvertFrom takes it from the context.
            string s = ((INode)predecessor.Predecessor).IdentityPath; 

            if (predecessor.CascadedReset == true)
            {
                s = s + "l";
            }

            return s;
        }
    }
}
