/*
 * Tree node for a project whose caption follows the project's Text. It subscribes to OnChange when
 * built and copies Text on each event. Project, Item and GetObject all return the same project.
 */
using System.Windows.Forms;
using Zenleza.OC.Core;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class ProjectTreeNode : TreeNode, IEditableObjectTreeNode, IItemBaseTreeNode
	{
		private Project _project;

		public Project Project
		{
			get { return _project; }
		}

		public ProjectTreeNode(Project project) : base(project.Text)
		{
			_project = project;
			_project.OnChange += new System.EventHandler(_project_OnChange);
		}

		private void _project_OnChange(object sender, System.EventArgs e)
		{
			Text = _project.Text;
		}
		
		public object GetObject()
		{
			return _project;
		}

		public ItemBase Item
		{
			get { return _project; }
		}
	}
}
