/*
 * Menu item that carries an optional command, runs it when clicked and then reports the click,
 * with the command attached, through its own Click event. Every constructor funnels into the full
 * one, which sets merge behaviour, shortcut, text, image and child items and wires an optional
 * drop-down opening handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Summary description for CommandMenuItem.
	/// </summary>
	public class CommandMenuItem : ToolStripMenuItem
	{
		#region Constants

		private const int DEFAULT_MERGERORDER = 0;
		private const MergeAction DEFAULT_MERGETYPE = MergeAction.Append;
		private const Keys DEFAULT_SHORTCUT = Keys.None;

		#endregion

		#region Fields

		private readonly ICommand _command;

		#endregion

		public delegate void CommandMenuClickedEventHandler(Object sender, CommandEventArgs e);

		/// <summary>
		/// This event hides the inherited ToolStripItem.Click. Handlers attached through a
		/// CommandMenuItem reference receive CommandEventArgs, while handlers attached through a
		/// base reference are raised by base.OnClick.
		/// </summary>
		public event CommandMenuClickedEventHandler Click;


		public CommandMenuItem()
			: this(null, MergeAction.Append, DEFAULT_MERGERORDER, Keys.None, string.Empty, null, null, null, null)
		{

		}

		public CommandMenuItem(ICommand command)
			: this(command, DEFAULT_MERGETYPE, DEFAULT_MERGERORDER, DEFAULT_SHORTCUT, string.Empty, null, null, null, null)
		{

		}

		public CommandMenuItem(ICommand command, string text)
			: this(command, DEFAULT_MERGETYPE, DEFAULT_MERGERORDER, DEFAULT_SHORTCUT, text, null, null, null, null)
		{

		}

		public CommandMenuItem(ICommand command, string text, Keys shortCut, Image image)
			: this(command, DEFAULT_MERGETYPE, DEFAULT_MERGERORDER, shortCut, text, null, null, null, image)
		{

		}

		public CommandMenuItem(ICommand command, string text, ToolStripItem[] items)
			: this(command, DEFAULT_MERGETYPE, DEFAULT_MERGERORDER, DEFAULT_SHORTCUT, text, null, null, items, null)
		{

		}

		public CommandMenuItem(ICommand command, MergeAction mergeType, int mergeOrder, Keys shortCut, string text, EventHandler onPopUp, EventHandler onSelect, ToolStripItem[] items, Image image)
			: base(text, image, items)
		{
			this.MergeAction = mergeType;
			// The item name is taken from the display text, so items with equal text share a name.
			this.Name = text;
			this.MergeIndex = mergeOrder;
			this.ShortcutKeys = shortCut;
			_command = command;
			if (onPopUp != null)
			{
				this.DropDownOpening += onPopUp;
			}
		}

		public ICommand Command
		{
			get { return (_command); }
		}

		protected override void OnClick(EventArgs e)
		{
			// Base handlers run first, then the command, then this class's Click. A null command
			// skips only the Execute step.
			base.OnClick(e);
			if (_command != null)
			{
				this._command.Execute();
			}

			if (Click != null)
			{
				Click(this, new CommandEventArgs(_command));
			}
		}
	}
}
