/*
 * Presents the customproperty child elements of one list node whose name attribute equals a fixed
 * filter as a collection keyed by their key attribute. Every lookup builds an XPath selector from
 * the filter and the key and runs it against the list node, so the XML is the only storage and
 * nothing is cached. AddByValue checks ContainsKey, writes through _Set, reads the entry back
 * through _Get and then raises OnChanged.
 */
using System.Collections;
using System.ComponentModel;
using System.Xml;
using Zenleza.OC.Core.CustomProperties.Exceptions;
using System;

namespace Zenleza.OC.Core.CustomProperties {
    public class KeyValueCustomPropertyCollection : CustomPropertyCollectionBase
    {
        #region Constructors 
        public KeyValueCustomPropertyCollection(XmlNode custompropertyList, string nameFilter)
            : base(custompropertyList, nameFilter)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns null when no entry has the key, so callers must check the result before using
        /// it.
        /// </summary>
        public KeyValueCustomProperty this[string key]
        {
            get { return this._Get(key); }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Only direct customproperty children match. With filter "projectlistvariable" and key
        /// "x", the selector reads customproperty[attribute::name="projectlistvariable" and
        /// attribute::key="x"], and the first match is wrapped in a new KeyValueCustomProperty.
        /// </summary>
        protected KeyValueCustomProperty _Get(string key)
        {
            string selector;

            selector = String.Format("customproperty[attribute::name=\"{0}\" and attribute::key=\"{1}\"]", _nameFilter, key);
            System.Xml.XmlNode node = this._listRootnode.SelectSingleNode(selector);
            if (node == null)
                return null;
            return new KeyValueCustomProperty(node);
        }
        /// <summary>
        /// The key argument, not customProperty.Key, is the value written to the key attribute.
        /// </summary>
        protected void _Set(KeyValueCustomProperty customProperty, string key)
        {
            string selector;
            XmlNode node;

            // An empty or null name is filled in on the caller's own object, so the argument
            // leaves with the filter as its name; any other name throws.
            if (customProperty.Name == null || customProperty.Name == "")
                customProperty.Name = _nameFilter;
            else if (customProperty.Name != _nameFilter)
                throw new Exception(String.Format("Only customproperties with the name {0} can be added to this collection.", _nameFilter));

            selector = String.Format("customproperty[attribute::name=\"{0}\" and attribute::key=\"{1}\"]", _nameFilter, key);

            node = this._listRootnode.SelectSingleNode(selector);
            if (node == null)
            {
#pragma warning disable 612,618
                // The new element starts without attributes, and the three checks below add
                // whichever are missing; an existing node keeps its attributes, which are then
                // overwritten.
                node = this._listRootnode.AppendChild(this._dom.CreateElement("customproperty"));
#pragma warning restore 612,618
            }

            XmlAttribute nameAttribute;
            XmlAttribute keyAttribute;
            XmlAttribute valueAttribute;

            if ((nameAttribute = node.Attributes["name"]) == null)
                nameAttribute = node.Attributes.Append(_dom.CreateAttribute("name"));

            if ((keyAttribute = node.Attributes["key"]) == null)
                keyAttribute = node.Attributes.Append(_dom.CreateAttribute("key"));

            if ((valueAttribute = node.Attributes["value"]) == null)
                valueAttribute = node.Attributes.Append(_dom.CreateAttribute("value"));

            nameAttribute.Value = customProperty.Name;
            keyAttribute.Value = key;
            valueAttribute.Value = customProperty.Value;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The parameter is typed object, but only a KeyValueCustomProperty is accepted; anything
        /// else, including null, throws ArgumentException.
        /// </summary>
        public KeyValueCustomProperty AddByValue(object cp)
        {
            if (cp is KeyValueCustomProperty)
            {
                if (this.ContainsKey(((KeyValueCustomProperty)cp).Key))
                    throw new Exception(String.Format("A node with {0} already exists in this collection.", ((KeyValueCustomProperty)cp).Key));
                this._Set((KeyValueCustomProperty)cp, ((KeyValueCustomProperty)cp).Key);
                // The entry is read back so that the returned object and the event carry a wrapper
                // over the stored node rather than the caller's instance.
                KeyValueCustomProperty newCp = this._Get(((KeyValueCustomProperty)cp).Key);
                this.OnChanged(new CustomPropertyCollectionChangeEventArgs(CollectionChangeAction.Add, newCp));
                return newCp;
            }
            else
                throw new ArgumentException("argument must be of type KeyValueCustomProperty", "cp");
        }


        public bool ContainsKey(string key)
        {
            return (this._listRootnode.SelectSingleNode(string.Format("customproperty[attribute::name=\"{0}\" and attribute::key=\"{1}\"]", this._nameFilter, key)) != null);
        }
        /// <summary>
        /// Matching is by key only. A key that is not found does nothing and raises no event;
        /// otherwise the event carries the caller's object.
        /// </summary>
        public void Remove(KeyValueCustomProperty customProperty)
        {
            XmlNode node = this._listRootnode.SelectSingleNode(string.Format("customproperty[attribute::name=\"{0}\" and attribute::key=\"{1}\"]", this._nameFilter, customProperty.Key));
            if (node != null)
            {
                this._listRootnode.RemoveChild(node);
                this.OnChanged(new CustomPropertyCollectionChangeEventArgs(CollectionChangeAction.Remove, customProperty));
            }
        }
        public KeyValueCustomProperty[] ToArray()
        {
            // Relies on ToList returning an ArrayList, whose typed ToArray copies the items into a
            // KeyValueCustomProperty array.
            return ((ArrayList)this.ToList()).ToArray(typeof(KeyValueCustomProperty)) as KeyValueCustomProperty[];
        }
        /// <summary>
        /// Selects every entry with the filter name, whatever its key, in document order; the list
        /// is new on each call, so changing it leaves the XML untouched.
        /// </summary>
        public override IList ToList()
        {
            XmlNodeList nodeList = this._listRootnode.SelectNodes(string.Format("customproperty[attribute::name=\"{0}\"]", this._nameFilter));
            ArrayList cpList = new ArrayList();
            foreach (XmlNode n in nodeList)
                cpList.Add(new KeyValueCustomProperty(n));
            return cpList;
        }
        #endregion

        #region Operator Overloads
        public static explicit operator ArrayList(KeyValueCustomPropertyCollection customProperties)
        {
            return (ArrayList)customProperties.ToList();
        }
        #endregion
    }
}
