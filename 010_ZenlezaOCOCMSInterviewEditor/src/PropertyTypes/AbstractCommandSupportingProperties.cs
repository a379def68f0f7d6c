using System;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;

namespace Zenleza.OC.OCMS.InterviewEditor.PropertyTypes
{
	/// <summary>
	/// Provides easy access to a command stack for properties that want to create commands.
	/// </summary>
	public abstract class AbstractCommandSupportingProperties : AbstractDisplayProperties
	{
		/// <summary>
		/// The command stack used to execute commands.
		/// </summary>
		protected CommandStack _commandStack;

		/// <summary>
		/// Constructor takes a CommandStack.
		/// </summary>
		/// <param name="commandStack"></param>
		public AbstractCommandSupportingProperties(CommandStack commandStack) : base (commandStack)
		{
			// The null check runs only after the base constructor has already received
			// commandStack.
			if (commandStack == null)
				throw new ArgumentNullException("commandStack");

			_commandStack = commandStack;
			// Init runs after the command stack and display object are set. Subclass fields set in
			// their own constructors are not yet assigned.
			_displayObject = this;
			Init();            
		}

		/// <summary>
		/// Executes a command via the command stack.
		/// </summary>
		/// <param name="command"></param>
		protected void _ExecuteCommand(ICommand command)
		{
			// Every property change goes through the stack so it can be undone.
			_commandStack.Execute(command);
		}

	}
}
