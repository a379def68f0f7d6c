/*
 * Displays the step that collects invitee details for an email invitation activity, with an icon
 * coloured after that activity's invitee role. Icon and MouseOverIcon both go through GetIcon.
 * When there is no activity or no role, GetIcon returns a shared grey image. Otherwise it finds
 * the role's column in the root GroupList, recolours the class's icon image with that column's
 * colour and caches the result per role in this instance. The activity is kept in Tag and read
 * back through a private cast property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Zenleza.IconSweatshop;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using System.Collections.Generic;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    /// <summary>
    /// An <see cref="IEmailInvitationActivity"/> object.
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
    public class InviteeDetails : ActivityBaseControl
    {
        #region fields
        private const int _colorTolerance = 85;
        private static readonly Image _inviteeImage = ImageFacade.GetIcon("Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.InviteeDetailsShaddow.png");
        /// <summary>
        /// Keyed by role: a role's icon is built once and then reused for the life of this control.
        /// </summary>
        private readonly IDictionary<IRole, Image> _imageCache = new Dictionary<IRole, Image>();
        /// <summary>
        /// Static, so once built, one grey image is shared by every InviteeDetails instance.
        /// </summary>
        private static Image _blankImage;
        #endregion

        #region comncstructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InviteeDetails"/> class.
        /// </summary>
        public InviteeDetails()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InviteeDetails"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="emailInvitationActivity">The email invitation activity.</param>
        public InviteeDetails(ItemContainer parent, IEmailInvitationActivity emailInvitationActivity)
            : base(parent, emailInvitationActivity)
        {
            // Null arguments are rejected with ArgumentNullException naming the parameter; by this
            // point the base constructor has already received them.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            if (emailInvitationActivity == null)
            {
                throw new ArgumentNullException("emailInvitationActivity");
            }
            InitializeComponent();
            // Tag is set after InitializeComponent, and every later read of the activity goes
            // through it.
            Tag = emailInvitationActivity;
        }
        #endregion

        private IEmailInvitationActivity EmailInvitationActivity
        {
            // A direct cast of Tag: it yields null when Tag is null and throws
            // InvalidCastException if Tag holds another type.
            get { return (IEmailInvitationActivity)Tag; }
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

        private Image GetIcon()
        {
            IEmailInvitationActivity activity = EmailInvitationActivity;
            if (activity == null || activity.InviteeRole == null)
            {
                return BlankImage;
            }
            // A cache hit skips the column search and the recolouring entirely.
            if (_imageCache.ContainsKey(activity.InviteeRole))
            {
                return _imageCache[activity.InviteeRole];
            }
            GroupList project = GetRoot();
            RoleControl roleControl = null;
            // The first column whose Role is the same object as the invitee role supplies the
            // colour.
            foreach (RoleControl column in project.Columns)
            {
                if (column.Role == activity.InviteeRole)
                {
                    roleControl = column;
                    break;
                }
            }
            if (roleControl == null)
            {
                // Without a matching column there is no colour, so GetIcon throws instead of
                // returning an image.
                throw new NotSupportedException("Cannot find role.");
            }
            // A new Bitmap copy is recoloured, so the shared static source image is never the
            // object handed to the helper.
            Image image = ImageFacade.RecolorImage(new Bitmap(_inviteeImage), roleControl.Color, _colorTolerance);
            _imageCache.Add(activity.InviteeRole, image);
            return (image);
        }

        private static Image BlankImage
        {
            get
            {
                if (_blankImage == null)
                {
                    // Built from a copy on first use; later calls from any instance return the
                    // same object.
                    _blankImage = ImageFacade.DecolorImage(new Bitmap(_inviteeImage), -256);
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
