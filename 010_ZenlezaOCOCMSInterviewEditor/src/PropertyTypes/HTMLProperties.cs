/*
 * Exposes the HTML text of an HTML element node for editing in a property grid, and checks each
 * new value against XML schemas before applying it. The constructor builds a validator that takes
 * "div" as its root name and loads the schemas from the settings facade. The HTML setter runs the
 * validator first and only then sends an undoable SetValueCommand to the command stack.
 * Description and Text pass through to the base class but are hidden from the grid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Zenleza.OC.Design.Interview;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.Facades;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;
using Zenleza.Xml;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public sealed class HTMLProperties : UsesExpressionProperties
    {

        public HTMLProperties(INode node, Design.Common.LegacyFramework.CommandStack commandStack)
            : base(node, commandStack)
        {
            // The schemas must be loaded here, before any value reaches the HTML setter, because
            // the validator is only useful once they are in place.
            _validator = new RootlessXmlSchemaValidator("div");
            _validator.LoadSchemasFromString(SettingsFacade.Instance.HTMLElementSchemas, null);
        }

        readonly Design.Common.XmlSchemaValidator _validator;

        [Editor(typeof(XmlValidatingUiTypeEditor), typeof(UITypeEditor))]
        [LocalizedName("HTML_txt", typeof(HTMLProperties))]
        [LocalizedDescription("HTML_desc", typeof(HTMLProperties))]
        public string HTML
        {
            get { return Node.HTML; }
            set
            {
                // A value that fails validation throws with the validator's message, and no
                // command is run, so the node keeps its old HTML.
                if (!_validator.ValidateXML(value))
                    throw new ApplicationException(_validator.ErrorMessage);

                _ExecuteCommand(new SetValueCommand(Node, value, "HTML"));
            }
        }

        /// <summary>
        /// Hides the base Node and casts it to IHTMLElement, so the node passed to the constructor
        /// must implement that interface.
        /// </summary>
        new private IHTMLElement Node
        {
            get { return (IHTMLElement)base.Node; }
        }

        [Browsable(false)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
    }
}
