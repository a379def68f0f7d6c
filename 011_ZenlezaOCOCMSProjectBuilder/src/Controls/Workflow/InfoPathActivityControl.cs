using System.ComponentModel;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    using System.Drawing;

    using global::Zenleza.IconSweatshop;
    using global::Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
    using global::Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;

    /// <summary>
    /// Class InfoPathActivityControl.
    /// </summary>
    public class InfoPathActivityControl : ActivityBaseControl
    {
        private IContainer components;

        /// <summary>
        /// Loaded once and shared by every instance, so disposing one control must not dispose
        /// these images.
        /// </summary>
        private static readonly Image _attachedImage1 = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.AttachedInfoPath25x25.png");

        /// <summary>
        /// Unattached icon for the normal state; the hover state uses _unattachedImage2 instead.
        /// </summary>
        private static readonly Image _unattachedImage1 = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.UnattachedInfoPathEnriched25x25.png");

        private static readonly Image _unattachedImage2 = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.UnattachedInfoPath25x25.png");

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoPathActivityControl"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="infoPathActivity">The info path activity.</param>
        public InfoPathActivityControl(ItemContainer parent, IInfoPathActivity infoPathActivity)
            : base(parent, infoPathActivity)
        {

        }

        /// <summary>
        /// Gets the info path activity.
        /// </summary>
        /// <value>The info path activity.</value>
        public IInfoPathActivity InfoPathActivity
        {
            get
            {
                // Hard cast: throws InvalidCastException if Tag holds another type, and returns
                // null if Tag is null.
                return ((IInfoPathActivity)Tag);
            }
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public override Image Icon
        {
            get
            {
                if (Attached)
                {
                    return _attachedImage1;
                }

                return _unattachedImage1;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="InfoPathActivityControl"/> is attached.
        /// </summary>
        /// <value><c>true</c> if attached; otherwise, <c>false</c>.</value>
        public bool Attached
        {
            get
            {
                // Unattached when no interview ID is set or the ID is only a template ID; the null
                // test must come first because the second test dereferences the ID.
                return InfoPathActivity.InterviewId != null && !InfoPathActivity.InterviewId.IsTemplateId;
            }
        }

        /// <summary>
        /// Gets the mouse over icon.
        /// </summary>
        /// <value>The mouse over icon.</value>
        protected override Image MouseOverIcon
        {
            get
            {
                // Attached steps keep the same icon on hover; only unattached steps switch images.
                if (Attached)
                {
                    return _attachedImage1;
                }

                return _unattachedImage2;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true
        /// to release both managed and unmanaged resources; false to
        /// release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components is set only by InitializeComponent, so it may still be null here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
