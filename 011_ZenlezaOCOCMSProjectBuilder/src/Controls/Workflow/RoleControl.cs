/*
 * Shows one project role as a list column. The role is stored in Tag, and the column caption
 * starts as the role's Text and follows it through the role's TextChanged event, which is detached
 * again on Dispose. As a property-displayable object it exposes the role as its
 * IPropertyDisplayable and offers no commands.
 */
using System;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Workflow
{
    public class RoleControl : GroupListColumn, IPropertyDisplayableObject
    {
        public RoleControl(IRole role) : base(role, role.Text)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }
            role.TextChanged += new EventHandler(role_TextChanged);
        }

        public IRole Role
        {
            get { return (IRole)Tag; }
        }

        public bool CanCreateCommand(string commandName)
        {
            return false;
        }

        public IPropertyDisplayable PropertyDisplayable
        {
            get
            {
                // Casts the role itself, so a role that does not implement IPropertyDisplayable
                // throws InvalidCastException here.
                return (IPropertyDisplayable)Tag;
            }
            set
            {

                throw new NotImplementedException("What is this for anyway?");
            }
        }

        public ICommand CreateCommand(string commandName)
        {
            return null;
        }

        private void role_TextChanged(object sender, EventArgs e)
        {
            this.Text = Role.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler attached in the constructor; Role reads Tag, so Tag must
                // still hold the role at this point.
                Role.TextChanged -= new EventHandler(role_TextChanged);
            }
            base.Dispose(disposing);
        }


    }
}
