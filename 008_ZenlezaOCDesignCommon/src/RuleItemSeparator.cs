/*
 * Separator node that uppercases its name and value, cannot have children or be removed, and shows
 * negation as a trailing " Not", as in "AND Not".
 */
using System;

namespace Zenleza.OC.Design.Common
{
	public class RuleItemSeparator : RuleItem, IRuleItemSeparator
	{
		/// <summary>
		/// Name and value must not be null, since both are uppercased before the base constructor
		/// runs.
		/// </summary>
		public RuleItemSeparator(string name, string value) : base(name.ToUpper(), value.ToUpper()) {}
		public override bool CanHaveChildren
		{
			get{return false;}
		}
		public override bool IsRemovable
		{
			get{return false;}
		}
		public override string Value
		{
			get
			{
				if(_children.Count == 0)
				{
					if(_negate) return _value + " Not";
					return _value;
				}
				return string.Empty;
			}
			set
			{
				base.Value = value.ToUpper();
			}
		}

		public override string Name
		{
			get
			{
				if(_children.Count == 0)
				{
					if(_negate) return _name + " Not";
					return _name;
				}
				return string.Empty;
			}
			set
			{
				base.Name = value.ToUpper();
			}
		}
	}
}
