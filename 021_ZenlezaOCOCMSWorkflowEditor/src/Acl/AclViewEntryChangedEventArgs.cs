using System;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Acl
{
	/// <summary>
	/// Carries the command that applies a change of an <see cref="AclViewEntry" />; null while the
	/// entry's commands are disabled.
	/// </summary>
	public class AclViewEntryChangedEventArgs : EventArgs
	{
		private readonly ICommand _changeCommand;

		public AclViewEntryChangedEventArgs(ICommand changeCommand)
		{
			_changeCommand = changeCommand;
		}

		public ICommand ChangeCommand
		{
			get { return _changeCommand; }
		}
	}
}
