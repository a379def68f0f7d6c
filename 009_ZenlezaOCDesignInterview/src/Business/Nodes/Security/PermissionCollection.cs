/*
 * Typed list of IPermission built on CollectionBase, which also looks permissions up by
 * PermissionType. All storage goes through the base List, duplicates are allowed, and the type is
 * marked serializable.
 */
using System;
using System.Collections;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Security
{
    [Serializable]
    public class PermissionCollection : CollectionBase
    {
        public PermissionCollection()
        {
        }

        public PermissionCollection(IPermission[] copyFrom)
        {
            AddRange(copyFrom);
        }

        /// <summary>
        /// Indexer-property for accessing Children
        /// </summary>
        public IPermission this[int index]
        {
            get { return (IPermission)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Linear scan in list order that returns the first permission with a matching type, or
        /// null if none matches. For example, with two Read entries at indexes 1 and 3, the one at
        /// index 1 is returned.
        /// </summary>
        public IPermission this[PermissionType permissionType]
        {
            get
            {
                foreach (IPermission permission in this)
                {
                    if (permission.PermissionType == permissionType)
                        return permission;
                }

                return null;
            }
        }

        public int Add(IPermission value)
        {
            return List.Add(value);
        }

        public void AddRange(IPermission[] values)
        {
            // Passing a null array throws when the foreach starts. Each item is appended in order.
            foreach (IPermission value in values)
            {
                Add(value);
            }
        }

        public int IndexOf(IPermission value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, IPermission value)
        {
            List.Insert(index, value);
        }

        public void Remove(IPermission value)
        {
            List.Remove(value);
        }

        public bool Contains(IPermission value)
        {
            return (List.Contains(value));
        }

        public IPermission[] ToArray()
        {
            // Returns a new typed array snapshot of the current items.
            return (IPermission[])InnerList.ToArray(typeof(IPermission));
        }
    }
}
