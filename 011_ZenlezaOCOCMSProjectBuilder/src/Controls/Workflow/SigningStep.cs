/*
 * Shows a signing activity as a workflow list item, with the same icon drawn whether or not the
 * mouse is over it. Both constructors create the component container that Dispose later releases;
 * the one taking a parent and activity also passes them to the base and stores the activity in
 * Tag.
 */
using System.ComponentModel;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    using System.Drawing;

    using global::Zenleza.IconSweatshop;
    using global::Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
    using global::Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;

    public class SigningStep : ActivityBaseControl
    {
        private IContainer components;

        /// <summary>
        /// Static, so the image is loaded once and shared by every instance.
        /// </summary>
        private static readonly Image _signImage = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.SignActivity.png");

        public SigningStep()
        {
            InitializeComponent();
        }

        public SigningStep(ItemContainer parent, ISigningActivity invitationCommitActivity)
            : base(parent, invitationCommitActivity)
        {
            InitializeComponent();
            // Set after InitializeComponent, so Tag holds the signing activity passed in.
            Tag = invitationCommitActivity;
        }

        public override Image Icon
        {
            get
            {
                return _signImage;
            }
        }

        /// <summary>
        /// Returns the same image as Icon, so hovering leaves the look unchanged.
        /// </summary>
        protected override Image MouseOverIcon
        {
            get
            {
                return _signImage;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
