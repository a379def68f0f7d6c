using System;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Business.Layout;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// Turns layout elements into their serializable form and back, used by the ISerializable
    /// nodes (copy/paste, undo).
    /// </summary>
    public static class LayoutElementSerializer
    {
        /// <summary>
        /// Null gives null.
        /// </summary>
        public static SerializedLayoutElement Serialize(ILayoutElement element)
        {
            if (element == null)
            {
                return null;
            }
            var serialized = new SerializedLayoutElement(element.GetType());
            var control = element as Control;
            if (control != null)
            {
                serialized.Top = control.Top;
                serialized.Left = control.Left;
                serialized.Width = control.Width;
                serialized.Height = control.Height;
            }
            return serialized;
        }

        /// <summary>
        /// Creates a new layout element of the stored type with the stored bounds and binds it to
        /// the owner. Null gives null.
        /// </summary>
        public static ILayoutElement DeSerialize(SerializedLayoutElement serialized, ILayoutable owner)
        {
            if (serialized == null || serialized.ElementType == null)
            {
                return null;
            }
            var element = (ILayoutElement)Activator.CreateInstance(serialized.ElementType);
            var control = element as Control;
            if (control != null)
            {
                control.SetBounds(serialized.Left, serialized.Top, serialized.Width, serialized.Height);
            }
            if (owner != null)
            {
                element.Initialize(owner);
            }
            return element;
        }
    }
}
