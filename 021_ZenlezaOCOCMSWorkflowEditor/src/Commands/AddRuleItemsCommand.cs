using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.WorkflowEditor.Commands
{
	/// <summary>
	/// Appends purposes dropped on a purpose rule item to its children, each joined by a separator
	/// of the dropped operator.
	/// </summary>
	public class AddRuleItemsCommand : ICommand
	{
		private readonly IRuleItem _target;
		private readonly PurposeDropArgs _args;

		public AddRuleItemsCommand(IRuleItem target, PurposeDropArgs args)
		{
			_target = target;
			_args = args;
		}

		public void Execute()
		{
			foreach (string name in _args.PurposeNames)
			{
				_target.Children.Add(new RuleItem(name, name), new RuleItemSeparator(_args.OperatorName, _args.OperatorName));
			}
		}

		public bool ModifiesState
		{
			get { return true; }
		}
	}
}
