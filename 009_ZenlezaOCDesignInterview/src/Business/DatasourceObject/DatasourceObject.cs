/*
 * Presents a list of data items to a property grid, with each item shown as its own property.
 * DataItemCollection stores DataItemProperty entries in a private list and implements
 * ICustomTypeDescriptor. Its GetProperties(attributes) wraps each entry in a
 * DataItemPropertyDescriptor, whose get and set go straight to that entry's Value. The collection
 * also holds the seed node given at construction. It hands out a cached DataItemSelector editor
 * once DataSourceName is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Providers;
using System.Linq;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Attribute = System.Attribute;
using AttributeCollection = System.ComponentModel.AttributeCollection;

namespace Zenleza.OC.Design.Interview.Business.DatasourceObject
{
    /// <summary>
    /// Every IList member delegates to _list, so order, duplicates and index exceptions follow
    /// List&lt;T&gt;.
    /// </summary>
    public class DataItemCollection : IList<DataItemProperty>, ICustomTypeDescriptor, ISeedNodeProvider
    {
        private List<DataItemProperty> _list = new List<DataItemProperty>();
        /// <summary>
        /// Set once in the constructor and exposed only through Seed.
        /// </summary>
        private readonly INode _seed;
        public DataItemCollection(INode seed)
        {
            _seed = seed;
        }

        #region ICustomTypeDescriptor Members

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Any non-empty DataSourceName that is not the run of dashes, compared ignoring case, gets
        /// the same cached DataItemSelector whatever editorBaseType asks for. A null or empty name,
        /// or the dashes, falls back to the reflected editor lookup.
        /// </summary>
        public object GetEditor(Type editorBaseType)
        {
            if (!string.IsNullOrEmpty(DataSourceName) && string.Compare(DataSourceName, "-------", true) != 0)
            {
                // Created on first request and reused for the life of the collection.
                if (editor == null)
                {
                    editor = new DataItemSelector();
                }
                return editor;
            }

            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Builds one descriptor per item in list order and passes the same attributes to each. For
        /// example, items "Age" and "Name" yield two properties with those names, and an empty list
        /// yields an empty collection. The parameterless overload below goes through TypeDescriptor
        /// with the custom descriptor bypassed, so it returns the class's own reflected properties
        /// instead of the items.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptor[] newProps = new PropertyDescriptor[this.Count];
            for (int i = 0; i < Count; i++)
            {
                DataItemProperty property = this[i];

                newProps[i] = new DataItemPropertyDescriptor(property, attributes);
            }

            return new PropertyDescriptorCollection(newProps);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return TypeDescriptor.GetProperties(this, true);
        }

        /// <summary>
        /// Every descriptor reports the collection itself as owner, even though values live in the
        /// items.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion

        public int IndexOf(DataItemProperty item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, DataItemProperty item)
        {
            _list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
        }

        public DataItemProperty this[int index]
        {
            get { return _list[index]; }
            set { _list[index] = value; }
        }

        public void Add(DataItemProperty item)
        {
            _list.Add(item);
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(DataItemProperty item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(DataItemProperty[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count(); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(DataItemProperty item)
        {
            return _list.Remove(item);
        }

        public IEnumerator<DataItemProperty> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Matches Name ignoring case, and Single throws InvalidOperationException when there is no
        /// match or more than one. For example, items "Age" and "age" make a lookup of "AGE" throw.
        /// </summary>
        public DataItemProperty GetItemName(string name)
        {
            return _list.Where(t => String.Compare(t.Name, name, true) == 0).Single();
        }

        private DataItemSelector editor;
        public string DataSourceName { get; set; }

        [Browsable(false)]
        public INode Seed
        {
            get { return _seed; }
      
        }
    }

    /// <summary>
    /// A named value that the grid shows through DataItemPropertyDescriptor; ReadOnly and Visible
    /// are hidden from reflected listings.
    /// </summary>
    [Serializable]
    public class DataItemProperty : IDataItemProperty
    {
        /// <summary>
        /// Name starts as empty rather than null, so a descriptor built from it still gets a usable
        /// name.
        /// </summary>
        public DataItemProperty()
        {
            Name = string.Empty;
        }

        public DataItemProperty(string name)
        {
            Name = name;
        }

        public DataItemProperty(string name, IElement value)
        {
            Name = name;
            _value = value;
        }

        private IElement _value;
        private bool _readonly;

        [Browsable(false)] 
        public bool ReadOnly
        {
            get { return _readonly; }
            set { _readonly = value; }
        }

        public string Name { get; set; }
        /// <summary>
        /// Items are visible unless cleared explicitly.
        /// </summary>
        private bool _visible = true;

        [Browsable(false)]
        public bool Visible
        {
            get { return _visible; }

            set { _visible = value; }
        }

        /// <summary>
        /// These attributes apply when Value is reflected directly; the descriptor path supplies
        /// its own converter and editor.
        /// </summary>
        [TypeConverter(typeof (NodeTypeConverter))]
        [Editor(typeof (DataItemSelector), typeof (System.Drawing.Design.UITypeEditor))]
        public IElement Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Exposes one DataItemProperty as a grid property. The component argument is ignored
    /// throughout because the item is captured at construction.
    /// </summary>
    class DataItemPropertyDescriptor : PropertyDescriptor
    {
        private readonly DataItemProperty _dataProperty;

        private DataItemSelector editor;
        private NodeTypeConverter converter = new NodeTypeConverter();
        
        /// <summary>
        /// The base name is fixed from the item's Name now, while DisplayName below reads the item
        /// live, so a later rename changes only the shown label.
        /// </summary>
        public DataItemPropertyDescriptor(DataItemProperty myProperty, Attribute[] attrs) :
            base(myProperty.Name, attrs)
        {
            _dataProperty = myProperty;
        }

        #region PropertyDescriptor specific

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the captured item's Value whatever component is passed.
        /// </summary>
        public override object GetValue(object component)
        {
            return _dataProperty.Value;
        }

        public override string Description
        {
            get { return string.Empty; }
        }

        public override string Category
        {
            get { return string.Empty; }
        }

        public override string DisplayName
        {
            get { return _dataProperty.Name; }
        }

        /// <summary>
        /// Follows the item's ReadOnly flag at each query, so toggling it takes effect without
        /// rebuilding the descriptor.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return _dataProperty.ReadOnly; }
        }

        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Returning false together with CanResetValue false means the grid never treats the value
        /// as changed from a default.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        /// <summary>
        /// A null value is stored as is, while a non-null value that is not an IElement throws
        /// InvalidCastException.
        /// </summary>
        public override void SetValue(object component, object value)
        {
           _dataProperty.Value = (IElement)value;

        }


        public override Type PropertyType
        {
            get { return typeof(IElement); }
        }

        /// <summary>
        /// One selector per descriptor, created lazily and returned for any editorBaseType.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            if (editor == null)
            {
                editor = new DataItemSelector();
            }
            
            return editor;
        }

        public override TypeConverter Converter 
        {
            get { return converter; }
        }

        /// <summary>
        /// Casts Value to INode for its Id, so a null Value throws NullReferenceException and a
        /// non-INode value throws InvalidCastException.
        /// </summary>
        public override string ToString()
        {
            return ((INode) _dataProperty.Value).Id;
        }
          #endregion
    }
}
