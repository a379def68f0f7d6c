/*
 * Displays the step that sends an email invitation, with an icon and caption taken from the
 * invitee role of the invitation activity it is linked to. Icon and MouseOverIcon both call
 * GetIcon. When no role is set, GetIcon returns a shared grey image. Otherwise it recolours the
 * class's icon image with the colour of that role's column in the root GroupList and caches the
 * result per role in this instance. The caption names the role when there is one, and the activity
 * itself is stored in Tag and read back through a private cast property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Zenleza.IconSweatshop;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.OCMS.ProjectBuilder.Properties;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    /// <summary>
    /// An <see cref="IEmailInvitationCommitActivity"/> object.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// This class is a user interface control.
    /// </para>
    /// 
    /// <para>
    /// Instances of this class are not considered thread safe; they must be
    /// synchronized externally.
    /// </para>
    /// </remarks>
    public class InvitationSend : ActivityBaseControl
    {
        #region fields
        private const int ColorTolerance = 85;
        /// <summary>
        /// Loaded once for the type and shared by every instance; the image helpers only ever
        /// receive copies of it.
        /// </summary>
        private static readonly Image InviteeImage = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.InvitationShaddow.png");
        /// <summary>
        /// Per-control cache keyed by role, so the column search and recolouring run at most once
        /// per role for this control.
        /// </summary>
        private readonly IDictionary<IRole, Image> _imageCache = new Dictionary<IRole, Image>();
        /// <summary>
        /// Built lazily by BlankImage and then shared by every InvitationSend instance.
        /// </summary>
        private static Image _blankImage;
        #endregion

        #region comncstructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InvitationSend"/> class.
        /// </summary>
        public InvitationSend()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvitationSend"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="emailInvitationCommitActivity">The email invitation commit activity.</param>
        public InvitationSend(ItemContainer parent, IEmailInvitationCommitActivity emailInvitationCommitActivity)
            : base(parent, emailInvitationCommitActivity)
        {
            Tag = emailInvitationCommitActivity;
        }
        #endregion
        private IEmailInvitationCommitActivity EmailInvitationCommitActivity
        {
            // A direct cast: it yields null when Tag is null and throws InvalidCastException if
            // Tag holds another type.
            get { return (IEmailInvitationCommitActivity)Tag; }
        }
        /// <summary>
        /// Gets icon.
        /// </summary>
        public override Image Icon
        {
            get { return GetIcon(); }

        }

        /// <summary>
        /// Gets the mouse over icon.
        /// </summary>
        /// <value>The mouse over icon.</value>
        protected override Image MouseOverIcon
        {
            get { return GetIcon(); }
        }

        /// <summary>
        /// Gets text.
        /// </summary>
        public override string Text
        {
            get
            {
                // With no invitee role the plain resource text is used; otherwise the role's Text
                // is formatted into the SendInvitationTo resource.
                return (EmailInvitationCommitActivity.EmailInvitationActivity.InviteeRole == null
                    ? Resources.SendInvitation
                    : string.Format(Resources.SendInvitationTo, EmailInvitationCommitActivity.EmailInvitationActivity.InviteeRole.Text));
            }

        }

        private Image GetIcon()
        {
            IEmailInvitationCommitActivity activity = EmailInvitationCommitActivity;
            // With no activity or no invitee role there is no column colour to use, so the shared
            // grey image is returned.
            if (activity == null || activity.EmailInvitationActivity.InviteeRole == null)
            {
                return BlankImage;
            }
            if (_imageCache.ContainsKey(activity.EmailInvitationActivity.InviteeRole))
            {
                return _imageCache[activity.EmailInvitationActivity.InviteeRole];
            }
            GroupList project = GetRoot();
            RoleControl roleControl = null;
            // Columns are matched by reference to the role object, and the first match is used.
            foreach (RoleControl column in project.Columns)
            {
                if (column.Role == activity.EmailInvitationActivity.InviteeRole)
                {
                    roleControl = column;
                    break;
                }
            }
            if (roleControl == null)
            {
                // A role with no column in the root list has no colour, so the icon cannot be
                // built.
                throw new NotSupportedException("Cannot find role.");
            }
            // A new Bitmap copy is recoloured, so whatever the helper does to its argument leaves
            // the shared InviteeImage untouched.
            Image image = ImageFacade.RecolorImage(new Bitmap(InviteeImage), roleControl.Color, ColorTolerance);
            _imageCache.Add(activity.EmailInvitationActivity.InviteeRole, image);
            return (image);
        }

        private static Image BlankImage
        {
            get
            {
                // The first call from any instance builds the image, and every later call returns
                // that same object.
                if (_blankImage == null)
                {
                    _blankImage = ImageFacade.DecolorImage(new Bitmap(InviteeImage), -256);
                }
                return _blankImage;
            }
        }
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        private IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
