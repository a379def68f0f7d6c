/*
 * Keeps an ordered list of commands alongside two lookups: each command's creator, and an optional
 * creator-qualified name mapped to the command's list position. Add and AddNamedCommand append to
 * the list, and Remove takes a command out only for its recorded creator, then renumbers the
 * stored named positions. GetCreatorCommands and GetNamedCommand read commands back by creator or
 * by qualified name.
 */
using System;
using System.Collections;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Summary description for CommandCollection.
	/// </summary>
	public class CommandCollection : ReadOnlyCollectionBase
	{
		#region fields

		/// <summary>
		/// Maps each command to the creator passed to Add. It also serves as the duplicate check,
		/// and creators are matched by reference.
		/// </summary>
		protected Hashtable _commands = new Hashtable();
		/// <summary>
		/// Maps a creator-qualified name to the command's position in InnerList; a removal
		/// shifts the stored positions of later entries down to match.
		/// </summary>
		protected Hashtable _namedCommands = new Hashtable();

		#endregion

		#region properties

		public ICommand this[int index]
		{
			get { return (ICommand)this.InnerList[index]; }
		}

		#endregion

		#region methods

		public virtual int Add(ICommand item, object creator)
		{
			if (this._commands.ContainsKey(item)) {
				throw new ApplicationException("The specified command has already been added to the collection");
			}

			this._commands.Add(item, creator);
			return this.InnerList.Add(item);
		}

		public virtual int AddNamedCommand(ICommand item, object creator, string name)
		{
			string commandName;
			if (creator != null) {
				// The creator's ToString supplies the prefix. For example, a creator that prints
				// Editor and the name Save give the key Editor.Save, so GetNamedCommand must be
				// given the same creator to find the command again.
				commandName = creator + "." + name;
			}
			else {
				commandName = name;
			}

			int commandIdx = this.Add(item, creator);
			this._namedCommands.Add(commandName, commandIdx);
			return commandIdx;
		}

		public virtual ICommand GetNamedCommand(string name, object creator)
		{
			string commandName;
			if (creator != null) {
				commandName = creator + "." + name;
			}
			else {
				commandName = name;
			}

			if (this._namedCommands.ContainsKey(commandName)) {
				return this[(int)this._namedCommands[commandName]];
			}

			return null;
		}

		public virtual void Remove(ICommand item, object creator)
		{
			// A null creator, an unknown command or a different creator object (compared by
			// reference) leaves the collection unchanged.
			if (creator == null || !this._commands.ContainsKey(item) || this._commands[item] != creator) {
				return;
			}

			int idx = this.InnerList.IndexOf(item);
			if (idx >= 0) {
				// The loop walks a copy of the keys, which keeps the Hashtable from being
				// enumerated after it changes.
				ArrayList names = new ArrayList(this._namedCommands.Keys);
				foreach (string name in names) {
					int pos = (int)this._namedCommands[name];
					// Example: named commands sit at positions 0, 1 and 2. Removing position 1
					// drops its name and moves the name stored at 2 down to 1.
					if (pos == idx) {
						this._namedCommands.Remove(name);
					}
					else if (pos > idx) {
						this._namedCommands[name] = pos - 1;
					}
				}
			}

			this.InnerList.Remove(item);
			this._commands.Remove(item);
		}

		public virtual ICommand[] GetCreatorCommands(object creator)
		{
			ArrayList creatorcmds = new ArrayList();

			// Hashtable key order is unspecified, so the result need not follow insertion order. A
			// null creator matches commands that were added with a null creator.
			foreach (ICommand cmd in this._commands.Keys) {
				if (this._commands[cmd] == creator) {
					creatorcmds.Add(cmd);
				}
			}

			if (creatorcmds.Count > 0) {
				return (ICommand[])creatorcmds.ToArray(typeof(ICommand));
			}

			// Returns an empty array rather than null when no command matches.
			return ((ICommand[])Array.CreateInstance(typeof(ICommand), 0));
		}

		public bool Contains(ICommand item)
		{
			return this.InnerList.Contains(item);
		}

		#endregion
	}
}
