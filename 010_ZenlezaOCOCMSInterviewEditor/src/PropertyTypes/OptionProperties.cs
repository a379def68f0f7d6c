/*
 * Presents an option node in a property grid, reading each value from the node. It writes each
 * value by passing a SetValueCommand that names the property to the inherited _ExecuteCommand.
 * Besides three style strings and a visible Description, it exposes three purpose collections, for
 * adding, removing and resetting. These are grouped under Purposes and shown through
 * PurposeCollectionTypeConverter. Style values are read through an IElementOptionParent cast and
 * the rest through the IOption returned by Node, so the wrapped node must implement both.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// Builds on ElementAndOptionProperties; the constructor forwards node and command stack
    /// unchanged, and the class keeps no fields of its own.
    /// </summary>
    public class OptionProperties 
        : ElementAndOptionProperties
    {
        public OptionProperties(INode node, CommandStack commandStack) 
            : base(node, commandStack) 
        {
        }

        //["Styles_txt"]
        /// <remarks>Property Attribute Styles</remarks>

        [DefaultValue("")]
        [TypeConverter(typeof(StyleTypeConverter))]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]

        [LocalizedName("Styles_txt", typeof(ElementProperties))]
        [LocalizedDescription("Styles_desc", typeof(ElementProperties))]
        [LocalizedCategory("Appearance")]

        public string Styles
        {
            // All three style properties here carry DefaultValue(""), so an empty string shows as
            // unchanged and is restored on Reset, and none of them is hidden from the grid.
            get
            { return ((IElementOptionParent)Node).Styles; }
            set
            {
                // Order matters: the command records the new Styles value first, then
                // StylesImplementation is set to an empty string directly on the node, not through
                // a command.
                _ExecuteCommand(new SetValueCommand(Node, value, "Styles"));
                ((IElementOptionParent)Node).StylesImplementation = "";
            }
        }

        //["LabelStyles_txt"]
        /// <remarks>Property Attribute LabelStyles</remarks>

        [DefaultValue("")]
        [Editor(typeof(StyleEditor), typeof(UITypeEditor))]

        [LocalizedName("LabelStyles_txt", typeof(ElementProperties))]
        [LocalizedDescription("LabelStyles_desc", typeof(ElementProperties))]
        [LocalizedCategory("Appearance")]

        public string LabelStyles
        {
            get
            { return ((IElementOptionParent)Node).LabelStyles; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "LabelStyles"));
            }
        }

        //["DescriptionStyles_txt"]
        /// <remarks>Property Attribute DescriptionStyles</remarks>
        [DefaultValue("")]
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

        
        //["Description_txt"]
        //["Description_desc"]
        /// <remarks>Property Attribute Description</remarks>

        [LocalizedName("Description_txt", typeof(OptionProperties))]
        [LocalizedDescription("Description_desc", typeof(OptionProperties))]

        [LocalizedCategory("BasicData")]

        public override string Description
        {
            // Overridden to make Description visible under BasicData with option-specific wording;
            // the value still comes from and goes to the base implementation.
            get
            { return base.Description; }
            set
            {
                base.Description = value;
            }
        }

        //["PurposesToAdd_txt"]
        //["PurposesToAdd_desc"]
        /// <remarks>Property Attribute PurposesToAdd</remarks>

        [LocalizedName("PurposesToAdd_txt", typeof(OptionProperties))]
        [LocalizedDescription("PurposesToAdd_desc", typeof(OptionProperties))]

        [LocalizedCategory("Purposes")]

        [TypeConverter(typeof(PurposeCollectionTypeConverter))]

        public Zenleza.OC.Design.Interview.Business.Services.PurposeCollection PurposesToAdd
        {
            // Returns the node's PurposesToAdd collection, which the grid displays through
            // PurposeCollectionTypeConverter.
            get
            { return Node.PurposesToAdd; }
            set
            {
                // Assigning replaces the whole collection through one SetValueCommand; changes
                // made in place to the collection returned by the getter never pass through this
                // setter.
                _ExecuteCommand(new SetValueCommand(Node, value, "PurposesToAdd"));
            }
        }


        //["PurposesToRemove_txt"]
        //["PurposesToRemove_desc"]
        /// <remarks>Property Attribute PurposesToRemove</remarks>

        [LocalizedName("PurposesToRemove_txt", typeof(OptionProperties))]
        [LocalizedDescription("PurposesToRemove_desc", typeof(OptionProperties))]

        [LocalizedCategory("Purposes")]

        [TypeConverter(typeof(PurposeCollectionTypeConverter))]

        public Zenleza.OC.Design.Interview.Business.Services.PurposeCollection PurposesToRemove
        {
            // Follows the same pattern as PurposesToAdd, reading the node's collection and writing
            // under the key "PurposesToRemove", in the same Purposes category.
            get
            { return Node.PurposesToRemove; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "PurposesToRemove"));
            }
        }

        //["PurposesToReset_txt"]
        //["PurposesToReset_desc"]
        /// <remarks>Property Attribute PurposesToReset</remarks>
        
        [LocalizedName("PurposesToReset_txt", typeof(OptionProperties))]
        [LocalizedDescription("PurposesToReset_desc", typeof(OptionProperties))]

        [LocalizedCategory("Purposes")]

        [TypeConverter(typeof(PurposeCollectionTypeConverter))]

        public Zenleza.OC.Design.Interview.Business.Services.PurposeCollection PurposesToReset
        {
            // Keyed "PurposesToReset" on write; like the other two collections, it has no
            // DefaultValue, so the grid has no fixed value to reset it to.
            get
            { return Node.PurposesToReset; }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "PurposesToReset"));
            }
        }

        [Browsable(false)]
        public IOption Node
        {
            // Casts _node to IOption on every access, so a node of another type makes this throw
            // InvalidCastException.
            get
            { return (IOption)_node; }
        }
    }
}
