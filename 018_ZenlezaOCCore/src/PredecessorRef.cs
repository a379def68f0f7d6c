/*
 * Links a predecessor item to a successor item of the same owner and keeps both items' collections
 * in step. InitNew validates the pair, then adds the link to the predecessor's Successors and the
 * successor's Predecessors, and Delete removes it from both before the base deletion. The property
 * setters only change the stored item and raise PropertyChanged.
 */
using System.ComponentModel;

using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    public class PredecessorRef : SimpleEntity, IPredecessorRef
    {
        private bool _nestedReset;
        private IProject _owner;
        private IItemBase _predecessor;
        private IItemBase _successor;

        public override void Delete()
        {
            _predecessor.Successors.Remove(this);
            _successor.Predecessors.Remove(this);
            base.Delete();
        }

        /// <summary>
        /// All checks run before any field is set, so a rejected pair leaves this link unchanged;
        /// the cycle check asks whether making predecessor precede successor would close a loop,
        /// and throws CyclicPredecessorException if so.
        /// </summary>
        public void InitNew(IItemBase successor, IItemBase predecessor)
        {
            if (predecessor == null)
            {
                throw new OCException("PredecessorRef Error: Predecessor was null.");
            }
            if (successor == null)
            {
                throw new OCException("PredecessorRef Error: Successor was null.");
            }
            if (successor.Owner != predecessor.Owner)
            {
                throw new OCException(
                    "PredecessorRef Error: Trying to initialize new predecessorRef. "
                    + "Predecessor and successor do not have the same owner.");
            }
            if (ItemBaseNavigator.WillCreateCyclicDependencyIfAddingPredecessor(successor, predecessor))
            {
                throw new CyclicPredecessorException(predecessor, successor);
            }
            // Owner is taken from the predecessor and is assigned only here.
            _owner = predecessor.Owner;
            _predecessor = predecessor;
            _successor = successor;
            Predecessor.Successors.Add(this);
            Successor.Predecessors.Add(this);
        }

        public IItemBase Predecessor
        {
            get
            {
                // Throws instead of returning null, so reading it before InitNew or after setting
                // null fails.
                if (_predecessor == null)
                {
                    throw new OCException("PredecessorRef Error: Predecessor was null.");
                }
                return _predecessor;
            }
            set
            {
                // Only the field changes; the items' Predecessors and Successors collections are
                // not updated here, unlike in InitNew.
                _predecessor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Predecessor"));
            }
        }

        public IItemBase Successor
        {
            get
            {
                if (_successor == null)
                {
                    throw new OCException("PredecessorRef Error: Successor was null.");
                }
                return _successor;
            }
            set
            {
                _successor = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Successor"));
            }
        }

        public bool NestedReset
        {
            get { return _nestedReset; }
            set
            {
                _nestedReset = value;
                OnPropertyChanged(new PropertyChangedEventArgs("NestedReset"));
            }
        }

        public IProject Owner
        {
            get { return _owner; }
        }
    }
}
