/*
 * Adjusts how a radio button input appears in a property grid, on top of
 * SymbolicInputElementProperties. Most members override a base property only to attach
 * radio-specific localized names, an editor or a converter, and pass values straight through to
 * the base. Required is the one value added here; it is read from the node and written through a
 * SetValueCommand. The base click handler is hidden from the grid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Formdata.TypeConverters;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// The constructor forwards node and command stack unchanged, and no fields are added.
    /// </summary>
    public class RadioButtonProperties 
        : SymbolicInputElementProperties
    {
        public RadioButtonProperties(INode node, CommandStack commandStack) 
            : base(node, commandStack) 
        {
        }

        //["Text_txt"]
        //["Text_desc"]
        /// <remarks>Property Attribute Text</remarks>

        [LocalizedCategory("BasicData")]

        [LocalizedName("Text_txt", typeof(RadioButtonProperties))]
        [LocalizedDescription("Text_desc", typeof(RadioButtonProperties))]

        public override string Text
        {
            // Only the name, description and BasicData category change; both read and write go to
            // base.Text.
            get
            { return base.Text; }
            set
            {
                base.Text = value;
            }
        }
        //["DefaultValue_txt"]
        //["DefaultValue_desc"]
        /// <remarks>Property Attribute DefaultValue</remarks>


        [LocalizedName("DefaultValue_txt", typeof(RadioButtonProperties))]
        [LocalizedDescription("DefaultValue_desc", typeof(RadioButtonProperties))]

        [TypeConverter(typeof(NodeTypeConverter))]
        [Editor(typeof(ChildOptionSelector), typeof(UITypeEditor))]
        public override IOption DefaultOption
        {
            // NodeTypeConverter displays the chosen option and ChildOptionSelector serves as its
            // editor; storage remains in the base DefaultOption.
            get
            { return base.DefaultOption; }
            set
            {
                base.DefaultOption = value;
            }
        }
        //["VariableName_txt"]
        //["VariableName_desc"]
        /// <remarks>Property Attribute VariableName</remarks>

        [LocalizedName("VariableName_txt", typeof(RadioButtonProperties))]
        [LocalizedDescription("VariableName_desc", typeof(RadioButtonProperties))]
        public override string VariableName
        {
            // Only the localized name and description differ; storage stays with the base
            // VariableName.
            get
            { return base.VariableName; }
            set
            {
                base.VariableName = value;
            }
        }

        //["Required_txt"]
        //["Required_desc"]
        /// <remarks>Property Attribute Required</remarks>

        [DefaultValue(RequiredChoices.NotRequired)]

        [LocalizedName("Required_txt", typeof(RadioButtonProperties))]
        [LocalizedDescription("Required_desc", typeof(RadioButtonProperties))]

        public RequiredChoices Required
        {
            // NotRequired is the value shown as unchanged and the value Reset writes back through the
            // command.
            get
            { return Node.Required; }
            set
            {
                // Written under the key "Required" through the inherited command path, so Required
                // changes go the same way as the base properties.
                _ExecuteCommand(new SetValueCommand(Node, value, "Required"));
            }
        }

        [Browsable(false)]
        public override string Events_OnClick
        {
            // Browsable(false) removes the inherited click handler from the grid; reads and writes
            // still reach base.Events_OnClick.
            get
            {
                return base.Events_OnClick;
            }
            set
            {
                base.Events_OnClick = value;
            }
        }
    }
}
