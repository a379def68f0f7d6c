using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.WorkflowEditor.Components;

namespace Zenleza.OC.OCMS.WorkflowEditor.Editors
{
	/// <summary>
	/// Editor of one purpose: its name and description, edited through the command stack. The
	/// purpose to show arrives through UpdateUI.
	/// </summary>
	public class PurposeEditor : NamedEntityEditor
	{
		public PurposeEditor(CommandStack cmdStack)
		{
			CommandStack = cmdStack;
		}
	}
}
