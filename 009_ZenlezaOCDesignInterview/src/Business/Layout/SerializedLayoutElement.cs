using System;

namespace Zenleza.OC.Design.Interview.Business.Layout
{
    /// <summary>
    /// The serializable form of a layout element: its type and bounds. Layout elements are
    /// controls and cannot be serialized themselves.
    /// </summary>
    [Serializable]
    public class SerializedLayoutElement
    {
        public SerializedLayoutElement(Type elementType)
        {
            ElementType = elementType;
        }

        public Type ElementType { get; private set; }

        public int Top { get; set; }

        public int Left { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
    }
}
