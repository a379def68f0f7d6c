using System;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// Names the <see cref="IPropertyDisplayable"/> type that shows the properties of the class it
    /// is applied to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class PropertyDisplayableAttribute : Attribute
    {
        private readonly Type _propertyDisplayableType;

        public PropertyDisplayableAttribute(Type propertyDisplayableType)
        {
            _propertyDisplayableType = propertyDisplayableType;
        }

        public Type PropertyDisplayableType
        {
            get { return _propertyDisplayableType; }
        }
    }
}
