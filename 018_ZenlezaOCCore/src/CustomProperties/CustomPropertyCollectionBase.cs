/*
 * Base for live views over the customproperty children of one XML node that share a given name
 * attribute; counting and clearing go straight to the XML rather than to a cached list. Derived
 * classes supply ToList, and changes are reported to CollectionChange subscribers through
 * OnChanged.
 */
using System.Collections;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    public abstract class CustomPropertyCollectionBase : IEnumerable
    {
        protected XmlDocument _dom;
        protected XmlNode _listRootnode;
        protected string _nameFilter;

        public event CustomPropertyCollectionChangeEventHandler CollectionChange;
        
        public CustomPropertyCollectionBase(XmlNode custompropertyList,string nameFilter)
        {
            _listRootnode = custompropertyList;
            // A node without an owner document is the document itself, so it is cast and later
            // used to create new nodes and attributes.
            _dom = _listRootnode.OwnerDocument != null ? _listRootnode.OwnerDocument : (XmlDocument)_listRootnode;           
            _nameFilter = nameFilter;
        }
        /// <summary>
        /// Returns the number of items 
        /// </summary>
        public int Count
        {
            get
            {
                // Only children whose name attribute equals the filter are counted; other
                // customproperty entries under the same root are ignored.
                XmlNodeList selected_nodes = _listRootnode.SelectNodes("customproperty[@name='"+ _nameFilter + "']");
                if (selected_nodes != null)
                {
                    return selected_nodes.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the collection.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the list ToList builds, not the XML nodes themselves.
            return this.ToList().GetEnumerator();
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        /// <returns>Nothing</returns>
        public void Clear()
        {
            // Removes just the entries with the filter name, then raises Refresh with no item,
            // even when none matched.
            XmlNodeList childNodes = this._listRootnode.SelectNodes("customproperty[attribute::name=\"" + _nameFilter + "\"]");
            foreach (XmlNode node in childNodes)
            {
                this._listRootnode.RemoveChild(node);
            }
            OnChanged(new CustomPropertyCollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Refresh, null));

        }


        public static explicit operator System.Collections.ArrayList(CustomPropertyCollectionBase customProperties)
        {
            // Yields null when ToList returns something other than an ArrayList.
            return customProperties.ToList() as System.Collections.ArrayList;
        }
        public abstract IList ToList();

        protected void OnChanged(CustomPropertyCollectionChangeEventArgs args)
        {
            if (CollectionChange != null)
            {
                CollectionChange(this, args);
            }
        }
    }
}
