/*
 * Shows an iframe node's settings in a property grid. Getters read the node directly. Setters wrap
 * the new value in a SetValueCommand that names the node property, then pass it to
 * _ExecuteCommand. Node casts the base class's _node field, so every property needs that field to
 * hold an IIFrameElement; otherwise the cast throws InvalidCastException. Text and Description
 * keep their base behavior but are hidden from the grid.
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
	public class IFrameProperties : UsesVariableProperties
	{


        public IFrameProperties(INode node, CommandStack commandStack)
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
                // This runs after the command and writes straight to the node, not through a
                // command, so the style implementation is reset to empty each time Styles is set.
                Node.StylesImplementation = "";
            }
        }

        #endregion

        [DefaultValue("")]
        [LocalizedName("Url_txt", typeof(IFrameProperties))]
        [LocalizedDescription("Url_desc", typeof(IFrameProperties))]
        public string Url
        {
            // A null Url is returned as an empty string, so an unset value equals the DefaultValue
            // of "" above.
            get { return Node.Url == null ? "" : Node.Url; }
            set { _ExecuteCommand(new SetValueCommand(Node, value, "Url")); }
        }

        [Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [Browsable(false)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }
		[Browsable(false)]
		public IIFrameElement Node
		{
			get { return (IIFrameElement)_node; }
		}

    }
}
