/*
 * Holds an item together with a pending purpose rule text for it. The item is fixed once built,
 * while the rule can be replaced later.
 */
namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using System;
	
	using Zenleza.OC.Core;
	
	internal class PurposeRuleChangeItem
	{
		private ItemBase purposeRuleOwner;
		private string newPurposeRule;

		/// <summary>
		/// Throws if the owner is null. The rule text may be null.
		/// </summary>
		public PurposeRuleChangeItem(ItemBase purposeRuleOwner, string newPurposeRule)
		{
			if( purposeRuleOwner == null ) 
				throw new ArgumentNullException("purposeRuleOwner");
			
			this.purposeRuleOwner=purposeRuleOwner;
			this.newPurposeRule=newPurposeRule;
		}

		public ItemBase PurposeRuleOwner
		{
			get
			{
				return purposeRuleOwner;
			}
		}
		public string NewPurposeRule
		{
			get
			{
				return newPurposeRule;
			}
			set
			{
				newPurposeRule=value;
			}
		}

	}
}
