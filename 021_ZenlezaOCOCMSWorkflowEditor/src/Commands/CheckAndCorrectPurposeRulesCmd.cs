/*
 * Scans every item under a project for purpose rules that name purposes outside an allowed set. It
 * shows the proposed rule changes in a PurposeRuleChangeDialog and, on confirmation, applies each
 * change as a SetItemBasePurposeRuleCommand that it keeps for undo and redo. A CommandState value
 * records whether it ran, was undone, was cancelled in the dialog or threw. Callers such as a
 * purpose removal read that value after Execute to decide whether to go on.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using Zenleza.OC.Core;
using Zenleza.OC.Shared;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.OCMS.WorkflowEditor.Dialogs;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;
using PurposeRuleParser = Zenleza.OC.Design.Common.PurposeRuleParser;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	internal class CheckAndCorrectPurposeRulesCmd : IUndoableCommand
	{
		#region Constructors

		public CheckAndCorrectPurposeRulesCmd(Project project,CheckAndCorrectPurposeRulesCause cause) : 
			this(project, cause, null)
		{
			// empty
		}

		/// <summary>
		/// With allowedPurposes null, every current project purpose is allowed, so removedPurposes
		/// starts empty; with an array, each project purpose missing from it is seeded into
		/// removedPurposes.
		/// </summary>
		public CheckAndCorrectPurposeRulesCmd(     Project project, 
												   CheckAndCorrectPurposeRulesCause cause, 
												   Purpose[] allowedPurposes)
		{
			if (project == null)
			{
				throw new ArgumentNullException("project");
			}
			this.project = project;
			this.cause = cause;
			if (allowedPurposes == null)
			{
				this.allowedPurposes = GetAllowedPurposes(project);
			}
			else
			{
				this.allowedPurposes = GetAllowedPurposes(allowedPurposes);
			}
			this.removedPurposes = new StringCollection();
			foreach (Purpose p in project.ProjectPurposes)
			{
				if (!this.allowedPurposes.Contains(p.Name))
				{
					this.removedPurposes.Add(p.Name);
				}
			}
		}

		#endregion

		#region Properties
		private CommandState commandState = CommandState.NotExecuted;
		public CommandState CmdState
		{
			get 
			{
				return commandState;
			}
		}

		ArrayList undoableCommands = new ArrayList();
		public int ItemCount
		{
			get { return undoableCommands.Count; } 
		}

		public bool HasState(CommandState value)
		{
			return HasState(this, value);
		}

		/// <summary>
		/// True when every bit of state is also set in value; the first argument is the value
		/// tested and the second the flags looked for.
		/// </summary>
		public static bool HasState(CommandState value, CommandState state)
		{
			return ((state & value) == state);
		}

		public static bool HasState(CheckAndCorrectPurposeRulesCmd cmd, CommandState state)
		{
			return ((state & cmd.commandState) == state);
		}



		#endregion

		#region Privates

		private Project project;
		private HybridDictionary allowedPurposes;
		private StringCollection removedPurposes;

		private CheckAndCorrectPurposeRulesCause cause;

		/// <summary>
		/// Keys are purpose names; HybridDictionary.Add throws on a duplicate key, so names must be
		/// distinct.
		/// </summary>
		private static HybridDictionary GetAllowedPurposes(Project prj)
		{
			HybridDictionary result = new HybridDictionary( prj.ProjectPurposes.Count );
			foreach(Purpose p in prj.ProjectPurposes)
			{
				result.Add(p.Name, p);
			}
			return result;
		}

		private static HybridDictionary GetAllowedPurposes(Purpose[] allowedPurposes)
		{
			HybridDictionary result = new HybridDictionary();
			foreach(Purpose p in allowedPurposes)
			{
				result.Add(p.Name, p);
			}
			return result;
		}

		private void ProcessPurposeRule(ItemBase item, ArrayList affectedItems)
		{
			// Rule names that are not allowed are added to removedPurposes, which grows across the
			// whole scan, so each rewrite strips every name collected so far, not only this
			// rule's.
			string[] purposeNames = 
				PurposeRuleParser.Instance.GetPurposeNames(item.PurposeRule);
			bool hasRemovedPurpose = false;
			foreach(string name in purposeNames)
			{
				if (!allowedPurposes.Contains(name))
				{
					if (!removedPurposes.Contains(name))
					{
						removedPurposes.Add(name);
					}
					hasRemovedPurpose = true;
				}
			}
			if (hasRemovedPurpose)
			{
				string newItemPurposeRule =
					PurposeRuleParser.Instance.RemovePurposesFromRule(
																		 removedPurposes,
																		 item.PurposeRule
																	 );
				PurposeRuleChangeItem change = 
					new PurposeRuleChangeItem(item, newItemPurposeRule);

				affectedItems.Add( change );
			}

			// Children are handled after their parent, so affectedItems lists items in
			// depth-first, parent-first order.
			foreach(ItemBase child in item.Children)
			{
				ProcessPurposeRule(child, affectedItems);
			}
		}

		#endregion

		#region IUndoableCommand Members
		public bool CanUndo()
		{
			// commandState is passed as the second argument, so each test asks whether all bits of
			// commandState lie within the named flag.
			return 
				((HasState(CommandState.Executed, commandState)) 
				&& (!HasState(CommandState.Cancelled, commandState))
				&& (!HasState(CommandState.Failed, commandState))) ;
		}

		public void Undo()
		{
			if (!CanUndo())
			{
				return;
			}

			// Assigned rather than combined, so the Executed bit is dropped and CanRedo becomes
			// the test that applies.
			commandState = CommandState.Undone;

			try
			{
				foreach (IUndoableCommand cmd in undoableCommands)
				{
					cmd.Undo();
				}
			}
			catch (Exception)
			{
				commandState |= CommandState.Failed;
				throw;
			}
		}

		public bool CanRedo()
		{
			return 
				((HasState(CommandState.Undone, commandState)) 
				&& (!HasState(CommandState.Cancelled, commandState))
				&& (!HasState(CommandState.Failed, commandState))) ;
		}

		public void Redo()
		{
			if (!CanRedo())
			{
				return;
			}
			commandState = CommandState.Executed;
			foreach(IUndoableCommand cmd in undoableCommands)
			{
				cmd.Redo();
			}
		}

		#endregion

		#region ICommand Members
		public void Execute()
		{
			// Set before the scan, so a cancel or an exception leaves Executed combined with
			// Cancelled or Failed.
			commandState = CommandState.Executed;  

			try
			{
				// go to all items to check purpose rules
				ArrayList affectedItems = new ArrayList();
				foreach(ItemBase item in project.Children)
				{
					ProcessPurposeRule(item, affectedItems);
				}

				// With no affected items, no dialog is shown and the command ends with no child
				// commands, so Undo and Redo do nothing.
				if (affectedItems.Count > 0)
				{
					PurposeRuleChangeItem[] areas = (PurposeRuleChangeItem[])affectedItems.ToArray(typeof(PurposeRuleChangeItem));
					using (PurposeRuleChangeDialog dlg = new PurposeRuleChangeDialog(areas))
					{
						if (cause == CheckAndCorrectPurposeRulesCause.PurposeRuleCheck)
						{
							dlg.BannerText = ResourceFacade.Instance.GetMessage("WorkflowEditor.Dialogs.PurposeRuleChangeDialog.BannerText.RuleCheck");
						}
						else 
						{
							dlg.BannerText = ResourceFacade.Instance.GetMessage("WorkflowEditor.Dialogs.PurposeRuleChangeDialog.BannerText.DeletePurpose");
						}

						DialogResult ret = dlg.ShowDialog();
						if (ret == DialogResult.Cancel)
						{
							commandState |= CommandState.Cancelled;
							return;
						}
						// Each change is applied at once and recorded, so Undo and Redo replay
						// exactly the applied set.
						foreach (PurposeRuleChangeItem item in areas)
						{
							SetItemBasePurposeRuleCommand sippc = new SetItemBasePurposeRuleCommand( item.PurposeRuleOwner, item.NewPurposeRule);
							sippc.Execute();
							undoableCommands.Add(sippc);
						}
					}
				}
			}
			catch (Exception)
			{
				commandState |= CommandState.Failed;  
				throw;
			}
		}

		/// <inheritdoc/>
		public bool ModifiesState
		{
			get 
			{
				return true;
			}
		}
		#endregion
	}
}
