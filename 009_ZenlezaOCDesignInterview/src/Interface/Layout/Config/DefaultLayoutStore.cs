/*
 * Holds the default layout table that gives each new node type its layout parts. Keys are full
 * business type names and values are arrays of InsertTagData in grid units. GetLayout finds parts
 * by a node's Type. LookupILayoutableName runs the other way, from a core layout element name back
 * to the node type. The table is filled once in the constructor and never changed afterwards, and
 * GetDefault shares one instance.
 */
using System;
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Interface.Layout.Config
{
    /// <summary>
    /// Tells which layout elements a new node of each type gets and where they go, in grid units
    /// relative to the first free row of the container. The first part is the core element.
    /// </summary>
    public class DefaultLayoutStore
    {
        private const string BusinessNamespace = "Zenleza.OC.Design.Interview.Business.";
        private const string ElementsNamespace = "Zenleza.OC.Design.Interview.Interface.LayoutElements.";
        private const string ExtendersNamespace = "Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements.";
        private const string LabelPart = "text";

        private static DefaultLayoutStore _default;

        private readonly Dictionary<string, InsertTagData[]> _layouts = new Dictionary<string, InsertTagData[]>();

        public DefaultLayoutStore()
        {
            // Field and Label take the arguments top, left, width, height. For the text box, the
            // label covers columns 0–7 and the field starts at column 8 with width 12, so the
            // field begins where the label ends.
            Add("TextBoxElement", Field("TextBoxLayoutElement", 0, 8, 12, 1), Label(0, 0, 8, 1));
            Add("TextAreaElement", Field("TextAreaLayoutElement", 0, 8, 16, 3), Label(0, 0, 8, 1));
            Add("DynamicDropDownElement", Field("DynamicDropDownLayoutElement", 0, 8, 12, 1), Label(0, 0, 8, 1));
            Add("DropDownElement", Field("DropDownLayoutElement", 0, 8, 12, 1), Label(0, 0, 8, 1));
            // A check box puts the one-column box first (column 0) and the label from column 1,
            // the reverse of the text box order.
            Add("CheckBoxElement", Field("CheckBoxLayoutElement", 0, 0, 1, 1), Label(0, 1, 12, 1));
            // A radio button group has only a label part, and each RadioButtonOption has its own
            // entry. An option's button sits at column 8, width 1, with its label at column 9, so
            // options line up under the group label's width of 8.
            Add("RadioButtonElement", Label(0, 0, 8, 1));
            Add("RadioButtonOption", Field("RadioButtonOptionLayoutElement", 0, 8, 1, 1), Label(0, 9, 10, 1));
            Add("FileElement", Field("FileLayoutElement", 0, 0, 12, 1));
            Add("LabelElement", Field("BodyTextLayoutElement", 0, 0, 20, 1));
            Add("HeaderElement", Field("HeaderLayoutElement", 0, 0, 20, 1));
            Add("ButtonElement", Field("ButtonLayoutElement", 0, 0, 6, 1));
            Add("CodepickerElement", Field("CodepickerLayoutElement", 0, 0, 1, 1));
            Add("DividerElement", Field("DividerLayoutElement", 0, 0, 35, 1));
            Add("FilestoreElement", Field("FilestoreLayoutElement", 0, 0, 20, 4));
            Add("Group", Field("GroupLayoutElement", 0, 0, 35, 5));
            Add("SignAppletElement", Field("SignAppletLayoutElement", 0, 0, 35, 3));
            Add("StreamerElement", Field("StreamerLayoutElement", 0, 0, 35, 3));
            Add("AnnotationElement", Field("AnnotationLayoutElement", 0, 0, 20, 3));
            Add("HTMLElement", Field("HTMLLayoutElement", 0, 0, 20, 3));
            Add("HelpTextElement", Field("HelpTextLayoutElement", 0, 0, 1, 1));
            Add("IFrameElement", Field("IFrameLayoutElement", 0, 0, 20, 5));
            Add("ImageElement", Field("ImageLayoutElement", 0, 0, 10, 4));
            Add("LinkElement", Field("LinkLayoutElement", 0, 0, 10, 1));
            Add("VariableElement", Field("VariableLayoutElement", 0, 0, 8, 1));
        }

        /// <summary>
        /// The store with the built-in default layouts.
        /// </summary>
        public static DefaultLayoutStore GetDefault()
        {
            // Built on the first call and reused afterwards; every caller shares this one instance
            // and its table.
            if (_default == null)
            {
                _default = new DefaultLayoutStore();
            }
            return _default;
        }

        /// <summary>
        /// The parts of the default layout of a node type, or null when it has none.
        /// </summary>
        public InsertTagData[] GetLayout(Type layoutableType)
        {
            if (layoutableType == null)
            {
                throw new ArgumentNullException("layoutableType");
            }
            InsertTagData[] parts;
            // The lookup uses Type.FullName, so only types named exactly
            // "Zenleza.OC.Design.Interview.Business." plus a registered name match. Any other
            // type, including subclasses, gets null.
            return _layouts.TryGetValue(layoutableType.FullName, out parts) ? parts : null;
        }

        /// <summary>
        /// The full name of the node type whose default core element has the given type name
        /// (short or full), or null.
        /// </summary>
        public string LookupILayoutableName(string coreElementName)
        {
            if (coreElementName == null)
            {
                throw new ArgumentNullException("coreElementName");
            }
            // The result is the first match in dictionary enumeration order. A layout whose first
            // part has a non-null Part is skipped.
            foreach (KeyValuePair<string, InsertTagData[]> layout in _layouts)
            {
                string core = layout.Value[0].Part == null ? layout.Value[0].ElementType : null;
                // The name matches either the full core type name or the text after its last dot.
                // "TextBoxLayoutElement" matches "...LayoutElements.TextBoxLayoutElement" and
                // returns "Zenleza.OC.Design.Interview.Business.TextBoxElement". With no dot,
                // LastIndexOf returns -1 and Substring(0) is the whole name.
                if (core != null && (core == coreElementName || core.Substring(core.LastIndexOf('.') + 1) == coreElementName))
                {
                    return layout.Key;
                }
            }
            return null;
        }

        private void Add(string layoutableName, params InsertTagData[] parts)
        {
            // Dictionary.Add throws on a duplicate key, so registering one node type twice fails
            // in the constructor.
            _layouts.Add(BusinessNamespace + layoutableName, parts);
        }

        private static InsertTagData Field(string layoutElementName, int top, int left, int width, int height)
        {
            return new InsertTagData(null, ElementsNamespace + layoutElementName, top, left, width, height);
        }

        private static InsertTagData Label(int top, int left, int width, int height)
        {
            // Label parts all use the extender LabelLayoutElement type under the part name "text".
            // Only their position differs.
            return new InsertTagData(null, LabelPart, ExtendersNamespace + "LabelLayoutElement", top, left, width, height);
        }
    }
}
