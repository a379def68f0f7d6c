/*
 * Holds a project type's name and routes renames through an undoable command. The command goes to
 * the attached CommandStack, or executes at once when none is set. Each applied rename or undo
 * raises Changed, which ProjectTypeCollection forwards as its own ItemChanged.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor
{
	public class ProjectType
	{
		#region Private Member Variables
		string _name;
		CommandStack _cmdStack;
		#endregion

		public ProjectType(string name)
		{
			_name = name;
		}

		#region Public Properties

		[Category("Design")]
		[Description("Specify the project title here.")]
		public string Name
		{
			get { return _name; }
			set
			{
				// Setting the same name creates no command and raises no event.
				if (value == _name)
					return;

				setNameCommand cmd = new setNameCommand(value, this);
				if (_cmdStack != null)
					_cmdStack.Execute(cmd);
				else
					cmd.Execute();
			}
		}


		[Browsable(false)]
		public CommandStack CommandStack
		{
			get { return _cmdStack; }
			set
			{
				_cmdStack = value;
			}
		}

		#endregion

		#region Event stuff
		/// <summary>
		/// Loaded when something in the object changes
		/// </summary>
		public event EventHandler Changed;
		/// <summary>
		/// Helper function to raise the Changed event.
		/// </summary>
		protected virtual void OnChanged()
		{
			if (Changed != null)
				Changed(this, new EventArgs());
		}
		#endregion

		/// <summary>
		/// Captures the current name at construction as the undo target. Unlike the list variable
		/// commands, nothing can cancel a rename, so CanUndo, CanRedo and ModifiesState always
		/// report true.
		/// </summary>
		class setNameCommand : IUndoableCommand
		{
			private string _oldName;
			private string _newName;
			private ProjectType _item;

			public setNameCommand(string newValue, ProjectType item)
			{
				_oldName = item.Name;
				_newName = newValue;
				_item = item;
			}

			#region IUndoableCommand Members

			public bool CanUndo()
			{
				return true;
			}

			public void Undo()
			{
				// Writes the field directly, so undo does not go back through the setter and push
				// another command.
				_item._name = _oldName;
				_item.OnChanged();
			}

			public bool CanRedo()
			{
				return true;
			}

			public void Redo()
			{
				Execute();
			}

			#endregion

			#region ICommand Members

			public void Execute()
			{
				_item._name = _newName;
				_item.OnChanged();
			}

			public bool ModifiesState
			{
				get { return true; }
			}

			#endregion
		}
	}
}
