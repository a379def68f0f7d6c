/*
 * Turns interview nodes into XML "Field" elements for a receipt-style field list, with one Visit
 * overload per node kind. The caller passes an empty Field element from the constructor's document
 * as the first parameter. Answer-bearing nodes fill it and return it in an ArrayList: text box,
 * check box, drop-down, radio button, label, text area, dynamic drop-down, and hidden variables
 * when enabled. Headers fill it and add two more Field elements as rule lines around the heading
 * text. Every other node kind returns null and yields nothing. A shared Hashtable keyed by
 * variable name makes each variable produce its field only once per visitor instance.
 */
using System;
using System.Collections;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using System.Xml;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
	/// <summary>
	/// State persists across visits, so running the same instance a second time returns the cached
	/// lists for every variable already seen, still holding elements from the earlier run.
	/// </summary>
	public class ReceiptVisitor : NodeVisitor
	{
		/// <summary>
		/// Both strings are copied unchanged into the showIfEmpty and showIfNotEmpty attributes of
		/// every variable field; the visitor never reads them itself.
		/// </summary>
		private string showIfEmpty;
		private string showIfNotEmpty;
		/// <summary>
		/// Only the IVariableElement overload reads this; when false, variable elements produce no
		/// field at all.
		/// </summary>
		private bool includeIfHidden;
		
		/// <summary>
		/// Maps a variable name to the ArrayList returned the first time that name was seen. Later
		/// nodes with the same name get that very list back, still holding the first Field element,
		/// while the Field passed to them stays untouched.
		/// </summary>
		private readonly Hashtable _generatedElements = new Hashtable();
		/// <summary>
		/// Used to create the extra elements a header needs, so it must be the document that owns
		/// the Field elements the caller passes in; otherwise appending them together under one
		/// parent fails.
		/// </summary>
		private XmlDocument xDoc;

        public ReceiptVisitor(XmlDocument _xDoc, string _showIfEmpty, string _showIfNotEmpty, bool _includeIfHidden)
        {
            xDoc = _xDoc;
            showIfEmpty = _showIfEmpty;
            showIfNotEmpty = _showIfNotEmpty;
            includeIfHidden = _includeIfHidden;
        }

        /// <summary>
        /// Expects parameters[0] to be an XmlElement and the node to also implement
        /// Business.Nodes.INode, whose Text becomes the Heading. A first parameter that is not an
        /// XmlElement leaves Field null, and SetAttribute then throws.
        /// </summary>
        public Object Visit(ITextBoxElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            // Nodes with an empty variable name return null before anything is cached or written.
            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            // The list is cached while still empty, but it is the same object that receives Field
            // below, so the cached entry ends up holding the finished element. For example, two
            // text boxes both named "City" yield one Field: the first call fills and returns it,
            // and the second returns the same list.
            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            // Name and ProjectVariable both carry the variable name, while WinnerVariable holds
            // the literal attribute name "ProjectVariable" rather than a value; UserVariable,
            // ParseExpression and EPValue stay empty.
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            retList.Add(Field);
            return retList;
        }
    

        /// <summary>
        /// Headers are neither deduplicated nor tied to a variable name, so every header node
        /// yields three Field elements in order: a '+' rule in the passed element, the header's own
        /// text, then a '=' rule. All three carry IsHeader="1" and an empty Name; only the two
        /// rules get Repeat="0".
        /// </summary>
        public Object Visit(IHeaderElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            Field.SetAttribute("Name", "");
            Field.SetAttribute("IsHeader", "1");
            Field.SetAttribute("Heading", "+++++++++++++++++++++++++++++");
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", "");
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("Repeat", "0");

            retList.Add(Field);

            // New elements come from xDoc because the caller supplies only one element per visit.
            Field = xDoc.CreateElement("Field");
            Field.SetAttribute("Name", "");
            Field.SetAttribute("IsHeader", "1");
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", "");
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "");
            Field.SetAttribute("EPValue", "");

            retList.Add(Field);

            Field = xDoc.CreateElement("Field");
            Field.SetAttribute("Name", "");
            Field.SetAttribute("IsHeader", "1");
            Field.SetAttribute("Heading", "==============================");
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", "");
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("Repeat", "0");

            retList.Add(Field);

            return retList;
        }

        /// <summary>
        /// A null result tells the caller there is nothing to append for this node.
        /// </summary>
        public Object Visit(IDividerElement node, params Object[] parameters)
        {
            return null;
        }

        public Object Visit(IHelpTextElement node, params Object[] parameters)
        {
            return null;
        }

        public Object Visit(ICheckBoxElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            retList.Add(Field);
            return retList;
        }

        /// <summary>
        /// An option yields no field of its own; drop-down and radio-button fields list their child
        /// nodes as translations instead.
        /// </summary>
        public Object Visit(IOption node, params Object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Builds the same single field as the text-box overload, plus a Translations block built
        /// from the node's children.
        /// </summary>
        public Object Visit(IDropDownElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            // A node with no children gets no Translations element at all, not an empty one.
            if (((Business.Nodes.INode)node).Children.Count != 0)
            {
                var TranslationsEl = xDoc.CreateElement("Translations");
                for (int i = 0; i < ((Business.Nodes.INode)node).Children.Count; i++)
                {
                    XmlElement Translation = xDoc.CreateElement("Translation");
                    // Each child maps to one Translation, in child order: a child with Id "opt1"
                    // and Text "Yes" becomes <Translation Name="opt1">Yes</Translation>.
                    Translation.SetAttribute("Name", ((Business.Nodes.INode)node).Children[i].Id);
                    Translation.InnerText = ((Business.Nodes.INode)node).Children[i].Text;
                    TranslationsEl.AppendChild(Translation);
                }
                Field.AppendChild(TranslationsEl);
            }
            retList.Add(Field);
            return retList;
        }

        /// <summary>
        /// Identical to the drop-down overload: one variable field plus a Translations list of the
        /// node's children.
        /// </summary>
        public Object Visit(IRadioButtonElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            if (((Business.Nodes.INode)node).Children.Count != 0)
            {
                var TranslationsEl = xDoc.CreateElement("Translations");
                for (int i = 0; i < ((Business.Nodes.INode)node).Children.Count; i++)
                {
                    XmlElement Translation = xDoc.CreateElement("Translation");
                    Translation.SetAttribute("Name", ((Business.Nodes.INode)node).Children[i].Id);
                    Translation.InnerText = ((Business.Nodes.INode)node).Children[i].Text;
                    TranslationsEl.AppendChild(Translation);
                }
                Field.AppendChild(TranslationsEl);
            }

            retList.Add(Field);
            return retList;
        }

        public Object Visit(IVariableElement node, params Object[] parameters)
        {
            // This check comes before the empty-name and duplicate checks, so with hidden
            // variables excluded a variable element is never cached and cannot block a later
            // visible node of the same name.
            if (!includeIfHidden)
            {
                return null;
            }
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            retList.Add(Field);
            return retList;
        }

        /// <summary>
        /// Labels that carry a variable name produce a field like any input; labels without one
        /// return null.
        /// </summary>
        public Object Visit(ILabelElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            retList.Add(Field);
            return retList;
        }

        /// <summary>
        /// Links, streamers, code pickers, sign applets and buttons add no field.
        /// </summary>
        public Object Visit(ILinkElement node, params Object[] parameters)
        {
            return null;
        }


        public Object Visit(IStreamerElement node, params Object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Text areas produce the same single field as text boxes, with no translations.
        /// </summary>
        public Object Visit(ITextAreaElement node, params Object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);

            
            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            retList.Add(Field);
            return retList;
        }

        public Object Visit(ICodepickerElement node, params Object[] parameters)
        {
            return null;
        }

        public Object Visit(ISignAppletElement node, params Object[] parameters)
        {
            return null;
        }

        public Object Visit(IButtonElement node, params Object[] parameters)
        {
            return null;
        }



        public Object Visit(Interface.Nodes.Interview.Elements.IIFrameElement node, params object[] parameters)
        {
            return null;
        }

        public Object Visit(Interface.Nodes.Interview.Elements.IImageElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Containers such as groups, pages and the questionnaire itself return null; this visitor
        /// writes nothing for them.
        /// </summary>
        public Object Visit(IGroup node, params object[] parameters)
        {
            return null;
        }

        public Object Visit(IQuestionnaire node, params object[] parameters)
        {
            return null;
        }

        public Object Visit(IPage node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// HTML, file store and file elements likewise produce no field.
        /// </summary>
        public Object Visit(IHTMLElement node, params object[] parameters)
        {
            return null;
        }
        public Object Visit(IFilestoreElement node, params object[] parameters)
        {
            return null;
        }

        public Object Visit(IFileElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Unlike the fixed drop-down, this overload writes no Translations, even when the node has
        /// children.
        /// </summary>
        public Object Visit(IDynamicDropDownElement node, params object[] parameters)
        {
            XmlElement Field = parameters[0] as XmlElement;

            var retList = new ArrayList();

            if (node.VariableName.CompareTo("") == 0)
                return null;

            if (_generatedElements.ContainsKey(node.VariableName))
                return _generatedElements[node.VariableName];

            _generatedElements.Add(node.VariableName, retList);


            Field.SetAttribute("Name", node.VariableName);
            Field.SetAttribute("Heading", ((Zenleza.OC.Design.Interview.Business.Nodes.INode)node).Text);
            Field.SetAttribute("UserVariable", "");
            Field.SetAttribute("ProjectVariable", node.VariableName);
            Field.SetAttribute("ParseExpression", "");
            Field.SetAttribute("WinnerVariable", "ProjectVariable");
            Field.SetAttribute("EPValue", "");
            Field.SetAttribute("showIfEmpty", showIfEmpty);
            Field.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            retList.Add(Field);
            return retList;
        }

        /// <summary>
        /// An annotation holds no answer, so it adds no field.
        /// </summary>
        public Object Visit(IAnnotationElement node, params object[] parameters)
        {
            return null;
        }
	}
}
