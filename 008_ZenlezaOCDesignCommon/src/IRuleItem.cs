using System;

namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Represents an item of a rule, which may contain child items.
	/// </summary>
	public interface IRuleItem {
		string Name { get; set; }
		string Value { get; set; }
		RuleItemCollection Children { get; }
		/// <summary>
		/// Parent is settable, so moving an item between Children collections must keep Parent in
		/// step with it.
		/// </summary>
		IRuleItem Parent { get; set; }
		bool CanHaveChildren { get; }
		bool IsRemovable { get; }
		bool Negate { get; set; }
		bool TreatAsGroup { get; set; }
		bool ShowSubExpressionForName { get; set; }

		string ToRuleText();

		event EventHandler Changed;

		IRuleItem CloneWithoutChildren();
		void Load( IRuleItem item );
	}
}
