/*
 * A tree node standing for a project's content. It answers the editor's cut, copy, paste and
 * drag-and-drop questions for that project. Cut and copy always report unavailable and return no
 * command. Paste availability comes from ItemBaseOperationInfoFactory. A dropped Phase becomes a
 * cut-paste or copy-paste command aimed at the project.
 */
using System.Windows.Forms;

using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Commands;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Components
{
	/// <summary>
	/// Tree node for the project's content (its phases); phases can be pasted or dropped on it,
	/// the node itself can't be cut or copied.
	/// </summary>
	public class WorkflowTreeNode : ContextMenuTreeNode, ICutAndPasteItem, IDropTarget
	{
		private Project _project;

		/// <summary>
		/// The node's label is taken from project.Text once, here; this class never refreshes it.
		/// </summary>
		public WorkflowTreeNode(ContextMenuStrip ctxMenu, Project project)
			: base(ctxMenu, project.Text)
		{
			_project = project;
		}

		public Project Project
		{
			get { return _project; }
		}

		#region ICutAndPasteItem Members

		public OperationInfo CanCut()
		{
			// Passing false as the first argument marks cutting as unavailable, paired with the
			// localized menu text; GetCutCommand agrees by returning null.
			return new OperationInfo(false, string.Empty, string.Empty,
				Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetString("Menu.Edit.Cut"));
		}

		public OperationInfo CanCopy()
		{
			return new OperationInfo(false, string.Empty, string.Empty,
				Zenleza.OC.OCMS.Localization.ResourceFacade.Instance.GetString("Menu.Edit.Copy"));
		}

		public OperationInfo CanPaste()
		{
			return ItemBaseOperationInfoFactory.Instance.CanPaste(_project);
		}

		public ICommand GetCutCommand()
		{
			return null;
		}

		public ICommand GetCopyCommand()
		{
			return null;
		}

		public ICommand GetPasteCommand()
		{
			// Builds the command without consulting CanPaste; the availability answer comes only
			// from CanPaste.
			return new PasteItemBaseCommand(_project);
		}

		#endregion

		#region IDropTarget Members

		public void SetDropEffects(DragEventArgs e)
		{
			// Only Phase data can be dropped on the project content; Shift moves, Ctrl copies.
			if (!e.Data.GetDataPresent(typeof(Phase)))
			{
				e.Effect = DragDropEffects.None;
			}
			else if ((e.KeyState & 4) == 4 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
			{
				e.Effect = DragDropEffects.Move | DragDropEffects.Scroll;
			}
			else if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				e.Effect = DragDropEffects.Copy | DragDropEffects.Scroll;
			}
			else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
			{
				// With no modifier, Move is chosen when allowed. If only Copy is allowed and Ctrl
				// isn't held, the drop is refused: for example, AllowedEffect Copy with no keys
				// ends in None.
				e.Effect = DragDropEffects.Move | DragDropEffects.Scroll;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		public ICommand GetDropDataCommand(IDataObject data, DragEventArgs e)
		{
			// The cast relies on SetDropEffects having admitted only Phase data.
			Phase phase = (Phase)data.GetData(typeof(Phase));
			// Move is tested first, so the Scroll bit set alongside it doesn't matter. An Effect
			// of None yields null, meaning no command.
			if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
				return new CutPasteItemBaseCommand(phase, _project);
			else if ((e.Effect & DragDropEffects.Copy) == DragDropEffects.Copy)
				return new CopyPasteItemBaseCommand(phase, _project);
			else
				return null;
		}

		#endregion
	}
}
