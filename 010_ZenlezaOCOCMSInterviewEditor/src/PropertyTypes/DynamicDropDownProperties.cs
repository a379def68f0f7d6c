/*
 * Presents a dynamic drop-down element in the property grid. It builds on the text-input base but
 * hides the inherited variable-setting, leave-event and default-value entries with
 * Browsable(false). It adds a data source, a result cap that defaults to 50, a limit-to-list
 * switch and two hidden variable-reading flags. A new Node hides the base one and casts to
 * IDynamicDropDownElement. The setters of the added properties, and of DefaultValue, pass that
 * node, the value and the property name in a SetValueCommand to _ExecuteCommand.
 */
using System;
using System.ComponentModel;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    /// <summary>
    /// With no access modifier, this class is internal to its assembly.
    /// </summary>
    class DynamicDropDownProperties : TextInputElementProperties
    {
        public DynamicDropDownProperties(INode node, CommandStack commandStack)
            : base(node, commandStack)
        {
        }

        [LocalizedCategory("BasicData")]
        [LocalizedName("Text_txt", typeof(DynamicDropDownProperties))]
        [LocalizedDescription("Text_desc", typeof(DynamicDropDownProperties))]
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }


        /// <summary>
        /// The value goes to the command as given; DataSourceTypeConverter and DataSourceUiEditor
        /// only control how the grid shows and edits it.
        /// </summary>
        [TypeConverter(typeof(DataSourceTypeConverter))]
        [Editor(typeof(DataSourceUiEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedName("DataSource_txt", typeof(DynamicDropDownProperties))]
        [LocalizedDescription("DataSource_desc", typeof(DynamicDropDownProperties))]
        public DataItemCollection DataSource
        {
            get
            {
                return Node.DataSource;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DataSource"));
            }
        }


        /// <summary>
        /// Values other than 50 show in bold in the grid, and the setter passes any int, including
        /// zero or a negative number, straight into the command.
        /// </summary>
        [DefaultValue(50)]
        [LocalizedName("MaximumResultAmount_txt", typeof(DynamicDropDownProperties))]
        [LocalizedDescription("MaximumResultAmount_desc", typeof(DynamicDropDownProperties))]
        public int MaximumResultAmount
        {
            get
            {
                return Node.MaximumResultAmount;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "MaximumResultAmount"));
            }
        }

        /// <summary>
        /// SetProjectVariable and SetUserVariable are overridden only to hide them, and reads and
        /// writes still go to the base.
        /// </summary>
        [Browsable(false)]
        public override bool SetProjectVariable
        {
            get
            {
                return base.SetProjectVariable;
            }
            set
            {
                base.SetProjectVariable = value;
            }
        }

        [Browsable(false)]
        public override bool SetUserVariable
        {
            get
            {
                return base.SetUserVariable;
            }
            set
            {
                base.SetUserVariable = value;
            }
        }


        /// <summary>
        /// Hidden from the grid but still settable from code; its name and description attributes
        /// use InputElementProperties as their type rather than this class.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [LocalizedName("GetProjectVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("GetProjectVariable_desc", typeof(InputElementProperties))]
        public bool GetProjectVariable
        {
            get
            {
                return Node.GetProjectVariable;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "GetProjectVariable"));
            }
        }

        [Browsable(false)]
        [DefaultValue(false)]
        [LocalizedName("GetUserVariable_txt", typeof(InputElementProperties))]
        [LocalizedDescription("GetUserVariable_desc", typeof(InputElementProperties))]
        public bool GetUserVariable
        {
            get
            {
                return Node.GetUserVariable;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "GetUserVariable"));
            }
        }

        [DefaultValue(false)]
        [LocalizedName("LimitToList_txt", typeof(DynamicDropDownProperties))]
        [LocalizedDescription("LimitToList_desc", typeof(DynamicDropDownProperties))]

        public bool LimitToList
        {
            get
            {
                return Node.LimitToList;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "LimitToList"));
            }
        }

        [Browsable(false)]
        public override string Events_OnLeave
        {
            get
            {
                return base.Events_OnLeave;
            }
            set
            {
                base.Events_OnLeave = value;
            }
        }

        /// <summary>
        /// Because it is declared with new, code holding a TextInputElementProperties reference
        /// still gets the ITextInputElement Node, while code using this class gets
        /// IDynamicDropDownElement. The cast of _node runs on every read.
        /// </summary>
        [Browsable(false)]
        public new IDynamicDropDownElement Node
        {
            get
            {
                return (IDynamicDropDownElement)base._node;
            }
        }

        /// <summary>
        /// Overrides the base DefaultValue so that the getter and the command go through the
        /// IDynamicDropDownElement Node, and Browsable(false) keeps it out of the grid.
        /// </summary>
        [Browsable(false)]
        public override string DefaultValue
        {
            get
            {
                return Node.DefaultValue;
            }
            set
            {
                _ExecuteCommand(new SetValueCommand(Node, value, "DefaultValue"));
            }
        }
    }
}
