using System;
using System.Collections;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    public class CustomPropertyCollection : CustomPropertyCollectionBase
    {
        
        public CustomPropertyCollection(XmlNode custompropertyList,string nameFilter) :base(custompropertyList, nameFilter) { }

        /// <summary>
        /// Return the CustomProperty with the specified value.
        /// </summary>
        public CustomProperty this[string key]
        {
            get
            {
                return this._Get(key);
            }
        }
        /// <summary>
        /// Returns a <em>System.Collections.IList</em> with the items in the collection. For internal use.
        /// </summary>
        /// <returns>An <em>ArrayList</em> containing the items in the collection</returns>
        public override IList ToList()
        {
            XmlNodeList selected_nodes = this._listRootnode.SelectNodes("customproperty[attribute::name=\"" + _nameFilter + "\"]");
            ArrayList list = new ArrayList();
            foreach (XmlNode node in selected_nodes)
            {
                list.Add(new CustomProperty(node));
            }
            return list;
        }
        
        /// <summary>
        /// Converts a CustomPropertyCollection to an <c>ArrayList</c>
        /// </summary>
        /// <param name="customProperties"><c>CustomPropertyCollection</c> to convert</param>
        /// <returns><c>ArrayList</c> containing the items in the collection.
        /// If <c>CustomPropertyCollection</c> is <c>null</c> then it will return <c>null</c> as well.
        /// </returns>
        public static explicit operator System.Collections.ArrayList(CustomPropertyCollection customProperties)
        {
            return customProperties.ToList() as System.Collections.ArrayList;
        }

        /// <summary>
        /// A property with no name takes the filter name, and the passed object is changed. The
        /// node is looked up by overrideValue; if none exists, a new one is appended, otherwise its
        /// value is overwritten with customProperty.Value.
        /// </summary>
        protected void _Set(CustomProperty customProperty,string overrideValue)
        {
            // check for correct name
            if (customProperty.Name == null || customProperty.Name == "")
            {
                customProperty.Name = _nameFilter;
            }
            else if (customProperty.Name != _nameFilter)
            {
                throw new Exception("Only customproperties with the name " + _nameFilter + " can be added to this collection.");
            }


            // check if exists if not create and fill
            string xpathquery = "customproperty[attribute::name=\"" + _nameFilter + "\" and attribute::value=\"" + overrideValue + "\"]";
            XmlNode current_node = this._listRootnode.SelectSingleNode(xpathquery);
            if (current_node == null)
            {
                current_node = this._listRootnode.AppendChild(_dom.CreateElement("customproperty"));
            }
            XmlAttribute Name, Value;
            if ((Name = current_node.Attributes["name"]) == null)
            {
                current_node.Attributes.Append(Name = _dom.CreateAttribute("name"));
            }
            if ((Value = current_node.Attributes["value"]) == null)
            {
                current_node.Attributes.Append(Value = _dom.CreateAttribute("value"));
            }
            Name.Value = customProperty.Name;
            Value.Value = customProperty.Value;

        }

        /// <summary>
        /// Returns the CustomProperty with the specified value.
        /// </summary>
        /// <param name="value">Key value the element is set to.</param>
        /// <returns>
        /// Returns the CustomProperty with the specified key value if it exists; otherwise null.</returns>
        protected CustomProperty _Get(string value)
        {
            string xpathquery = "customproperty[attribute::name=\"" + _nameFilter + "\" and attribute::value=\"" + value + "\"]";
            XmlNode current_node = this._listRootnode.SelectSingleNode(xpathquery);
            if (current_node == null)
            {
                return null;
            }
            return new CustomProperty(current_node);
        }

        /// <summary>
        /// Add and element to a collection.
        /// </summary>
        /// <param name="cp">An element that implements the <em>ICustomPropertyElement</em> interface.</param>
        /// <exception cref="System.Exception"/>
        /// <exception cref="System.ArgumentException"/>
        public CustomProperty AddByValue(object cp)
        {
            CustomProperty cpe = cp as CustomProperty;
            if (cpe != null)
            {
                // Rejecting duplicate values keeps each value unique within the filter, so value
                // works as the key for _Get and Remove.
                if (ContainsValue(cpe.Value))
                {
                    throw new Exception("A node with " + cpe.Value + " already exists in this collection.");
                }
                this._Set(cpe,cpe.Value);
                // Returns a new wrapper over the stored node, not the object passed in. That
                // wrapper is the one sent with the event.
                CustomProperty newitem = _Get(cpe.Value);
                OnChanged(new CustomPropertyCollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Add, newitem));
                return newitem;
            }
            else
            {
                throw new ArgumentException("argument must be of type CustomProperty", "cp");
            }
        }

        /// <summary>
        /// Removes the element from the collection.
        /// </summary>
        /// <param name="customProperty">The element being removed.</param>
        public void Remove(CustomProperty customProperty)
        {
            // Removes only the first match. No event is raised when nothing matches, and the event
            // carries the argument, not a wrapper over the removed node.
            XmlNode current_node = this._listRootnode.SelectSingleNode("customproperty[attribute::name=\"" + _nameFilter + "\" and attribute::value=\"" + customProperty.Value + "\"]");
            if (current_node != null)
            {
                this._listRootnode.RemoveChild(current_node);
                OnChanged(new CustomPropertyCollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Remove, customProperty));
            }
        }

        /// <summary>
        /// Determines whether this collection contains the specified key. 
        /// </summary>
        /// <param name="value">Element key value to locate in the collection.</param>
        /// <returns><b>true</b> if the collection contains an element with the specified key; otherwise, <b>false</b>.</returns>
        public bool ContainsValue(string value)
        {
            return this._listRootnode.SelectSingleNode("customproperty[attribute::name=\"" + _nameFilter + "\" and attribute::value=\"" + value + "\"]") != null;
        }

        /// <summary>
        /// Retrieves all of the elements in the collection and returns them in an array.
        /// </summary>
        /// <returns>An array of type <b>CustomProperty</b> that contains all of the elements in the collection.</returns>
        public CustomProperty[] ToArray()
        {
            return (CustomProperty[]) (this.ToList() as ArrayList).ToArray(typeof(CustomProperty));
        }


    }
}
