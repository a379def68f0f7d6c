/*
 * List view row for a ResourceDescriptor whose Name, Text and Description columns sort through
 * StringListViewSubItem comparisons, with the descriptor kept for later lookup.
 */
using System.Windows.Forms;
using Zenleza.OC.AdminServiceWrapper;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	public class ResourceDescriptorListviewItem : ListViewItem
	{
		private ResourceDescriptor _descriptor;

		public ResourceDescriptor ResourceDescriptor
		{
			get
			{
				return _descriptor;
			}
		}

		public ResourceDescriptorListviewItem(ResourceDescriptor descriptor) :
			base(new ListViewSubItem[] 
			{
				new StringListViewSubItem(descriptor.Name),
				new StringListViewSubItem(descriptor.Text),
				new StringListViewSubItem(descriptor.Description),
			}, 0)
		{
			_descriptor = descriptor;
		}
	}
}
