/*
 * Shows a custom interview activity on a workflow surface, building on the shared activity control
 * and reading the activity back out of the control's Tag. Attached separates activities bound to a
 * real interview from those with no interview or only a template. Disposal releases an optional
 * component container before handing off to the base class.
 */
using System.Drawing;
using Zenleza.IconSweatshop;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    public class CustomInterviewActivityControl : ActivityBaseControl
    {
        #region Members

        #region Images
        /// <summary>
        /// Static, so these icons are loaded from embedded resources once per type and shared by
        /// every instance.
        /// </summary>
        private static readonly Image _attachedImage1 = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.AttachedShaddow.png");
        private static readonly Image _unattachedImage1 = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.UnattachedShaddow.png");
        private static readonly Image _unattachedImage2 = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.UnattachedFlat.png");
        #endregion

        #endregion

        public CustomInterviewActivityControl(ItemContainer parent, ICustomInterviewActivity customInterviewActivity)
            : base(parent, customInterviewActivity)
        {
        }

        #region Properties

        public ICustomInterviewActivity CustomInterviewActivity
        {
            // The as cast yields null when Tag holds anything other than an
            // ICustomInterviewActivity.
            get { return this.Tag as ICustomInterviewActivity; }
        }

        public bool Attached
        {
            // False when the interview id is null or is a template id; true only for a
            // non-template id.
            get { return CustomInterviewActivity.InterviewId != null && !CustomInterviewActivity.InterviewId.IsTemplateId; }
        }

        #endregion

        #region Dispose

        private IContainer components;
        protected override void Dispose(bool disposing)
        {
            // components stays null until InitializeComponent runs, so this check skips disposal
            // of a container that was never created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
