/*
 * Tree node that shows a project role by its name and carries that role and a context menu;
 * GetObject returns the role.
 */
using Zenleza.OC.Core;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class ProjectRolesTreeNode
	{
		public ProjectRolesTreeNode()
		{
		}
	}

	public class RoleTreeNode : TreeNode, IContextMenuTreeNode, IEditableObjectTreeNode
	{
		private ContextMenuStrip _ctxMenuStrip;
		private ProjectRole _role;

		/// <summary>
		/// The node text is copied from role.Name once here, so a later rename of the role does not
		/// update it.
		/// </summary>
		public RoleTreeNode(ProjectRole role, ContextMenuStrip ctxMenu)
			: base ( role.Name )
		{
			_ctxMenuStrip = ctxMenu;
			_role = role;
		}

		public ProjectRole Role
		{
			get { return _role; }
		}

		public override ContextMenuStrip ContextMenuStrip
		{
			get { return _ctxMenuStrip; }
			set { _ctxMenuStrip = value; }
		}

		public object GetObject()
		{
			return _role;
		}
	}
}
