using System;
using System.Globalization;
using System.Xml;

namespace Zenleza.OC.Design.Interview.Interface.Layout
{
    /// <summary>
    /// The data of one insert tag of a layout table: which node (and part of it) is shown, by
    /// which layout element type, and where (in grid units).
    /// </summary>
    public class InsertTagData
    {
        public const string TagName = "insert";
        private const string NameAttribute = "name";
        private const string PartAttribute = "questionpart";
        private const string AnswerAttribute = "answer";
        private const string TypeAttribute = "type";
        private const string TopAttribute = "top";
        private const string LeftAttribute = "left";
        private const string WidthAttribute = "width";
        private const string HeightAttribute = "height";
        private const string FieldPositionAttribute = "fieldposition";

        public InsertTagData(string id, string elementType, int top, int left, int width, int height)
            : this(id, null, elementType, top, left, width, height)
        {
        }

        public InsertTagData(string id, string part, string elementType, int top, int left, int width, int height)
        {
            Id = id;
            Part = part;
            ElementType = elementType;
            Top = top;
            Left = left;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Reads an insert tag. Missing positions are 0, a missing width or height is 1.
        /// </summary>
        public InsertTagData(XmlElement node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            Id = GetText(node, NameAttribute);
            Part = GetText(node, PartAttribute);
            AnswerId = GetText(node, AnswerAttribute);
            ElementType = GetText(node, TypeAttribute);
            FieldPosition = GetText(node, FieldPositionAttribute);
            Top = GetNumber(node, TopAttribute, 0);
            Left = GetNumber(node, LeftAttribute, 0);
            Width = GetNumber(node, WidthAttribute, 1);
            Height = GetNumber(node, HeightAttribute, 1);
        }

        /// <summary>
        /// UniqueID of the node; for a radio button option the UniqueID of the radio button.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Layout part ("text", "description", "selector"); null or "field" for the core element.
        /// </summary>
        public string Part { get; set; }

        /// <summary>
        /// Id of the radio button option the tag shows, or null.
        /// </summary>
        public string AnswerId { get; set; }

        /// <summary>
        /// Full name of the layout element type.
        /// </summary>
        public string ElementType { get; set; }

        /// <summary>
        /// Row offset from a label to the field of its element, or null.
        /// </summary>
        public string FieldPosition { get; set; }

        public int Top { get; set; }

        public int Left { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Creates the insert element in the document of the parent node; the caller appends it.
        /// </summary>
        public XmlNode ToXml(XmlNode parentNode)
        {
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }
            XmlDocument document = parentNode as XmlDocument ?? parentNode.OwnerDocument;
            XmlElement element = document.CreateElement(TagName);
            element.SetAttribute(NameAttribute, Id);
            if (!String.IsNullOrEmpty(Part))
            {
                element.SetAttribute(PartAttribute, Part);
            }
            if (AnswerId != null)
            {
                element.SetAttribute(AnswerAttribute, AnswerId);
            }
            if (ElementType != null)
            {
                element.SetAttribute(TypeAttribute, ElementType);
            }
            if (FieldPosition != null)
            {
                element.SetAttribute(FieldPositionAttribute, FieldPosition);
            }
            element.SetAttribute(TopAttribute, Top.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute(LeftAttribute, Left.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute(WidthAttribute, Width.ToString(CultureInfo.InvariantCulture));
            element.SetAttribute(HeightAttribute, Height.ToString(CultureInfo.InvariantCulture));
            return element;
        }

        private static string GetText(XmlElement node, string name)
        {
            XmlAttribute attribute = node.Attributes[name];
            return attribute == null ? null : attribute.Value;
        }

        private static int GetNumber(XmlElement node, string name, int defaultValue)
        {
            int value;
            string text = GetText(node, name);
            if (text != null && Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
