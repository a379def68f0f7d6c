/*
 * Shows an image node's settings in a property grid. Getters read the IImageElement returned by
 * Node, which casts the base _node field. Setters build a command from the node, the new value and
 * the property name, and hand it to _ExecuteCommand. Several overrides only delegate to the base
 * class. They exist to attach localized names, descriptions, categories and defaults, or to hide a
 * member with Browsable(false).
 */
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml.Serialization;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class ImageProperties : UsesVariableProperties
    {


        public ImageProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {

        }

        #region style properties
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [TypeConverter(typeof(StyleTypeConverter))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        public string Styles
        {
            get { return Node.Styles; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                // This is set directly on the node after the command runs, so any stored style
                // implementation is cleared whenever Styles changes.
                Node.StylesImplementation = "";
            }
        }


        [LocalizedCategory("Appearance")]
        [LocalizedName("LabelStyles_txt", typeof(ElementProperties))]
        [LocalizedDescription("LabelStyles_desc", typeof(ElementProperties))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [Browsable(false)]
        public string LabelStyles
        {
            // Node is cast to IElementOptionParent, so reading this throws InvalidCastException if
            // the image element does not implement that interface. The property is also hidden
            // from the grid.
            get { return ((IElementOptionParent)Node).LabelStyles; }
            set { _ExecuteCommand(new SetValueCommand(Node, (object)value, "LabelStyles")); }
        }
        #endregion

        /// <summary>
        /// Description is hidden from the grid, but reads and writes still go to the base
        /// implementation.
        /// </summary>
        [Browsable(false)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [LocalizedName("ImageUrl_txt", typeof(ImageProperties))]
        [LocalizedDescription("ImageUrl_desc", typeof(ImageProperties))]
        [DefaultValue("")]
        public string ImageUrl
        {
            get { return Node.ImageUrl; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "ImageUrl")); }
        }
        /// <summary>
        /// Text is overridden only to give it this class's localized name and the BasicData
        /// category; storage stays in the base class.
        /// </summary>
        [LocalizedName("Text_txt", typeof(ImageProperties))]
        [LocalizedDescription("Text_desc", typeof(ImageProperties))]
        [LocalizedCategory("BasicData")]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        #region events
        /// <summary>
        /// The name and description come from the OnClick resources of InputElementProperties, not
        /// from resources of this class.
        /// </summary>
        [LocalizedName("Events_OnClick_txt", typeof(InputElementProperties))]
        [LocalizedDescription("Events_OnClick_desc", typeof(InputElementProperties))]
        [DefaultValue("")]
        [LocalizedCategory("Events")]
        public string Events_OnClick
        {
            get { return Node.Events_OnClick; }
            set { _ExecuteCommand(new SetValueCommand(Node, (object)value, "Events_OnClick")); }
        }
        #endregion

        /// <summary>
        /// VariableName, GetProjectVariable and GetUserVariable are overridden only to attach
        /// localized text and defaults. The grid compares values with those defaults to decide
        /// whether to show a value as changed and what Reset restores.
        /// </summary>
        [LocalizedName("VariableName_txt", typeof(ImageProperties))]
        [LocalizedDescription("VariableName_desc", typeof(ImageProperties))]
        [DefaultValue("")]
        public override string VariableName
        {
            get { return base.VariableName; }
            set { base.VariableName = value; }
        }

        [LocalizedName("GetProjectVariable_txt", typeof(ImageProperties))]
        [LocalizedDescription("GetProjectVariable_desc", typeof(ImageProperties))]
        [DefaultValue(false)]
        public override bool GetProjectVariable
        {
            get { return base.GetProjectVariable; }
            set { base.GetProjectVariable = value; }
        }

        [LocalizedName("GetUserVariable_txt", typeof(ImageProperties))]
        [LocalizedDescription("GetUserVariable_desc", typeof(ImageProperties))]
        [DefaultValue(false)]
        public override bool GetUserVariable
        {
            get { return base.GetUserVariable; }
            set { base.GetUserVariable = value; }
        }
		
		[Browsable(false)]
		public IImageElement Node
		{
			get { return (IImageElement)_node; }
		}
    }
}
