using System;
using System.Reflection;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer.PropertyBag
{
    /// <summary>
    /// Describes one property shown in the grid: the real property it reads and writes
    /// (PropertyRef) and the name, category and description the grid shows for it.
    /// </summary>
    public class PropertySpec
    {
        private readonly PropertyInfo _propertyRef;
        private readonly Attribute[] _attributes;

        public PropertySpec(PropertyInfo propertyRef, string name, string category, string description, Attribute[] attributes)
        {
            if (propertyRef == null)
            {
                throw new ArgumentNullException("propertyRef");
            }
            _propertyRef = propertyRef;
            _attributes = attributes ?? new Attribute[0];
            Name = name;
            Category = category;
            Description = description;
        }

        /// <summary>
        /// Copies the spec; both copies refer to the same property.
        /// </summary>
        public PropertySpec(PropertySpec spec)
            : this(spec.PropertyRef, spec.Name, spec.Category, spec.Description, spec.Attributes)
        {
        }

        /// <summary>
        /// The name shown in the grid.
        /// </summary>
        public string Name { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public PropertyInfo PropertyRef
        {
            get { return _propertyRef; }
        }

        /// <summary>
        /// The attributes of the property (editor, type converter, default value, ...).
        /// </summary>
        public Attribute[] Attributes
        {
            get { return _attributes; }
        }
    }
}
