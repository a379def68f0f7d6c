using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
// ReSharper disable InconsistentNaming
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
// ReSharper restore InconsistentNaming

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    using Zenleza.IconSweatshop;
    using GroupListControl;

    /// <summary>
    /// Represents the <see cref="ScriptActivityControl"/> control.
    /// </summary>
    public class ScriptActivityControl : ActivityBaseControl
    {
        #region Class Data

        /// <summary>
        /// Loaded once for the type and shared by every instance, so no single control may dispose
        /// this image.
        /// </summary>
        private static readonly Image _scriptIcon = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.Script.png");
        private IContainer components = null;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptActivityControl"/> class.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="scriptActivity">The script activity.</param>
        public ScriptActivityControl(GroupListControl.ItemContainer parent, IScriptActivity scriptActivity)
            : base(parent, (Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities.IActivity)scriptActivity)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the script activity.
        /// </summary>
        /// <value>The script activity.</value>
        public IScriptActivity ScriptActivity
        {
            get
            {
                // Yields null rather than throwing when Tag holds anything other than an
                // IScriptActivity.
                return Tag as IScriptActivity;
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
                // Returns the shared static image; callers must not dispose it or every script
                // entry loses its icon.
                return _scriptIcon;
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created by InitializeComponent, which the constructor does not
            // call, so the null check keeps Dispose from throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base control always gets to release
            // its own resources.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
