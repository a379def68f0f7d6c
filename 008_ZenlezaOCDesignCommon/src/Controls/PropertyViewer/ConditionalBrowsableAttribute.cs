using System;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// Shows or hides a property in the grid by a condition that subclasses read each time the
    /// grid asks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class ConditionalBrowsableAttribute : Attribute
    {
        public abstract bool Browsable { get; }
    }
}
