using Zenleza.OC.Core;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Implements a command that copies the specified <see cref="Purpose"/> instance to clipboard.
	/// </summary>
	public class CopyPurposeCommand : ICommand
	{
		private Purpose _purpose;

		/// <summary>
		/// Creates a new instance of <see cref="CopyPurposeCommand"/> type.
		/// </summary>
		public CopyPurposeCommand( Purpose purpose )
		{
			_purpose = purpose;
		}

		#region ICommand Members

		/// <inheritdoc/>
		public void Execute()
		{
			// Only the clipboard changes, which is why ModifiesState is false and the command is
			// not undoable.
			ClipboardFacade.Instance.Copy( _purpose );
		}

		/// <inheritdoc/>
		public bool ModifiesState
		{
			get 
			{
				return false;
			}
		}
		#endregion
	}
}
