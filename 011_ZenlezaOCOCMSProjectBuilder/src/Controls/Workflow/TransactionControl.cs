/*
 * Shows one transaction as a row whose only children are workflow groups, each built as a
 * GroupControl that in turn builds its own groups and activities. The constructor adds the
 * transaction's children in order, and AddItem refuses anything that is not a group. The header
 * reads as 80 percent of the base height, and colours passed through FilterColor are shifted in
 * hue.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.IconSweatshop;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    public class TransactionControl : GroupBaseControl
    {
        #region Constructors
        /// <summary>
        /// A tricky constructor: Creates and adds the control to its parent.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="workflowGroup"></param>
        /// <remarks>Caller doesn't need to add control to parent, since control already does that</remarks>
        public TransactionControl(ItemContainer parent, ITransaction workflowGroup)
            : base(parent, workflowGroup)
        {

            #region Build and add items
            foreach (IWorkflowItem item in workflowGroup.Children)
            {
                AddItem(item);
            }
            #endregion
        }
        #endregion

        #region Transaction
        public ITransaction Transaction
        {
            // Returns null rather than throwing when Tag holds something other than an
            // ITransaction.
            get { return this.Tag as ITransaction; }
        }
        #endregion

        #region HeaderHeight
        public override int HeaderHeight
        {
            get
            {
                // Scales the stored height down: a base height of 50 reads as 40, and setting 40
                // stores 50, so a set followed by a get returns about the same value.
                return (int)Math.Round(base.HeaderHeight * 0.8);
            }

            set
            {
                base.HeaderHeight = (int)Math.Round(value / 0.8);
            }
        }
        #endregion

        protected override Color FilterColor(Color color)
        {
            // Alpha, saturation and brightness are kept and only the hue moves, so a hue of 100
            // becomes 120.
            return ImageFacade.ColorFromAhsb(color.A, (color.GetHue() + 20) % 256, color.GetSaturation(), color.GetBrightness());
        }

        #region ContainsType
        public override Type ContainsType
        {
            get
            {
                return typeof(IWorkflowGroup);
            }
        }
        #endregion

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        protected override void AddItem(IWorkflowItem item, int position)
        {
            #region If group
            if (item is IWorkflowGroup)
            {
                InsertAt(position, new GroupControl(this, (IWorkflowGroup)item));
            }
            else
            {
                // Anything other than a group is refused, in line with ContainsType.
                throw new ApplicationException("Cannot add non group");
            }
            #endregion
        }
    }
}
