using System.Collections;
using System.Xml;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{
    /// <summary>
    /// This visitor traverses through the managed object model and returns an XmlElement if the current node is receipt-enabled.
    /// Otherwise, for each node that is not receipt-enabled, a null is returned.
    /// </summary>
    public class AfterburnerVisitor : NodeVisitor
    {
        /// <summary>
        /// Written as the "Include" attribute of every element this visitor fills in; the value is
        /// passed through as given, never parsed.
        /// </summary>
        private string include;
        /// <summary>
        /// When false, hidden variable elements are skipped entirely and never reach the duplicate
        /// table.
        /// </summary>
        private bool includeIfHidden;
        private string includeOIOXML;
        private string nillable;

        /// <summary>
        /// Keyed by VariableName and shared across all visits on this instance, so one visitor must
        /// be used for the whole set of questionnaires; a fresh visitor would let a repeated
        /// question be emitted twice.
        /// </summary>
        private readonly Hashtable _generatedElements = new Hashtable();

        /// <summary>
        /// Ctor.
        /// </summary>
        public AfterburnerVisitor(string _include, string _includeOIOXML, string _nillable, bool _includeIfHidden)
        {
            include = _include;
            includeOIOXML = _includeOIOXML;
            nillable = _nillable;
            includeIfHidden = _includeIfHidden;
        }

        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(ITextBoxElement node, params object[] parameters)
        {
            // The caller supplies the element to fill; a missing or non-XmlElement first parameter
            // becomes null here and the SetAttribute calls below would throw.
            XmlElement xmlElement = parameters[0] as XmlElement;

            // A question without a variable name has nothing to map to in the output, so it yields
            // null; a null VariableName would throw here rather than be skipped.
            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                // Returns the element stored for the first occurrence, not the one passed in this
                // time, so callers can see it is already placed.
                return _generatedElements[node.VariableName];
            }

            // Registered before the attributes are set; the stored reference is the same object,
            // so later lookups return the completed element.
            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading", string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            // Integer maps to int; the numeric kinds below map to decimal; every other text box
            // kind, such as dates or free text, is exported as string.
            if (node.ElementType == TextBoxElementTypeChoices.Integer)
            {
                xmlElement.SetAttribute("DataType", "int");
            }
            else if (node.ElementType == TextBoxElementTypeChoices.PerMille || node.ElementType == TextBoxElementTypeChoices.Percentage || node.ElementType == TextBoxElementTypeChoices.Currency || node.ElementType == TextBoxElementTypeChoices.Decimal || node.ElementType == TextBoxElementTypeChoices.DeprecatedNumber)
            {
                xmlElement.SetAttribute("DataType", "decimal");
            }
            else
            {
                xmlElement.SetAttribute("DataType", "string");
            }
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }


        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>
        public object Visit(IHeaderElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IDividerElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IHelpTextElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(ICheckBoxElement node, params object[] parameters)
        {
            // Same contract as the text box visit: the first parameter must be the XmlElement to
            // fill.
            XmlElement xmlElement = parameters[0] as XmlElement;

            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }

            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading",  string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            // A check box is always typed boolean, whatever its content.
            xmlElement.SetAttribute("DataType",  "boolean");
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IOption node, params object[] parameters)
        {
            return null;
        }


        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(IDropDownElement node, params object[] parameters)
        {
            // Same contract as the text box visit: the first parameter must be the XmlElement to
            // fill.
            XmlElement xmlElement = parameters[0] as XmlElement;

            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }

            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading",  string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            // The selected value is exported as text, so the drop-down is typed string even if its
            // options look numeric.
            xmlElement.SetAttribute("DataType",  "string");
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }

        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(IRadioButtonElement node, params object[] parameters)
        {
            // Same contract as the text box visit: the first parameter must be the XmlElement to
            // fill.
            XmlElement xmlElement = parameters[0] as XmlElement;

            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }

            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading",  string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            xmlElement.SetAttribute("DataType",  "string");
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }

        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(IVariableElement node, params object[] parameters)
        {
            // Checked before the parameter is read, so when hidden values are excluded the passed
            // element is left untouched and the name is not reserved in the duplicate table.
            if (!includeIfHidden)
                return null;

            XmlElement xmlElement = parameters[0] as XmlElement;

            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }

            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading",  string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            xmlElement.SetAttribute("DataType",  "string");
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }

        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(ILabelElement node, params object[] parameters)
        {
            // Labels with a variable name are exported like answers, typed string.
            XmlElement xmlElement = parameters[0] as XmlElement;

            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }

            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading",  string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            xmlElement.SetAttribute("DataType",  "string");
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(ILinkElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IStreamerElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, supplying an XmlElement in order to add it to the XML tree.
        /// </summary>
        public object Visit(ITextAreaElement node, params object[] parameters)
        {
            // Same contract as the text box visit: the first parameter must be the XmlElement to
            // fill.
            XmlElement xmlElement = parameters[0] as XmlElement;

            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }

            // It may be, that the same question appears in more than one questionnaire.
            // If this is the case we only include the first one in the output.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }

            _generatedElements.Add(node.VariableName, xmlElement);

            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name",  node.VariableName);
            xmlElement.SetAttribute("Heading",  string.Empty);
            xmlElement.SetAttribute("ProjectVariable",  node.VariableName);
            xmlElement.SetAttribute("DataType",  "string");
            xmlElement.SetAttribute("Include",  include);
            xmlElement.SetAttribute("IncludeOIOXML",  includeOIOXML);

            return xmlElement;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(ICodepickerElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(ISignAppletElement node, params object[] parameters)
        {
            return null;
        }

        #region VisitStuff

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>
        public object Visit(IButtonElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visits an iframe element, but returns null because it holds no formdata content.
        /// </summary>
        public object Visit(IIFrameElement node, params object[] parameters)
        {
            // iframe has no formdata content - return immediately
            return null;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>
        public object Visit(IImageElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IGroup node, params object[] parameters)
        {
            return null;
        }


        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IQuestionnaire node, params object[] parameters)
        {
            return null;            
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IPage node, params object[] parameters)
        {
            return null;
        }
        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IHTMLElement node, params object[] parameters)
        {
            return null;
        }
        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IFilestoreElement node, params object[] parameters)
        {
            return null;
        }
        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>        
        public object Visit(IFileElement node, params object[] parameters)
        {
            return null;
        }
    #endregion

        /// <summary>
        /// A dynamic drop-down holds one string value under its variable name.
        /// </summary>
        public object Visit(IDynamicDropDownElement node, params object[] parameters)
        {
            XmlElement xmlElement = parameters[0] as XmlElement;
            if (node.VariableName.CompareTo(string.Empty) == 0)
            {
                return null;
            }
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, xmlElement);
            xmlElement.SetAttribute("nillable", nillable);
            xmlElement.SetAttribute("Name", node.VariableName);
            xmlElement.SetAttribute("Heading", string.Empty);
            xmlElement.SetAttribute("ProjectVariable", node.VariableName);
            xmlElement.SetAttribute("DataType", "string");
            xmlElement.SetAttribute("Include", include);
            xmlElement.SetAttribute("IncludeOIOXML", includeOIOXML);
            return xmlElement;
        }

        /// <summary>
        /// Visit an element, but return null because this element is not custom enabled
        /// </summary>
        public object Visit(IAnnotationElement node, params object[] parameters)
        {
            return null;
        }
    }
}
