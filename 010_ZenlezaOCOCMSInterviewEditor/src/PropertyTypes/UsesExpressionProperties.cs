/*
 * Adds the ShowOnlyWhen rule to element wrappers. The expression string is read from the node
 * through the IElement view, edited with ExpressionUiTypeEditor, displayed through
 * ExpressionTypeConverter, and written back through a SetValueCommand.
 */
using System.ComponentModel;
using Zenleza.OC.Design.Common.Controls;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.OCMS.InterviewEditor.TypeConverters;
using Zenleza.OC.OCMS.InterviewEditor.UITypeEditors;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
    public class UsesExpressionProperties : ElementProperties
    {
        #region ShowOnlyWhen
        /// <summary>
        /// Has no DefaultValue attribute and no virtual modifier, so subclasses can only hide this
        /// row with new; they cannot override it.
        /// </summary>
        [LocalizedCategory("Rules")]
        [LocalizedName("ShowOnlyWhen_txt", typeof(ElementProperties))]
        [LocalizedDescription("ShowOnlyWhen_desc", typeof(ElementProperties))]
        [Editor(typeof(ExpressionUiTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(ExpressionTypeConverter))]
        public string ShowOnlyWhen
        {
            get
            {
                return Node.ShowOnlyWhen;
            }
            set
            {
                // The string is stored exactly as given, without the trimming that the derived
                // VariableName applies.
                _ExecuteCommand(new SetValueCommand(Node, value, "ShowOnlyWhen"));
            }
        }
        #endregion

        public UsesExpressionProperties(INode node, CommandStack commandStack) : base(node, commandStack)
        {
        }      
    }
}
