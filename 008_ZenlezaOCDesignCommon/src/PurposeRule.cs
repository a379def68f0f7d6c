/*
 * Holds the root of a rule item tree and renders it as trimmed rule text, or empty text when no
 * root is set.
 */
using System;

namespace Zenleza.OC.Design.Common
{
	public class PurposeRule
	{
		protected IRuleItem _rootItem;
		
		public virtual IRuleItem RootItem
		{
			get{return _rootItem;}
			set
			{
				if(value == _rootItem)
					return;
				_rootItem = value;
			}
		}

		public virtual string ToRuleText()
		{
			if(_rootItem == null)
				return string.Empty;
			return _rootItem.ToRuleText().Trim();
		}
	}
}
