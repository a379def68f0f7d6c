/*
 * Typed list of IPermissionBinding built on CollectionBase, with add, insert, remove, search and
 * array copy going through the base List. Duplicates and positional inserts are allowed, and the
 * type is marked serializable.
 */
using System;
using System.Collections;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Security
{
    [Serializable]
    public class PermissionBindingCollection : CollectionBase
    {
        public PermissionBindingCollection()
        {
        }

        public PermissionBindingCollection(IPermissionBinding[] copyFrom)
        {
            // A null array makes the foreach in AddRange throw, so this constructor does too.
            AddRange(copyFrom);
        }

        /// <summary>
        /// Indexer-property for accessing Children
        /// </summary>
        public IPermissionBinding this[int index]
        {
            get { return (IPermissionBinding)List[index]; }
            set { List[index] = value; }
        }


        public int Add(IPermissionBinding value)
        {
            return List.Add(value);
        }

        public void AddRange(IPermissionBinding[] values)
        {
            // Each item is added in array order through Add, so items appear at the end in the
            // same sequence.
            foreach (IPermissionBinding value in values)
            {
                Add(value);
            }
        }

        public int IndexOf(IPermissionBinding value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, IPermissionBinding value)
        {
            List.Insert(index, value);
        }

        public void Remove(IPermissionBinding value)
        {
            List.Remove(value);
        }

        public bool Contains(IPermissionBinding value)
        {
            return (List.Contains(value));
        }

        public IPermissionBinding[] ToArray()
        {
            // Copies into a new typed array, so later changes to the collection do not show in the
            // result.
            return (IPermissionBinding[])InnerList.ToArray(typeof(IPermissionBinding));
        }
    }
}
