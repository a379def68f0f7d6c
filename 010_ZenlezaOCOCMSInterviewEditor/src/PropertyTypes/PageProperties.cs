/*
 * Wraps an interview page node for a property grid. Text, Id and Description are overridden to
 * read the node directly through an INode cast, and each writes through its own SetValueCommand
 * rather than deferring to the base. The other properties cover the validation script name and
 * function, the page condition, styles and two event handlers. All of these are read from the
 * IPage node and written by handing a SetValueCommand that names the property to the inherited
 * _ExecuteCommand.
 */
using System;
using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;

using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;
using System.Drawing.Design;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Derives directly from AbstractNodeProperties; the constructor only forwards node and command
    /// stack, and the class adds no fields.
    /// </summary>
    public class PageProperties 
        : AbstractNodeProperties
    {
        public PageProperties(INode node, CommandStack commandStack) 
            : base(node, commandStack) 
        {
        }

        //["Text_txt"]
        //["Text_desc"]

        /// <remarks>Property Attribute Text</remarks>

        [LocalizedCategory("BasicData")]

        [LocalizedName("Text_txt", typeof(PageProperties))]
        [LocalizedDescription("Text_desc", typeof(PageProperties))]

        public override string Text
        {
            // Node is cast back to INode to read the plain node text; the write bypasses base.Text
            // and goes straight to a SetValueCommand keyed "Text".
            get
            { return ((INode)Node).Text; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Text"));
            }
        }

        //["ID_txt"]
        //["ID_desc"]
        /// <remarks>Property Attribute ID</remarks>

        [LocalizedCategory("BasicData")]

        [LocalizedName("ID_txt", typeof(PageProperties))]
        [LocalizedDescription("ID_desc", typeof(PageProperties))]

        public override string Id
        {
            get
            { return ((INode)Node).Id; }
            set
            {
                // Changing the Id uses the same command path with the key "Id"; nothing here
                // checks the new value before the command runs.
                _ExecuteCommand(new SetValueCommand(Node, value, "Id"));
            }
        }

        //["Description_txt"]
        //["Description_desc"]
        /// <remarks>Property Attribute Description</remarks>

        [LocalizedCategory("BasicData")]

        [LocalizedName("Description_txt", typeof(PageProperties))]
        [LocalizedDescription("Description_desc", typeof(PageProperties))]

        public override string Description
        {
            // Same direct INode read and command write as Text, keyed "Description", and also
            // placed under BasicData.
            get
            { return ((INode)Node).Description; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Description"));
            }
        }

        //["ValidationScriptName_txt"]
        //["ValidationScriptName_desc"]
        /// <remarks>Property Attribute ValidationScriptName</remarks>

        [Category("Validation")]

        [LocalizedName("ValidationScriptName_txt", typeof(PageProperties))]
        [LocalizedDescription("ValidationScriptName_desc", typeof(PageProperties))]

        public string ValidationScriptName
        {
            // Uses the plain Category("Validation") rather than LocalizedCategory, so the category
            // label is that literal text in every language; ValidationScriptFunction does the
            // same.
            get
            { return Node.ValidationScriptName; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ValidationScriptName"));
            }
        }

        //["ValidationScriptFunction_txt"]
        //["ValidationScriptFunction_desc"]
        /// <remarks>Property Attribute ValidationScriptFunction</remarks>

        [Category("Validation")]

        [LocalizedName("ValidationScriptFunction_txt", typeof(PageProperties))]
        [LocalizedDescription("ValidationScriptFunction_desc", typeof(PageProperties))]

        public string ValidationScriptFunction
        {
            get
            { return Node.ValidationScriptFunction; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "ValidationScriptFunction"));
            }
        }

        //["Condition_txt"]
        //["Condition_desc"]
        /// <remarks>Property Attribute Condition</remarks>

        [LocalizedName("Condition_txt", typeof(PageProperties))]
        [LocalizedDescription("Condition_desc", typeof(PageProperties))]

        public string Condition
        {
            // No category attribute is set, so the grid lists Condition under its default Misc
            // category.
            get
            { return Node.Condition; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Condition"));
            }
        }

        //["Styles_txt"]
        /// <remarks>Property Attribute Styles</remarks>

        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [TypeConverter(typeof(StyleTypeConverter))]

        [LocalizedName("Styles_txt", typeof(PageProperties))]
        [LocalizedDescription("Styles_desc", typeof(PageProperties))]

        [LocalizedCategory("Appearance")]
        
        public string Styles
        {
            // Read from IPage without a cast, and the setter writes only the command, with no
            // follow-up change to any other node value.
            get
            { return Node.Styles; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
            }
        }

        //["Events_OnValidate_txt"]
        //["Events_OnValidate_desc"]
        /// <remarks>Property Attribute Events_OnValidate</remarks>

        [DefaultValue("")]

        [LocalizedName("Events_OnValidate_txt", typeof(PageProperties))]
        [LocalizedDescription("Events_OnValidate_desc", typeof(PageProperties))]

        [LocalizedCategory("Events")]

        public virtual string Events_OnValidate
        {
            // DefaultValue("") lets an empty handler show as unchanged and be restored on Reset;
            // the property is virtual, as is Events_Onload, so subclasses can replace either one.
            get
            { return Node.Events_OnValidate; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_OnValidate"));
            }
        }

        //["Events_OnLoad_txt"]
        //["Events_OnLoad_desc"]
        /// <remarks>Property Attribute Events_Onload</remarks>

        [DefaultValue("")]

        [LocalizedName("Events_OnLoad_txt", typeof(PageProperties))]
        [LocalizedDescription("Events_OnLoad_desc", typeof(PageProperties))]

        [LocalizedCategory("Events")]
        
        public virtual string Events_Onload
        {
            get
            { return Node.Events_Onload; }
            set
            {
                // The command key is spelled "Events_Onload" to match this property's own name,
                // while the resource keys use the spelling Events_OnLoad.
                _ExecuteCommand(new SetValueCommand(Node, value, "Events_Onload"));
            }
        }

        [Browsable(false)]
        public IPage Node
        {
            // Casts _node to IPage on every access, so any other node type makes this throw
            // InvalidCastException.
            get
            { return (IPage)_node; }
        }
    }
}
