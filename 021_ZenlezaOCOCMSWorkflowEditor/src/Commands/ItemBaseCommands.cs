/*
 * Undoable editing commands for workflow items, in three groups. Setters change text, description,
 * script references, planning reference and purpose rule; link commands add or remove predecessor,
 * successor and purpose links; clipboard commands copy, cut and paste. Setters capture the old
 * value in the constructor, and most Redo methods simply call Execute again. Link-removal commands
 * build a fresh link on Undo rather than reviving the deleted one, and the purpose-rule command
 * owns a list of purpose add/remove commands that it replays on Undo and Redo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using PurposeRuleParser = Zenleza.OC.Design.Common.PurposeRuleParser;
using Zenleza.OC.Core;
using Zenleza.OC.OCMS.WorkflowEditor.Exceptions;

using LocalizationFacade = Zenleza.OC.OCMS.Localization.ResourceFacade;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands {

	class SetItemBaseTextCommand: IUndoableCommand {
		private ItemBase _item;
		private string _newText;
		private string _oldText;

		/// <summary>
		/// The old text is read when the command is built, so a change made between construction
		/// and Execute would be lost on Undo.
		/// </summary>
		public SetItemBaseTextCommand(ItemBase item, string newText) {
			_item = item;
			_newText = newText;
			_oldText = item.Text;
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_item.Text = _oldText;
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_item.Text = _newText;
		}

		public bool ModifiesState {
			get { return true; }
		}
	}

	class SetItemBaseDescriptionCommand: IUndoableCommand {
		public SetItemBaseDescriptionCommand(ItemBase item, string newValue) {
			_item = item;
			_newValue = newValue;
			_oldValue = item.Description;
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_item.Description = _oldValue;
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_item.Description = _newValue;
		}

		public bool ModifiesState {
			get { return true; }
		}

		private ItemBase _item;
		private string _newValue;
		private string _oldValue;
	}

	class SetItemBaseScriptRefCommand: IUndoableCommand {
		/// <summary>
		/// Joins the scripts with "; " and prefixes "$" to each reference whose PropagateToChildren
		/// is set. For example, entries printing as a and b, with b propagated, give "a; $b".
		/// ConvertStringToScripts reads this format back.
		/// </summary>
		public static string ConvertStriptsToString(IEnumerable<Shared.ScriptReference> scripts) {
			return string.Join("; ",	scripts.Select(t => t.PropagateToChildren ? "$" + t.ToString() : t.ToString()).ToArray());
		}

		/// <summary>
		/// Clears the list and rebuilds it from a semicolon-separated string. Entries are trimmed
		/// and blanks are dropped; a leading "$" is stripped and sets the second constructor
		/// argument to true. For "a; $ b; ;$" the result is a (false) and b (true), with the empty
		/// entry and the lone "$" skipped.
		/// </summary>
		public static void ConvertStringToScripts(string scriptsString, IList<Shared.ScriptReference> scriptReferences) {
			scriptReferences.Clear();
			foreach (string scriptFilename in scriptsString.Split(new char[] { ';' })) {
				string filename = scriptFilename.Trim();
				if (filename.Length > 0) {
					bool isScriptReference = false;
					if (filename.StartsWith("$")) {
						isScriptReference = true;
						filename = filename.Substring(1, filename.Length - 1);
						filename = filename.Trim();
						if (filename.Length  < 1)
							continue;
					}
					scriptReferences.Add(new ScriptReferenceUncompiled(filename, isScriptReference));
				}
			}
		}

		public SetItemBaseScriptRefCommand(ItemBase item, string newValue) {
			_item = item;
			_newValue = newValue;
			// The old value is kept in string form so that Undo rebuilds the list through the same
			// parser as Execute.
			_oldValue = ConvertStriptsToString(item.Scripts);
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			ConvertStringToScripts(_oldValue, _item.Scripts);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			ConvertStringToScripts(_newValue, _item.Scripts);
		}

		public bool ModifiesState {
			get { return true; }
		}

		private ItemBase _item;
		private string _newValue;
		private string _oldValue;
	}

	class SetItemBasePlanningRefCommand: IUndoableCommand {
		public SetItemBasePlanningRefCommand(ItemBase item, string newValue) {
			_item = item;
			_newValue = newValue;
			_oldValue = item.PlanningRef;
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_item.PlanningRef = _oldValue;
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_item.PlanningRef = _newValue;
		}

		public bool ModifiesState {
			get { return true; }
		}

		private ItemBase _item;
		private string _newValue;
		private string _oldValue;
	}

	class SetItemBasePurposeRuleCommand: IUndoableCommand {
		private ItemBase _item;
		private string _newValue;
		private string _oldValue;

		/// <summary>
		/// Filled once by SyncPurposes on the first valid Execute. It stays null when the rule was
		/// invalid, and Undo and Redo then change only the rule string.
		/// </summary>
		private ArrayList addRemoveCmds = null;
		/// <summary>
		/// Set when the user declines to apply an invalid rule. Redo then does nothing, and callers
		/// can read the flag through Abort.
		/// </summary>
		private bool abort = false;
		public bool Abort { get { return abort; } }

		public SetItemBasePurposeRuleCommand(ItemBase item, string newValue) {
			_item = item;
			_newValue = newValue;
			_oldValue = item.PurposeRule;
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_item.PurposeRule = _oldValue;

			if (addRemoveCmds != null) {
				foreach (IUndoableCommand c in addRemoveCmds)
					c.Undo();
			}
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			if (abort)
				return;

			_item.PurposeRule = _newValue;

			if (addRemoveCmds != null) {
				foreach (IUndoableCommand c in addRemoveCmds)
					c.Redo();
			}
		}

		public void Execute() {
			PurposeRule rule = null;
			string[] purposeNames = null;
			// A rule is valid only if it parses and every purpose name it mentions is a key of the
			// owner project's purposes.
			bool valid = PurposeRuleParser.Instance.TryParse(_newValue, out rule, out purposeNames);
			if (valid) {
				foreach (string pn in purposeNames) {
					if (!_item.Owner.ProjectPurposes.ContainsKey(pn)) {
						valid = false;
						break;
					}
				}
			}
			if (!valid) {
				string warngingCaption = LocalizationFacade.Instance.GetMessage("SetItemBasePurposeRuleCommand.InvalidRule.Caption");
				string warningMessage = LocalizationFacade.Instance.GetMessage("SetItemBasePurposeRuleCommand.InvalidRule.Message");
				// An invalid rule is applied only if the user answers Yes. In that case the rule
				// text is stored but no purposes are synced.
				if (System.Windows.Forms.MessageBox.Show(WorkflowEditor.HostApp.GetMainForm(), warningMessage, warngingCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1) != System.Windows.Forms.DialogResult.Yes) {
					abort = true;
					return;
				}
			}
			_item.PurposeRule = _newValue;

			if (valid) {
				// SyncPurposes runs only once, so a second Execute reuses the commands computed
				// against the purposes as they were the first time.
				if (addRemoveCmds == null) {
					addRemoveCmds = new ArrayList();
					SyncPurposes();
				}
				foreach (ICommand c in addRemoveCmds)
					c.Execute();
			}
		}

		public bool ModifiesState {
			get { return true; }
		}

		/// <summary>Sync the item's purpose with the new purpose rule. This adds the necessary add/remove commands to the addRemoveCmds.</summary>
		private void SyncPurposes() {
			// represent the new set of purpose names that should be set on this item
			HybridDictionary newPurposeNamesDict = new HybridDictionary(true);
			foreach (string name in PurposeRuleParser.Instance.GetPurposeNames(_newValue))
				newPurposeNamesDict[name] = null;

			// check which of the existing purposes will have to be removed
			HybridDictionary existingPurposesDict = new HybridDictionary(true);
			// Add throws if two of the item's purposes share a name ignoring case.
			foreach (PurposeRef pref in _item.Purposes)
				existingPurposesDict.Add(pref.Purpose.Name, pref);

			// Both dictionaries ignore case, so names differing only in case count as the same.
			// For example, with existing purposes A and B and a rule naming b and C, A is removed,
			// C is added and B is kept.
			foreach (string name in existingPurposesDict.Keys) {
				if (!newPurposeNamesDict.Contains(name)) {
					RemoveItemBasePurposeCommand cmd = new RemoveItemBasePurposeCommand(_item, existingPurposesDict[name] as PurposeRef);
					addRemoveCmds.Add(cmd);
				}
			}

			// check which of the new purposes need to be added
			foreach (string name in newPurposeNamesDict.Keys) {
				if (!existingPurposesDict.Contains(name)) {
					// GetPurpose matches names case-insensitively and returns null when no project
					// purpose matches.
					Purpose newPurpose = GetPurpose(name);
					AddItemBasePurposeCommand cmd = new AddItemBasePurposeCommand(_item, newPurpose);
					addRemoveCmds.Add(cmd);
				}
			}
		}

		/// <summary>Get the purpose with the given name from the item's owner project</summary>
		private Purpose GetPurpose(string name) {
			foreach (Purpose p in _item.Owner.ProjectPurposes) {
				// Names are compared after ToLower, matching the case-insensitive dictionaries in
				// SyncPurposes; the first match wins.
				if (p.Name.ToLower() == name.ToLower())
					return p;
			}
			return null;
		}
	}

	/// <summary>
	/// Links the item to a predecessor through a new PredecessorRef. _ref is non-null exactly while
	/// the link made by this command exists, which is what CanUndo and CanRedo test.
	/// </summary>
	class AddItemBasePredecessorCommand: IUndoableCommand {
		private ItemBase _item;		
		private ItemBase _predecessor;
		private PredecessorRef _ref;

		public AddItemBasePredecessorCommand(ItemBase item, ItemBase predecessor) {
			_item = item;
			_predecessor = predecessor;
		}

		public bool CanUndo() {
			return _ref != null;
		}

		public void Undo() {
			_ref.Delete();
			_ref = null;
		}

		public bool CanRedo() {
			return _ref == null;
		}

		public void Redo() {
			Execute();
		}

		public void Execute(){
			_ref = new PredecessorRef();
			_ref.InitNew(_item, _predecessor);
		}

		public bool ModifiesState {
			get { return true; }
		}

		/// <summary>
		/// Changes nothing. It reports whether making _predecessor a predecessor of _item would
		/// close a cycle, so callers can test this before Execute.
		/// </summary>
		public bool WillCreateCircularDependency() {
			return Shared.ItemBaseNavigator.WillCreateCyclicDependencyIfAddingPredecessor(_item, _predecessor);
		}
	}

	/// <summary>
	/// Mirrors the predecessor command: the item becomes the predecessor of _successor. InitNew and
	/// the cycle check therefore receive the two items in swapped order.
	/// </summary>
	class AddItemBaseSuccessorCommand: IUndoableCommand {
		private ItemBase _item;
		private ItemBase _successor;
		private PredecessorRef _ref;

		public AddItemBaseSuccessorCommand(ItemBase item, ItemBase successor) {
			_item = item;
			_successor = successor;
		}

		public bool CanUndo() {
			return _ref != null;
		}

		public void Undo() {
			_ref.Delete();
			_ref = null;
		}

		public bool CanRedo() {
			return _ref == null;
		}

		public void Redo() {
			Execute();
		}

		public void Execute(){
			_ref = new PredecessorRef();
			_ref.InitNew(_successor, _item);
		}

		public bool ModifiesState {
			get { return true; }
		}

		public bool WillCreateCircularDependency() {
			return Shared.ItemBaseNavigator.WillCreateCyclicDependencyIfAddingPredecessor(_successor, _item);
		}
	}

	/// <summary>
	/// Deletes an existing link. Undo does not revive the deleted reference; it builds a new
	/// PredecessorRef between the same two items and keeps it in _ref, so a following Redo deletes
	/// that new link.
	/// </summary>
	class RemoveItemBasePredecessorCommand: IUndoableCommand {
		private Shared.IItemBase _item;
		private Zenleza.OC.Core.PredecessorRef _ref;
		private Shared.IItemBase _predecessor;
		private int _idx;

		public RemoveItemBasePredecessorCommand(ItemBase item, PredecessorRef reference) {
			_item = item;
			_ref = reference;
			_predecessor = reference.Predecessor;
			_idx = _item.Predecessors.IndexOf(_ref);
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_ref = new PredecessorRef();
			_ref.InitNew(_item, _predecessor);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_ref.Delete();
			_ref = null;
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}

	/// <summary>
	/// Same pattern for a successor link. Undo recreates the link with the successor first, as
	/// AddItemBaseSuccessorCommand does.
	/// </summary>
	class RemoveItemBaseSuccessorCommand: IUndoableCommand {
		private Shared.IItemBase _item;
		private Zenleza.OC.Core.PredecessorRef _ref;
		private Shared.IItemBase _successor;
		private int _idx;

		public RemoveItemBaseSuccessorCommand(ItemBase item, PredecessorRef reference) {
			_item = item;
			_ref = reference;
			_successor = _ref.Successor;
			_idx = _item.Successors.IndexOf(_ref);
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_ref = new PredecessorRef();
			_ref.InitNew(_successor, _item);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_ref.Delete();
			_ref = null;
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}

	class AddItemBasePurposeCommand: IUndoableCommand {
		private ItemBase _item;
		private Purpose _purpose;
		private PurposeRef _ref;

		public AddItemBasePurposeCommand(ItemBase item, Purpose purpose) {
			_item = item;
			_purpose = purpose;
		}

		public bool CanUndo() {
			return _ref != null;
		}

		public void Undo() {
			// The link is found by its purpose rather than by _ref, and is cleared from both the
			// item's list and the purpose's item list.
			foreach (PurposeRef pref in _item.Purposes) {
				if (pref.Purpose == _purpose) {
					_item.Purposes.Remove(pref);
					pref.Purpose.Items.Remove(pref);
					_ref = null;
					break;
				}
			}
		}

		public bool CanRedo() {
			return _ref == null;
		}

		public void Redo() {
			Execute();
		}

		/// <summary>
		/// Each Execute creates a new PurposeRef; CanRedo is true only after Undo has cleared _ref.
		/// </summary>
		public void Execute() {
			_ref = new PurposeRef();
			_ref.InitNew(_purpose, _item);
		}

		public bool ModifiesState {
			get { return true; }
		}
	}

	/// <summary>
	/// Execute detaches the reference from both the item's Purposes and the purpose's Items. Undo
	/// creates a new PurposeRef for the stored purpose instead of reattaching the old one, and Redo
	/// then removes that new reference.
	/// </summary>
	class RemoveItemBasePurposeCommand: IUndoableCommand {
		private ItemBase _item;
		private PurposeRef _ref;
		private int _idx;
		private Purpose _purpose;

		public RemoveItemBasePurposeCommand(ItemBase item, PurposeRef reference) {
			_item = item;
			_ref = reference;
			_purpose = (Purpose) reference.Purpose;
			_idx = _item.Purposes.IndexOf(_ref);
		}		

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_ref = new PurposeRef();
			_ref.InitNew(_purpose, _item);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_item.Purposes.Remove(_ref);
			_ref.Purpose.Items.Remove(_ref);
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}

	/// <summary>
	/// Only fills the clipboard, so ModifiesState is false and the command is not undoable.
	/// </summary>
	class CopyItemBaseCommand: ICommand {
		private ItemBase _item;
		public CopyItemBaseCommand(ItemBase item) {
			_item = item;
		}

		public void Execute() {
			ClipboardFacade.Instance.Copy(_item);
		}

		public bool ModifiesState {
			get {
				return false;
			}
		}
	}

	class CutItemBaseCommand: IUndoableCommand {
		private ItemBase _item;
		private ItemBase _parent;
		private int _idx;

		public CutItemBaseCommand(ItemBase item) {
			_item = item as ItemBase;
			_parent = (ItemBase)item.Parent;
			_idx = item.Parent.Children.IndexOf(item);
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			_parent.Children.Insert(_idx, _item);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			Execute();
		}

		public void Execute(){
			// The cut check runs on every Execute, including Redo. It throws CutException carrying
			// the description only when both caption and description are non-empty.
			OperationInfo operationInfo = ItemBaseOperationInfoFactory.Instance.CanCut(_item);
			if (!operationInfo.CanExecute) {
				if (operationInfo.Caption != string.Empty && operationInfo.Description != string.Empty) 
					throw new CutException(operationInfo.Description);
				else
					throw new CutException();
			}

			// The item is copied before it is removed, and Undo puts it back at the index captured
			// in the constructor.
			ClipboardFacade.Instance.Copy(_item);
			_parent.Children.Remove(_item);
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}

	class PasteItemBaseCommand: IUndoableCommand {
		private ItemBase _item;
		private ItemBase _target;
		/// <summary>
		/// Snapshots taken by Execute: purposes are keyed by object and roles by lower-cased name.
		/// </summary>
		private Hashtable _originalPurposes = new Hashtable();
		private Hashtable _originalRoles = new Hashtable();
		private Project _targetProject;

		public event EventHandler Executed;
		protected virtual void OnExecuted() {
			if (Executed != null)
				Executed(this, new EventArgs());
		}

		public PasteItemBaseCommand(ItemBase target) {
			_target = target;
			_targetProject = (Project)target.Owner;			
		}

		public bool CanUndo() {
			return true;
		}

		public void Undo() {
			if (_target is Project)
				_target.Children.Remove(_item);
			else
				_target.Children.Remove(_item);

			// Remove project purposes that were added while pasting.
			ArrayList purposesToDelete = new ArrayList();
			// Any purpose or role missing from the snapshot is treated as added by the paste.
			// These are collected first and removed only after the loop, because the project lists
			// are being enumerated meanwhile.
			foreach (Purpose p in _targetProject.ProjectPurposes) {
				if (!_originalPurposes.ContainsKey(p)) {
					purposesToDelete.Add(p);
				}
			}
			foreach (Purpose p in purposesToDelete)
				p.Delete();

			// Remove project roles that were added while pasting.
			purposesToDelete.Clear();
			// Roles match on lower-cased name, so a pasted role that differs only in case from an
			// existing one is kept.
			foreach (ProjectRole pr in _targetProject.Roles) {
				if (!_originalRoles.ContainsKey(pr.Name.ToLower())) {
					purposesToDelete.Add(pr);
				}
			}
			foreach (ProjectRole pr in purposesToDelete)
				_targetProject.Roles.Remove(pr);
		}

		public bool CanRedo() {
			return true;
		}

		public void Redo() {
			// Redo pastes the current clipboard content again and refreshes _item but not the
			// snapshots.
			_item = (ItemBase)ClipboardFacade.Instance.Paste(_target);
		}

		public void Execute() {
			// put purposes in hash to compare with after paste to see what was added
			foreach (Purpose p in _targetProject.ProjectPurposes) {
				_originalPurposes[p] = null;
			}
			foreach (ProjectRole pr in _targetProject.Roles) {
				_originalRoles[pr.Name.ToLower()] = null;
			}
			// now paste
			_item = (ItemBase)ClipboardFacade.Instance.Paste(_target);
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}
	}

	/// <summary>
	/// Copies the source to the clipboard and pastes it under the target in one step. Undo goes
	/// only to the paste part, because copying changes no state. Redo reruns both, refilling the
	/// clipboard from the source and adding to the paste's snapshots before pasting again.
	/// </summary>
	class CopyPasteItemBaseCommand: IUndoableCommand {
		public CopyPasteItemBaseCommand(ItemBase sourceItem, ItemBase target) {
			_copy = new CopyItemBaseCommand(sourceItem);
			_paste = new PasteItemBaseCommand(target);
		}

		public bool CanUndo() {
			return _paste.CanUndo();
		}

		public void Undo() {
			_paste.Undo();
		}

		public bool CanRedo() {
			return _paste.CanRedo();
		}

		public void Redo() {
			Execute();
		}

		public void Execute() {
			_copy.Execute();
			_paste.Execute();
		}

		public bool ModifiesState {
			get {
				return true;
			}
		}

		private CopyItemBaseCommand _copy;
		private PasteItemBaseCommand _paste;
	}
}
