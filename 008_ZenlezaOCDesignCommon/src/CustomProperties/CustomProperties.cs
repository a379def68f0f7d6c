/*
 * Wraps an XML document of customproperty elements under a customproperties root and exposes named
 * entries as typed properties. CustomProperties loads and checks the XML, finds or creates entries
 * by their name attribute through GetCustomProperty, and turns the whole document back into a
 * string for copying and serialization. Subclasses add accessors for specific names.
 * CustomPropertyCollection treats the repeated entries that share one name as a list keyed by
 * their value attribute and raises change events. Map and ChooseMap wrap map elements whose fields
 * live in attributes, and the remaining classes are event arguments and wrappers over single
 * property nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Web;
using System.Runtime.Serialization;
namespace Zenleza.OC.Design.Common.CustomProperties
{
    [Serializable]
    public class CustomProperties : ISerializable
    {

        /// <summary>
        /// Holds the whole definition; every accessor reads and writes this document in place, so
        /// changes appear in ToString and in serialized data.
        /// </summary>
        protected XmlDocument _CustomProperties;
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="definition">A xml string with the definition of the collection of custom properties</param>
        /// <seealso cref="ErrorCode"/>
        public CustomProperties(string definition)
        {
            // The document must exist before LoadXml, which loads into it rather than creating a
            // new one.
            _CustomProperties = new XmlDocument();
            LoadXml(definition);
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <seealso cref="CustomProperties(string)"/>
        public CustomProperties()
            : this("")
        {
        }

        /// <summary>
        /// Copy constructor creates a new instances with copies of the Collection data of the existing instance
        /// </summary>
        /// <param name="Definition">The instance that is to be copied</param>
        public CustomProperties(CustomProperties Definition)
            : this(Definition == null ? "" : Definition.ToString())
        {
        }

        /// <summary>
        /// Protected constructor needed by the serialization API to create new instances when deserialized. 
        /// </summary>
        /// <param name="info">A SerializationInfo object containing the serialized object data. </param>
        /// <param name="context">A StreamingContext containing contextual information about the source or destination.</param>
        protected CustomProperties(SerializationInfo info, StreamingContext context)
            : this(info.GetString("customproperties"))
        {
        }
        /// <summary>
        /// Each accessor here reads through GetCustomProperty with creation on, so even a read adds
        /// an empty entry to the document when the name is missing.
        /// </summary>
        public string ShowOnlyWhen
        {
            get { return GetCustomProperty("showonlywhen").Value; }
            set { GetCustomProperty("showonlywhen").Value = value; }
        }

        public string ShowOnlyWhenCompiled
        {
            get { return GetCustomProperty("showonlywhencompiled").Value; }
            set { GetCustomProperty("showonlywhencompiled").Value = value; }
        }

        public string ShowOnlyWhenVersion
        {
            get { return GetCustomProperty("showonlywhenversion").Value; }
            set { GetCustomProperty("showonlywhenversion").Value = value; }
        }

        public IList<string> ShowOnlyWhenElements
        {
            // Splits the stored comma-joined list, so "a,b" comes back as two items; the setter
            // joins them the same way.
            get { return GetCustomProperty("showonlywhenelements").Value.Split(','); }
            set { GetCustomProperty("showonlywhenelements").Value = string.Join(",", value.ToArray()); }
        }

        /// <summary>
        /// Writes four entries derived from name: the name itself plus the suffixes compiled,
        /// version and elements; with name "showonlywhen" these are the entries that the
        /// ShowOnlyWhen properties read.
        /// </summary>
        public void UpdateExpression(string name, string expression, string compiled, string version, IList<string> elements)
        {
            GetCustomProperty(name).Value = expression;
            // Single quotes in the compiled text are backslash-escaped before storing, so a'b is
            // stored as a\'b.
            GetCustomProperty(name + "compiled").Value = compiled.Replace("'", "\\'");
            GetCustomProperty(name + "version").Value = version;
            // Elements are stored comma-joined, e.g. a and b become "a,b", which
            // ShowOnlyWhenElements splits back.
            GetCustomProperty(name + "elements").Value = string.Join(",", elements.ToArray());
        }

        public string Version
        {
            get 
            { 
                // InnerText joins all text children of the version entry into one string.
                return this.GetCustomPropertyWithTextNode("version").Xml.InnerText;
            }
            set { 
                XmlNode node= this.GetCustomPropertyWithTextNode("version").Xml;
                node.InnerText=value; 
            }
        }

        public XmlNode Rootnode
        {
            get 
            {
                // The lowercase root is preferred; the capitalized form is tried only when no
                // lowercase root exists.
                XmlNode node = this._CustomProperties.SelectSingleNode("/customproperties");
                if (node == null)
                {
                    return this._CustomProperties.SelectSingleNode("/CustomProperties");
                }
                else
                {
                    return node;
                }
            }
        }

        /// <summary>
        /// Special property to get or set all scripts. 
        /// Used in ScriptDesigner to display all scripting elements as one.
        /// </summary>
        protected string Scripts 
        {
            get 
            {
                // Reads script entries only under the lowercase root, in document order.
                XmlNodeList list = _CustomProperties.SelectNodes("/customproperties/customproperty[attribute::name=\"script\"]");
                string[] parts = new string[list.Count];
                int x = 0;
                foreach (XmlNode node in list)
                {
                    // Each script's first child value is followed by a newline, so scripts "a" and
                    // "b" come back as "a\nb\n".
                    parts[x++] = node.FirstChild.Value + "\n";
                }
                return string.Concat (parts);
            }
            set
            {
                XmlNodeList nodes = Rootnode.SelectNodes("customproperty[attribute::name=\"script\"]");
                if (nodes.Count>0)
                {
                    foreach (XmlNode node in nodes)
                    {
                        Rootnode.RemoveChild(node);
                    }
                }
                // All script entries were removed above, so this lookup finds none and creates and
                // appends a fresh one.
                XmlNode newScript = GetCustomProperty ("script", true).Xml;
                XmlCDataSection cData = this._CustomProperties.CreateCDataSection(value);
                newScript.AppendChild(cData);
                // The node is already a child of the root after GetCustomProperty; appending an
                // existing child moves it to the end, so only one copy remains.
                Rootnode.AppendChild(newScript);
            }
        }
        /// <summary>
        /// Virtual property to get the element names that are valid for this 
        /// collection.
        /// </summary>
        public virtual IList SupportedNames { get { return new ArrayList(); } }

        /// <summary>
        /// Stores the current instance in the input <em>SerializationInfo</em> instance.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key must match the one read by the deserialization constructor, which rebuilds
            // the instance from this XML string.
            info.AddValue("customproperties", ToString());
        }



        protected CustomProperty GetCustomProperty(string name, Boolean create)
        {
            // The name is placed inside double quotes in the XPath. Three layouts are tried in
            // order: lowercase root and child, capitalized root with lowercase child, and
            // capitalized root and child with a Name attribute; the first match wins.
            XmlNode node = this._CustomProperties.SelectSingleNode("/customproperties/customproperty[attribute::name=\"" + name + "\"]");
            if (node == null)
            {
                node = this._CustomProperties.SelectSingleNode("/CustomProperties/customproperty[attribute::name=\"" + name + "\"]");
            }
            if (node == null)
            {
                node = this._CustomProperties.SelectSingleNode("/CustomProperties/CustomProperty[attribute::Name=\"" + name + "\"]");
            }
            if (node == null)
            {
                if (create == true)
                {
                    // A created entry always uses the lowercase element and attribute names and is
                    // appended to whichever root Rootnode returns.
                    node = _CustomProperties.CreateElement("customproperty");
                    XmlAttribute attribute;
                    attribute = _CustomProperties.CreateAttribute("name");
                    attribute.Value = name;
                    node.Attributes.Append(attribute);
                    Rootnode.AppendChild(node);
                }
            }
            // With create off and no match, the returned wrapper holds a null node.
            return new CustomProperty(node);
        }

        /// <summary>
        /// This overload always creates missing entries.
        /// </summary>
        protected CustomProperty GetCustomProperty(string name)
        {
            return GetCustomProperty(name, true);
        }

        protected bool IsDefined(string name)
        {
            // Checks only the lowercase layout and never creates anything, unlike
            // GetCustomProperty.
            return (this._CustomProperties.SelectSingleNode("/customproperties/customproperty[attribute::name=\"" + name + "\"]") != null);
        }

        protected CustomProperty GetCustomPropertyWithTextNode(string name)
        {
            XmlNode node = GetCustomProperty(name).Xml;
            // An empty text node is appended after any existing children before wrapping. The
            // Version setter replaces all children through InnerText, while UpdateVersion writes
            // to FirstChild, which is this new node only when the entry had no children before.
            node.AppendChild(this._CustomProperties.CreateTextNode(""));
            return new CustomProperty(node);            
        }

        public string UpdateVersion(DateTime version)
        {
            // Produces a 12-digit stamp: four-digit year, then month, day, 24-hour hour and
            // minute, each two digits.
            string zenleZaVersion = version.ToString("yyyyMMddHHmm");
            XmlNode customProp = this.GetCustomPropertyWithTextNode("version").Xml;
            customProp.FirstChild.Value = zenleZaVersion;
            return zenleZaVersion;
        }

        public void LoadXml(string xml)
        {

            // Null or whitespace input becomes an empty lowercase root, so the parameterless and
            // null-copy constructors yield a usable empty document.
            if (xml == null || xml.Trim() == "")
            {
                xml = "<customproperties />";
            }
            else
            {
                // XmlDocument would decode the &#160; entity into the character itself and write
                // that raw character back out; the placeholder keeps the entity text through
                // loading, and ToString restores it.
                xml = xml.Replace("&#160;", "nonBreakingSpace");
            }
            // _CustomProperties is itself a document, and a document's OwnerDocument is null, so
            // this resolves to _CustomProperties.
            XmlDocument dom = _CustomProperties.OwnerDocument != null ? _CustomProperties.OwnerDocument : _CustomProperties;
            dom.LoadXml(xml);
            // The root name is compared after lowercasing, so both "customproperties" and
            // "CustomProperties" pass. Any other root throws, but only after the document has
            // already been replaced.
            if (dom.DocumentElement.Name.ToLower() != "customproperties" 
                && dom.DocumentElement.Name.ToLower() != "CustomProperties" )
            {
                throw new InvalidCustomPropertyException(ErrorCode.InvalidRootElement);
            }
        }

        public override string ToString()
        {
            // Reverses the placeholder substitution made in LoadXml.
            return _CustomProperties.OuterXml.Replace("nonBreakingSpace", "&#160;");
        }

        /// <summary>
        /// The upper bound comes before the lower bound. Example: ("15", 10, 1, 5) parses 15, which
        /// is above 10, so 5 is returned; ("7", 10, 1, 5) returns 7.
        /// </summary>
        protected int _ParseNumber(string value, int upperbound, int lowerbound,int defaultvalue)
        {
            if (value == null || value.Trim() == "")
            {
                return defaultvalue;
            }
            // Any parse failure, including a value too large for Int32, becomes an
            // InvalidCustomPropertyException with NotANumber.
            try
            {
                int parsedValue = Int32.Parse(value);

                if (parsedValue > upperbound
                    || parsedValue < lowerbound)
                {
                    return defaultvalue;
                }
                return parsedValue;
            }
            catch (Exception)
            {
                throw new InvalidCustomPropertyException(ErrorCode.NotANumber);
            }
            }
        

        public IList GetNames()
        {
            ArrayList names = new ArrayList();
            // Only lowercase customproperty children of the root are read, and a name repeated by
            // several entries is added each time.
            foreach (XmlAttribute value in this.Rootnode.SelectNodes("customproperty/@name"))
            {
                names.Add(value.Value);
            }
            return names;

        }

        /// <summary>
        /// Returns the names that SupportedNames lacks. The base SupportedNames list is empty, so
        /// on the base class every name is reported unless a subclass overrides it.
        /// </summary>
        public IList Validate()
        {
            ArrayList invalids = new ArrayList();
            foreach (string name in this.GetNames())
            {
                if (!this.SupportedNames.Contains(name))
                {
                    invalids.Add(name);
                }
            }
            return invalids;
        }
    }

    /// <summary>
    /// Adds an on/off flag stored as a lowercase "true" or "false" string.
    /// </summary>
    public class ActivitySetCustomProperties : CustomProperties
    {

        public ActivitySetCustomProperties(string Definition)
            : base(Definition){
        }

        public ActivitySetCustomProperties(CustomProperties Definition)
            : base(Definition)
        {
        }

        /// <summary>
        /// Implicitly calls the base parameterless constructor, so it starts with an empty root.
        /// </summary>
        public ActivitySetCustomProperties() { }

        public bool ShowActivitySet
        {
            // True only when the stored text equals "true" exactly; the setter always stores the
            // lowercase form.
            get { return GetCustomProperty("showactivityset").Value == true.ToString().ToLower(); }
            set { GetCustomProperty("showactivityset").Value = value.ToString().ToLower(); }
        }
    }

    [Serializable]
    public class AnswerCustomProperties : QuestionAndAnswerCustomProperties
    {
        public AnswerCustomProperties(string Definition)
            : base(Definition)
        {
        }

        public AnswerCustomProperties()
        {
        }

        public AnswerCustomProperties(CustomProperties Definition)
            : base(Definition)
        {
        }

        /// <summary>
        /// Stores the click handler text in the events_onclick entry, creating that entry on first
        /// access.
        /// </summary>
        public string Events_OnClick
        {
            get { return GetCustomProperty("events_onclick").Value; }
            set { GetCustomProperty("events_onclick").Value = value; }
        }
    }

    /// <summary>
    /// Wraps one map element and keeps its fields in attributes; the node and its document are
    /// fixed at construction.
    /// </summary>
    public class Map
    {
        private readonly XmlDocument _dom;
        private readonly XmlNode _node;

        internal Map(XmlNode node)
        {
            _node = node;
            // A node that is itself a document has no OwnerDocument, so it is cast and used as the
            // document.
            _dom = node.OwnerDocument == null ? (XmlDocument)node : node.OwnerDocument;
        }

        internal Map(XmlDocument dom) : this(dom, null, null)
        {
        }

        /// <summary>
        /// _dom is assigned before CreateNew because overrides build the element through Dom. The
        /// new element is not attached to the document; the caller must append Node.
        /// </summary>
        internal Map(XmlDocument dom, string questionname, string field)
        {
            _dom = dom;
            _node = CreateNew(questionname, field);
        }

        internal Map(XmlDocument dom, string questionname, string field, string answer, string values)
        {
            _dom = dom;
            _node = CreateNew(questionname, field, answer, values);
        }

        protected internal XmlDocument Dom
        {
            get { return _dom; }
        }

        public virtual string QuestionName
        {
            get { return GetAttribute(_node, "questionname"); }
            set { SetAttribute(_node, "questionname", value); }
        }

        public virtual string Field
        {
            get { return GetAttribute(_node, "field"); }
            set { SetAttribute(_node, "field", value); }
        }

        public bool Display
        {
            // True unless the attribute equals "false" exactly, so a missing display attribute
            // reads as true.
            get { return GetAttribute(Node, "display") != false.ToString().ToLower(); }
            set { SetAttribute(Node, "display", value.ToString().ToLower()); }
        }

        public string Text
        {
            get { return GetAttribute(Node, "text"); }
            set { SetAttribute(Node, "text", value); }
        }

        public string Values
        {
            get { return GetAttribute(Node, "values"); }
            set { SetAttribute(Node, "values", value); }
        }

        internal XmlNode Node
        {
            get { return _node; }
        }

        /// <summary>
        /// Creates a map with empty answer and values attributes alongside the question name and
        /// field.
        /// </summary>
        protected virtual XmlNode CreateNew(string questionname, string field)
        {
            XmlElement node = _dom.CreateElement("map");
            SetAttribute(node, "questionname", questionname);
            SetAttribute(node, "field", field);
            SetAttribute(node, "answer", string.Empty);
            SetAttribute(node, "values", string.Empty);
            return node;
        }

        protected virtual XmlNode CreateNew(string questionname, string field, string answer, string values)
        {
            XmlElement node = _dom.CreateElement("map");
            SetAttribute(node, "questionname", questionname);
            SetAttribute(node, "field", field);
            SetAttribute(node, "answer", answer);
            SetAttribute(node, "values", values);
            return node;
        }

        protected string GetAttribute(XmlNode node, string name)
        {
            // A missing attribute yields null rather than an empty string.
            XmlAttribute attribute = node.Attributes[name];
            if (attribute == null)
            {
                return null;
            }

            return attribute.Value;
        }

        protected void SetAttribute(XmlNode node, string name, string value)
        {
            XmlAttribute attribute = null;
            if (node.Attributes != null)
                attribute = node.Attributes[name];
            // Creates and appends the attribute when missing, then sets it, so each name appears
            // once per node.
            if (attribute == null)
            {
                node.Attributes.Append(attribute = _dom.CreateAttribute(name));
            }
            attribute.Value = value;
        }
    }

    /// <summary>
    /// A map variant that keeps the question name in a name attribute and the field in a value
    /// attribute, with no answer or values.
    /// </summary>
    class ChooseMap : Map
    {
        internal ChooseMap(XmlNode node) : base(node)
        {
        }

        internal ChooseMap(XmlDocument dom) : base(dom)
        {
        }

        internal ChooseMap(XmlDocument dom, string questionname, string field) : base(dom, questionname, field)
        {
        }

        public override String QuestionName
        {
            get { return GetAttribute(Node, "name"); }
            set { SetAttribute(Node, "name", value); }
        }
        
        public override String Field
        {
            get { return GetAttribute(Node, "value"); }
            set { SetAttribute(Node, "value", value); }
        }
       
        /// <summary>
        /// Runs from the base constructor after Dom is set; ChooseMap(dom) reaches it through
        /// base(dom, null, null), producing a map with null name and value.
        /// </summary>
        protected override XmlNode CreateNew(string questionname, string field)
        {
            XmlElement node = Dom.CreateElement("map");
            SetAttribute(node, "name", questionname);
            SetAttribute(node, "value", field);
            return node;
        }
    }

    public class ValueChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly string _value;
        /// <summary>
        /// Cancel starts false; handlers set it to veto the change.
        /// </summary>
        public ValueChangingEventArgs(string value) : base(false)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
      }
    }


    /// <summary>
    /// A view over the customproperty children of one list node whose name attribute equals the
    /// filter; items live only in the XML, not in a separate store.
    /// </summary>
    public abstract class CustomPropertyCollectionBase : IEnumerable
    {
        protected XmlDocument _dom;
        protected XmlNode _listRootnode;
        protected string _nameFilter;

        public event CustomPropertyCollectionChangeEventHandler CollectionChange;
        
        public CustomPropertyCollectionBase(XmlNode custompropertyList,string nameFilter)
        {
            _listRootnode = custompropertyList;
            // A list node that is itself a document has no OwnerDocument, so it is cast and used
            // as the document.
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
                // Counts entries whose name equals the filter, using a single-quoted literal in
                // the XPath.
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
            // Enumerates a list built at call time, so later changes to the XML do not affect a
            // running enumeration.
            return this.ToList().GetEnumerator();
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        /// <returns>Nothing</returns>
        public void Clear()
        {
            XmlNodeList childNodes = this._listRootnode.SelectNodes("customproperty[attribute::name=\"" + _nameFilter + "\"]");
            foreach (XmlNode node in childNodes)
            {
                this._listRootnode.RemoveChild(node);
            }
            // Raises Refresh with a null element, since several items may have been removed.
            OnChanged(new CustomPropertyCollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction.Refresh, null));

        }


        public static explicit operator System.Collections.ArrayList(CustomPropertyCollectionBase customProperties)
        {
            // The `as` cast yields null if a subclass's ToList returns an IList that is not an
            // ArrayList.
            return customProperties.ToList() as System.Collections.ArrayList;
        }
        public abstract IList ToList();

        protected void OnChanged(CustomPropertyCollectionChangeEventArgs args)
        {
            // With no subscribers the event is skipped.
            if (CollectionChange != null)
            {
                CollectionChange(this, args);
            }
        }
    }

    /// <summary>
    /// Entries share the filter name and are told apart by their value attribute, which serves as
    /// the key.
    /// </summary>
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
                // Returns null when no entry has this value.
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
        /// A blank name on the incoming item is filled with the filter; any other name throws. The
        /// entry whose value equals overrideValue is reused, otherwise a new element is appended;
        /// then name and value attributes are created if missing and overwritten from the item.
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
            // Wraps the first entry whose name equals the filter and whose value attribute equals
            // the given value.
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
            // Example: with filter "item" and an item of value "a", ContainsValue is false, _Set
            // appends <customproperty name="item" value="a"/>, and _Get returns a wrapper over
            // that stored node, which also goes in the Add event.
            CustomProperty cpe = cp as CustomProperty;
            if (cpe != null)
            {
                if (ContainsValue(cpe.Value))
                {
                    // Values must be unique within the collection, so a repeated value throws
                    // before anything is written.
                    throw new Exception("A node with " + cpe.Value + " already exists in this collection.");
                }
                this._Set(cpe,cpe.Value);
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
            // Matches by value, not by object identity; the event carries the argument passed in,
            // not the removed node's wrapper.
            XmlNode current_node = this._listRootnode.SelectSingleNode("customproperty[attribute::name=\"" + _nameFilter + "\" and attribute::value=\"" + customProperty.Value + "\"]");
            if (current_node != null)
            {
                this._listRootnode.RemoveChild(current_node);
                // The Remove event fires only when a node was actually removed.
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
            // Copies the current list into a typed array of CustomProperty.
            return (CustomProperty[]) (this.ToList() as ArrayList).ToArray(typeof(CustomProperty));
        }


    }
    /// <summary>
    /// Narrows the base Element to CustomProperty by hiding it with a cast.
    /// </summary>
    public class CustomPropertyCollectionChangeEventArgs : System.ComponentModel.CollectionChangeEventArgs
    {
        public CustomPropertyCollectionChangeEventArgs(System.ComponentModel.CollectionChangeAction action, CustomProperty element)
            : base(action, element)
        {
        }

        public new CustomProperty Element
        {
            get { return (CustomProperty)base.Element; }
        }
    }


    /// <summary>
    /// A property whose string Value is mapped onto a boolean Enabled flag, plus a text attribute.
    /// </summary>
    [Serializable]
    public class DefaultCustomProperty : CustomProperty
    {
        internal DefaultCustomProperty(XmlNode content)
            : base(content)
        {
        }

        internal DefaultCustomProperty()
        {
        }

        public string Text
        {
            get { return GetAttribute("text"); }
            set { SetAttribute("text", value); }
        }

        public override string Value
        {
            // bool.ToString gives "True" or "False" while the attribute holds lowercase text;
            // setting Value "TRUE" stores "true", and reading Value then gives "True".
            get { return Enabled.ToString(); }
            set { Enabled = value != null && (value.ToLower() == Boolean.TrueString.ToLower()); }
        }

        public bool Enabled
        {
            // Case-insensitive; a missing value attribute reads as false.
            get { return GetAttribute("value") != null && GetAttribute("value").ToLower() == Boolean.TrueString.ToLower(); }
            set { SetAttribute("value", value.ToString().ToLower()); }
        }
    }

    /// <summary>
    /// A property holding link text and a url in attributes of its node.
    /// </summary>
    public class ExitLinkCustomProperty : CustomProperty
    {
        internal ExitLinkCustomProperty(XmlNode content)
            : base(content)
        {
        }

        internal ExitLinkCustomProperty()
        {
        }

        public string Text
        {
            get { return GetAttribute("text"); }
            set { SetAttribute("text", value); }
        }

        public string Url
        {
            get { return GetAttribute("url"); }
            set { SetAttribute("url", value); }
        }
    }
}
