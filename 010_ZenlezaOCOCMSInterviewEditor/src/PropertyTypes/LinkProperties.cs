/*
 * Exposes a link element of the interview to a property grid. Each public property reads straight
 * from the underlying node. Each one writes by handing a SetValueCommand, named after the
 * property, to the inherited _ExecuteCommand instead of assigning the node. The attributes only
 * steer how the grid shows a value: localized names and categories, which editor or converter it
 * uses, what counts as the default, and whether the value is listed at all. The node is cast to
 * ILinkElement, IElementOptionParent or IElement depending on the member read, so the wrapped node
 * must implement each of them that is used.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;


namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Extends UsesExpressionProperties and adds no fields of its own; the constructor passes node
    /// and command stack on unchanged, so the node lives in the base class's _node.
    /// </summary>
    public class LinkProperties 
        : UsesExpressionProperties
    {
        public LinkProperties(INode node, CommandStack commandStack) : 
            base(node, commandStack) 
        {
        }

        //["Styles_txt"]
        /// <remarks>Property Attribute Styles</remarks>
        [TypeConverter(typeof(StyleTypeConverter))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]

        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [LocalizedCategory("Appearance")]

        public string Styles
        {
            get
            { return ((IElementOptionParent)Node).Styles; }
            set
            {
                // The new value is recorded through the command first; only then is
                // StylesImplementation set to an empty string by direct assignment on the node,
                // outside any command.
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                ((IElementOptionParent)Node).StylesImplementation = "";
            }
        }

        //["LabelStyles_txt"]
        /// <remarks>Property Attribute LabelStyles</remarks>
        [Browsable(false)]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]

        [LocalizedName("LabelStyles_txt", typeof(ElementProperties))]
        [LocalizedDescription("LabelStyles_desc", typeof(ElementProperties))]
        [LocalizedCategory("Appearance")]

        public string LabelStyles
        {
            // Browsable(false) hides this from the grid, as it does DescriptionStyles, so only
            // Styles is listed under Appearance; the public property can still be read and written
            // from code.
            get 
            { return ((IElementOptionParent)Node).LabelStyles; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "LabelStyles"));
            }
        }

        //["DescriptionStyles_txt"]
        /// <remarks>Property Attribute DescriptionStyles</remarks>
        [Browsable(false)]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]

        [LocalizedName("DescriptionStyles_txt", typeof(ElementProperties))]
        [LocalizedDescription("DescriptionStyles_desc", typeof(ElementProperties))]
        [LocalizedCategory("Appearance")]

        public string DescriptionStyles
        {
            get
            { return ((IElementOptionParent)Node).DescriptionStyles; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DescriptionStyles"));
            }
        }

        //["Text_txt"]
        //["Text_desc"]
        /// <remarks>Property Attribute Text</remarks>
        [LocalizedName("Text_txt", typeof(LinkProperties))]

        [LocalizedCategory("BasicData")]
        [LocalizedDescription("Text_desc", typeof(LinkProperties))]
        public override string Text
        {
            // Adds only the link-specific name, description and BasicData category; reading and
            // writing both defer to the base Text.
            get
            { return base.Text; }
            set
            {
                base.Text = value;
            }
        }
        /// <remarks>Property Attribute Description</remarks>
        [Browsable(false)]
        public override string Description
        {
            // Browsable(false) keeps the inherited Description out of the grid for links, while
            // the value still reads and writes through the base.
            get
            { return base.Description; }
            set
            {
                base.Description = value;
            }
        }

        //["LinkURL_txt"]
        //["LinkURL_desc"]
        /// <remarks>Property Attribute LinkURL</remarks>
        
        [LocalizedName("LinkURL_txt", typeof(LinkProperties))]
        [LocalizedDescription("LinkURL_desc", typeof(LinkProperties))]
        [DefaultValue("")]

        public string LinkURL
        {
            // With DefaultValue(""), an empty URL is shown as unchanged, and a grid Reset writes
            // an empty string back through the command.
            get
            { return Node.LinkURL; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "LinkURL"));
            }
        }


        //["OpenMode_txt"]
        //["OpenMode_desc"]

        /// <remarks>Property Attribute OpenMode</remarks>

        
        [LocalizedName("OpenMode_txt", typeof(LinkProperties))]
        [LocalizedDescription("OpenMode_desc", typeof(LinkProperties))]
        [DefaultValue(LinkOpenMode.Self)]

        public LinkOpenMode OpenMode
        {
            // DefaultValue(LinkOpenMode.Self) makes Self the value the grid treats as unchanged
            // and restores on Reset.
            get
            { return Node.OpenMode; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "OpenMode"));
            }
        }

        //["TabOrder_txt"]
        //["TabOrder_desc"]

        /// <remarks>Property Attribute TabOrder</remarks>

        
        [LocalizedName("TabOrder_txt", typeof(InputElementProperties))]
        [DefaultValue(0)]
        [LocalizedDescription("TabOrder_desc", typeof(InputElementProperties))]

        public virtual int TabOrder
        {
            // Read through an IElement cast but written through the usual SetValueCommand keyed
            // "TabOrder". The name and description keys are looked up with InputElementProperties
            // as the type argument. The property is virtual, so subclasses may replace it.
            get
            { return ((IElement)Node).TabOrder; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "TabOrder"));
            }
        }

        [Browsable(false)]
        public ILinkElement Node
        {
            // Casts the stored _node on every access, so a node that is not an ILinkElement makes
            // this throw InvalidCastException; Browsable(false) keeps the node itself out of the
            // grid.
            get
            { return (ILinkElement)_node; }
        }
    }
}
