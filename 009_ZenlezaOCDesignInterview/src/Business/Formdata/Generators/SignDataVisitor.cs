/*
 * Turns interview form elements into signature field rows. A caller visits each node and passes a
 * prepared XML element as the first parameter. The matching Visit method fills that element's
 * attributes and returns an ArrayList of the elements to emit, or null when the node contributes
 * nothing. Input elements with a variable name yield one field whose Name and ProjectVariable are
 * that name, headers yield three header rows, and the remaining element kinds return null. The
 * constructor's settings are copied onto every variable field, and a table keyed by variable name
 * makes each variable produce output only once per visitor.
 */
using System;
using System.Collections;

using System.Xml;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Generators
{

	public class SignDataVisitor : Zenleza.OC.Design.Interview.Business.Services.NodeVisitor
	{

        /// <summary>
        /// Written verbatim into the showIfEmpty and showIfNotEmpty attributes of every variable
        /// field; header rows do not receive them.
        /// </summary>
        private string showIfEmpty;
        private string showIfNotEmpty;
        /// <summary>
        /// When false, hidden variable nodes are skipped entirely: Visit(IVariableElement) returns
        /// null before any other check.
        /// </summary>
        private bool includeIfHidden;
		/// <summary>
		/// Creates the second and third header rows and the Translations elements of the choice
		/// visits; the first element of every visit comes from the caller instead.
		/// </summary>
		private XmlDocument xDoc;

        /// <summary>
        /// Maps a variable name to the ArrayList returned the first time it was visited. The list
        /// is registered before it is filled, so a repeated name returns the very same list holding
        /// the first field, and the element passed on the repeat call is left untouched.
        /// </summary>
        private Hashtable _generatedElements = new Hashtable();

        /// <summary>
        /// Each setting is stored unchanged; the duplicate table only spans nodes visited through
        /// this same instance.
        /// </summary>
        public SignDataVisitor(XmlDocument _xDoc, string _showIfEmpty, string _showIfNotEmpty, bool _includeIfHidden)
        {
			xDoc = _xDoc;
            showIfEmpty = _showIfEmpty;
            showIfNotEmpty = _showIfNotEmpty;
            includeIfHidden = _includeIfHidden;
        }

		#region Elements->Signatur

		/// <summary>
		/// Order of checks matters: an empty variable name returns null before the name is
		/// registered, and a known name returns the cached list, so only the first element per
		/// variable fills the passed element. WinnerVariable names the ProjectVariable attribute,
		/// while UserVariable, ParseExpression and EPValue stay empty. Example: VariableName "city"
		/// with Text "City" yields Name="city", Heading="City", ProjectVariable="city".
		/// </summary>
		public object Visit(ITextBoxElement node, params object[] parameters) 
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
            // All element kinds share this table, so a checkbox and a text box with the same
            // variable name produce a single field, whichever was visited first.
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            returnData.Add(ELEM);

			return returnData;
		}

        /// <summary>
        /// Header visits ignore the variable table, so they are never deduplicated. Each call
        /// returns three rows with IsHeader="1" and an empty Name: the passed element as a
        /// separator row, then a row with the node's text, then a second separator row. The two new
        /// rows are only created here and are not attached to the document, so the caller must
        /// insert every list entry.
        /// </summary>
        public object Visit(IHeaderElement node, params object[] parameters)
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			// FIRST A BLANK LINE
		
			ELEM.SetAttribute("Name", "");
			ELEM.SetAttribute("IsHeader", "1");
			ELEM.SetAttribute("Heading", "+++++++++++++++++++++++++++++");
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", "");
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "");
			ELEM.SetAttribute("EPValue", "");
            // Repeat is set on the two separator rows but not on the headline row.
            ELEM.SetAttribute("Repeat", "0");

            returnData.Add(ELEM);

            // SECONDLY THE HEADLINE
            ELEM = xDoc.CreateElement("Field");
            
			ELEM.SetAttribute("Name", "");
			ELEM.SetAttribute("IsHeader", "1");
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", "");
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "");
			ELEM.SetAttribute("EPValue", "");

            returnData.Add(ELEM);

            // LASTLY THE BLANK LINE
            ELEM = xDoc.CreateElement("Field");

			ELEM.SetAttribute("Name", "");
			ELEM.SetAttribute("IsHeader", "1");
			ELEM.SetAttribute("Heading", "==============================");
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", "");
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("Repeat", "0");

            returnData.Add(ELEM);

            return returnData;
		}

		
        /// <summary>
        /// Returning null means the node adds no row; the same holds for every other Visit method
        /// here that returns null.
        /// </summary>
        public object Visit(IDividerElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IHelpTextElement node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Same flow as the text box, plus a Translations child when the node has children. Each
        /// child becomes a Translation whose Name attribute is the child's Id and whose text is the
        /// child's Text. Example: options with Ids "y" and "n" give two Translation elements in
        /// that order. Children are read only on the first visit for a variable; cached repeats
        /// return the earlier list.
        /// </summary>
        public object Visit(ICheckBoxElement node, params object[] parameters)
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
            {
                return null;
            }
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

			// No children means no Translations element at all, rather than an empty one.
			if (node.Children.Count > 0)
			{
				XmlElement ROOT = xDoc.CreateElement("Translations");

				XmlElement TRANS = null;

				foreach (INode child in node.Children)
				{
					TRANS = xDoc.CreateElement("Translation");
					TRANS.SetAttribute("Name", child.Id);
					TRANS.InnerText = child.Text;
					ROOT.AppendChild(TRANS);
				}

				ELEM.AppendChild(ROOT);
			}

			returnData.Add(ELEM);

			return returnData;
		}

        public object Visit(IOption node, params object[] parameters)
        {
            return null;
        }

        /// <summary>
        /// Builds the same field and Translations block as the checkbox, walking the children by
        /// index instead of with foreach.
        /// </summary>
        public object Visit(IDropDownElement node, params object[] parameters)
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

			if (node.Children.Count > 0)
			{
				XmlElement ROOT = xDoc.CreateElement("Translations");

				

				XmlElement TRANS = null;

				for(int i=0; i<node.Children.Count; i++)
				{
					TRANS = xDoc.CreateElement("Translation");
					TRANS.SetAttribute("Name", node.Children[i].Id);
					TRANS.InnerText = node.Children[i].Text;
					ROOT.AppendChild(TRANS);
				}

				ELEM.AppendChild(ROOT);
			}
			returnData.Add(ELEM);

			return returnData;
		}

		/// <summary>
		/// Same output shape as the dropdown: one field per variable name, with one Translation per
		/// child.
		/// </summary>
		public object Visit(IRadioButtonElement node, params object[] parameters) 
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            
			if (node.Children.Count > 0)
			{
				XmlElement ROOT = xDoc.CreateElement("Translations");

				

				XmlElement TRANS = null;

				for(int i=0; i<node.Children.Count; i++)
				{
					TRANS = xDoc.CreateElement("Translation");
					TRANS.SetAttribute("Name", node.Children[i].Id);
					TRANS.InnerText = node.Children[i].Text;
					ROOT.AppendChild(TRANS);
				}

				ELEM.AppendChild(ROOT);
			}

            returnData.Add(ELEM);
            return returnData;
		}

		public object Visit(IVariableElement node, params object[] parameters) 
		{
		    // Checked before the element is even read, so with includeIfHidden false a variable
		    // node neither emits a row nor claims its name. A later element with the same name can
		    // then still produce the field.
		    if (!includeIfHidden)
		    {
		        return null;
		    }

			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

            returnData.Add(ELEM);

			return returnData;
		}

		/// <summary>
		/// Labels with a variable name are emitted like text boxes, with the node's Text as
		/// Heading; labels without one return null.
		/// </summary>
		public object Visit(ILabelElement node, params object[] parameters) 
		{
			XmlElement ELEM = parameters[0] as XmlElement;
			ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
			if (_generatedElements.ContainsKey(node.VariableName))
			{
				return _generatedElements[node.VariableName];
			}
			_generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
			ELEM.SetAttribute("showIfEmpty", showIfEmpty);
			ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

			returnData.Add(ELEM);

			return returnData;
		}

		public object Visit(ILinkElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IStreamerElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(ITextAreaElement node, params object[] parameters)
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

			returnData.Add(ELEM);
			return returnData;
		}

		public object Visit(ICodepickerElement node, params object[] parameters) 
		{
			return null;
		}

        public object Visit(ISignAppletElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IButtonElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IIFrameElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IImageElement node, params object[] parameters)
        {
            return null;
        }

        #endregion

        #region Elements->No Signatur
        public object Visit(IGroup node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IQuestionnaire node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IPage node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IHTMLElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IFilestoreElement node, params object[] parameters)
        {
            return null;
        }

        public object Visit(IFileElement node, params object[] parameters)
        {
            return null;
        }


        /// <summary>
        /// Dynamic dropdowns emit only the field row: their children are not read, so unlike the
        /// static dropdown they get no Translations block.
        /// </summary>
        public object Visit(IDynamicDropDownElement node, params object[] parameters)
		{
			XmlElement ELEM = parameters[0] as XmlElement;
            ArrayList returnData = new ArrayList();
			
			if (node.VariableName.CompareTo("") == 0)
			{
				return null;
			}
            if (_generatedElements.ContainsKey(node.VariableName))
            {
                return _generatedElements[node.VariableName];
            }
            _generatedElements.Add(node.VariableName, returnData);

			ELEM.SetAttribute("Name", node.VariableName);
			ELEM.SetAttribute("Heading", node.Text);
			ELEM.SetAttribute("UserVariable", "");
			ELEM.SetAttribute("ProjectVariable", node.VariableName);
			ELEM.SetAttribute("ParseExpression", "");
			ELEM.SetAttribute("WinnerVariable", "ProjectVariable");
			ELEM.SetAttribute("EPValue", "");
            ELEM.SetAttribute("showIfEmpty", showIfEmpty);
            ELEM.SetAttribute("showIfNotEmpty", showIfNotEmpty);

			
			returnData.Add(ELEM);

			return returnData;
		}

        public object Visit(IAnnotationElement node, params object[] parameters)
        {
            return null;
        }
        #endregion
    }
}
