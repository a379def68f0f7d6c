/*
 * Shows a data-submit activity as a workflow row with one fixed embedded icon. The constructor
 * hands the activity to ActivityBaseControl, which binds the row to the activity's events and
 * permissions. Both icon properties return the same static image, so hovering over the attached
 * image leaves the picture unchanged.
 */
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    using System;
    using System.Drawing;

    using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
    using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
    using Zenleza.IconSweatshop;

    /// <summary>
    /// Wraps a DataSubmitActivity and stores it as its Tag object.
    /// </summary>
    internal class DataSubmitActivityControl
        : ActivityBaseControl
    {
        /// <summary>
        /// Loaded once for the type and shared by every instance, so disposing one row must not
        /// dispose this image.
        /// </summary>
        private static readonly Image _icon = ImageFacade.GetIcon(@"Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.DataSubmit.png");

        public DataSubmitActivityControl(ItemContainer parent, IDataSubmitActivity dataSubmitActivity)
            : base(parent, dataSubmitActivity)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (dataSubmitActivity == null)
            {
                throw new ArgumentNullException("dataSubmitActivity");
            }

            // Tag holds the activity because the inherited Activity property and event handlers
            // read it back from Tag.
            this.Tag = dataSubmitActivity;
        }

        public override Image Icon
        {
            get
            {
                return DataSubmitActivityControl._icon;
            }
        }

        protected override Image MouseOverIcon
        {
            get
            {
                return DataSubmitActivityControl._icon;
            }
        }
    }
}
