/*
 * Exception raised when linking two items as predecessor and successor would create a cycle. The
 * three shorter constructors all lead into the four-argument one. The two constructors that take
 * no message build one from DefaultMessage, which names each item by its text and name. Only the
 * two items' names are kept, and they are read through PredecessorName and SuccessorName.
 */
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    [Serializable]
    public class CyclicPredecessorException : Exception
    {
        /// <summary>
        /// Placeholder {0} receives the predecessor and {1} the successor, in the order
        /// CreateDefaultMessage passes them.
        /// </summary>
        protected const string DefaultMessage = "Cannot create a predecessor/successor relationship between {0} and {1}; this would cause a cyclic dependency.";

        private string predecessorName;
        private string successorName;

        public CyclicPredecessorException(IItemBase predecessor, IItemBase successor)
            : this(predecessor, successor, CreateDefaultMessage(successor, predecessor), null)
        {
        }

        public CyclicPredecessorException(IItemBase predecessor, IItemBase successor, Exception innerException)
            : this(predecessor, successor, CreateDefaultMessage(successor, predecessor), innerException)
        {
        }

        public CyclicPredecessorException(IItemBase predecessor, IItemBase successor, string message)
            : this(predecessor, successor, message, null)
        {            
        }

        public CyclicPredecessorException(IItemBase predecessor, IItemBase successor, string message, Exception innerException)
            : base(message, innerException)
        {
            // Only the names are stored, not the items, so the exception carries plain strings
            // after construction.
            predecessorName = predecessor.Name;
            successorName = successor.Name;
        }

        public string PredecessorName
        {
            get { return predecessorName; }
        }

        public string SuccessorName
        {
            get { return successorName; }
        }

        /// <summary>
        /// Formats an item as 'Text (Name)', so Text 'Review' with Name 'R1' gives 'Review (R1)'; a
        /// null item gives '(Unnamed item)'.
        /// </summary>
        private static string GetName(IItemBase item)
        {
            if (item != null)
            {
                return string.Format("{0} ({1})", item.Text, item.Name);
            }
            return "(Unnamed item)";
        }

        private static string CreateDefaultMessage(IItemBase successor, IItemBase predecessor)
        {
            return string.Format(DefaultMessage, GetName(predecessor), GetName(successor));
        }
    }
}
