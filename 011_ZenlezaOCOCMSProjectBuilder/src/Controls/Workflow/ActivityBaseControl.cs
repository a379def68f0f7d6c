namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
    using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
    using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
    using Zenleza.OC.Design.Interview.Interface.Nodes;
    using Zenleza.OC.Design.Interview.Business.Services;
    using Zenleza.OC.OCMS.Plugins.Commands;
    using Zenleza.OC.OCMS.Plugins;
    using Zenleza.OC.Design.Interview.Business.Nodes;
    using System.Diagnostics;

    /// <summary>
    /// Wraps the IActivity interface so that it is compatible with this GroupListControl.
    /// </summary>
    public class ActivityBaseControl : GroupRow
    {
        public const string IconLocation = "Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl.Icons.";

        #region Private Fields

        /// <summary>
        /// Reference to the top level project designer so a ToolWindow can be implemented
        /// on double click.
        /// </summary>
        private ProjectDesigner _prjDesigner;

        private IContainer components;
        
        #endregion

        #region Constructors

        public ActivityBaseControl()
        {
        }

        public ActivityBaseControl(ItemContainer parent, IActivity activity)
            : base(parent)
        {
            if (activity == null)
                throw new ArgumentNullException("activity");

            // Tag holds the activity before InitializeComponent and the column setup, because
            // Activity, Icon and ChangeColumnType all read it from Tag.
            Tag = activity;

            InitializeComponent();

            this.Text = activity.GetDisplayText(DisplayTypeEnum.Caption);
            // These subscriptions are removed in Dispose; without that, the activity would keep
            // this control alive and keep calling into it after disposal.
            ((INode)activity).Changed += new EventHandler(ItemControl_Changed);
            activity.PermissionsCleared += new EventHandler(workflowItem_PermissionsCleared);
            activity.PermissionChanged += new PermissionBindingEventHandler(workflowItem_PermissionsChanged);
            activity.IdentityPathChanged += new EventHandler<NodeEventArgs>(activity_IdentityPathChanged); 
            // Every column is treated as a RoleControl, so the cast throws if the root holds any
            // other kind of column.
            var root = GetRoot();

            // Check for rolecontrols and instantiate the proper typecontrols.
            foreach (RoleControl roleControl in root.Columns)
                ChangeColumnType(roleControl);

            this.PreText = activity.IdentityPath;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Provides an association with this control and its child type.
        /// </summary>
        protected override string DragLabel
        {
            get
            {
                return typeof(IActivity).Name;
            }
        }

        #endregion

        private void activity_IdentityPathChanged(object sender, NodeEventArgs e)
        {
            this.PreText = e.Node.IdentityPath;
        }


        #region Support

        /// <summary>
        /// A central ChangedColumn Type method.
        /// </summary>
        /// <param name="role"></param>
        private void ChangeColumnType(IRole role)
        {
            // Assumes the root is a ProjectControl; resolves the role to its column so a single
            // permission change updates just that cell.
            var control = ((ProjectControl)GetRoot()).GetRoleControlFromRole(role);
            this.ChangeColumnType(control);
        }

        /// <summary>
        /// Recalculates the column types for all roles.
        /// </summary>
        private void workflowItem_PermissionsCleared(object sender, EventArgs e)
        {
            var root = GetRoot();

            foreach (RoleControl roleControl in root.Columns)
                ChangeColumnType(roleControl);
        }

        public IActivity Activity
        {
            get
            {
                return Tag as IActivity;
            }
        }

        /// <summary>
        /// Does the tricky work of figuring out the correct ColumnType to 
        /// display based on the current permissions.
        /// </summary>
        /// <param name="roleControl"></param>
        private void ChangeColumnType(RoleControl roleControl)
        {
            // Execute is checked first so it takes precedence over View. Execute shows the write
            // type, View alone shows a blank cell, and no permission shows the no-access type.
            if (Activity.HasPermission(roleControl.Role, PermissionType.Execute))
            {
                this.ChangeColumnType(roleControl, ColumnType.WriteType);
            }
            else if (Activity.HasPermission(roleControl.Role, PermissionType.View))
            {
                this.ChangeColumnType(roleControl, null);
            }
            else
            {
                this.ChangeColumnType(roleControl, ColumnType.NoAccessType);
            }


        }

        private void workflowItem_PermissionsChanged(object sender, PermissionBindingEventArgs e)
        {
            ChangeColumnType(e.PermissionBinding.Role);
        }

        private void ItemControl_Changed(object sender, EventArgs e)
        {
            this.Text = Activity.GetDisplayText(DisplayTypeEnum.Caption);
        }
        #endregion

        #region GroupRow Overrides

        /// <summary>
        /// Finally get some use out of Item.Tag!
        /// ASIDE: This is the reason why Controls.GroupListControl cannot be considered 
        /// general purpose at all.
        /// </summary>
        [Browsable(false)]
        public override Image Icon
        {
            get
            {
                return ((IActivity)Tag).Icon;
            }
        }

        [Browsable(false)]
        protected override Image MouseOverIcon
        {
            get { return ((IActivity)Tag).MouseOverIcon; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // Each unsubscribe creates a new delegate; removing it works because delegates
                // that share a target and method compare equal.
                ((INode)Activity).Changed -= new EventHandler(ItemControl_Changed);
                Activity.PermissionsCleared -= new EventHandler(workflowItem_PermissionsCleared);
                Activity.PermissionChanged -= new PermissionBindingEventHandler(workflowItem_PermissionsChanged);
                Activity.IdentityPathChanged -= new EventHandler<NodeEventArgs>(activity_IdentityPathChanged);
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Displays the form associated with the Workflow.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActivityBaseControl_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking over a role column does nothing here, so column clicks are not taken
            // as requests to open properties.
            if (_currentMouseOver == null)
            {
                // Launch type editor because we're not clicking on a column
                if (_prjDesigner == null)
                {
                    Control parent = this.Parent;

                    // Walks up the parents until it reaches the ProjectDesigner and caches it; the
                    // control must sit inside a ProjectDesigner or this loop reaches a null
                    // parent.
                    while (!(parent is ProjectDesigner))
                    {
                        parent = parent.Parent;
                    }

                    _prjDesigner = (ProjectDesigner)parent;
                }

                var command = new ShowPropertiesViewCommand(
                    OcmsFrameworkFacade.Instance,
                    _prjDesigner.GetMenuItemsToTransfer());

                command.Execute();
            }
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ActivityBaseControl
            // 
            this.Name = "ActivityBaseControl";
            this.DoubleClick += new EventHandler(ActivityBaseControl_DoubleClick);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
