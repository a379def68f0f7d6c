/*
 * Wraps an already-added layout extender element as an undoable action: Execute does nothing, Undo
 * detaches the element from its parent control and container, and Redo puts it back.
 */
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Interface.Layout;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.InterviewEditor.Commands
{
    public class AddExtenderElementCommand : IUndoableCommand
	{
		ILayoutExtenderElement _element;
		Control _parent;
		IContainer _container;
		public AddExtenderElementCommand(ILayoutExtenderElement element)
		{
			_element = element;
		}

		public bool CanUndo()
		{
			return true;
		}

		public void Undo()
		{
			// Parent and container are captured before removal because Redo needs them afterwards.
			_parent = ((Control)_element).Parent;
			_container = ((IComponent)_element).Site.Container;
			_parent.Controls.Remove((Control)_element);
			_container.Remove((IComponent)_element);
		}

		public bool CanRedo()
		{
			return true;
		}

		public void Redo()
		{
            // Undo must run first, since it fills the parent and container fields.
            _container.Add((IComponent)_element);
			_parent.Controls.Add((Control)_element);
		}

		public void Execute()
		{
		}

		public bool ModifiesState
		{
			get { return true; }
		}
	}
}
