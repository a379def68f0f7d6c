/*
 * Fixed AND operator node placed between operands in a RuleItemCollection; it reports constant
 * name, value and rule text, has no children and is never negated. The name, value, negation,
 * grouping and Load members throw NotSupportedException, so only Parent and
 * ShowSubExpressionForName can change, each raising Changed.
 */
using System;

namespace Zenleza.OC.Design.Common
{
	public class RuleItemAnd : IRuleItem
	{
		/// <summary>
		/// Protected so a derived operator can swap the text in its constructor, as RuleItemOr
		/// does.
		/// </summary>
		protected string NAME_VALUE = "AND";
		protected IRuleItem _parent;
		protected bool _showSubExpr;
		
		public string Name
		{
			get{return NAME_VALUE;}
			set{throw new NotSupportedException("This item cannot be renamed");}
		}

		public string  Value
		{
			get{return NAME_VALUE;}
			set{throw new NotSupportedException("This item cannot have its value changed");}
		}

		public RuleItemCollection Children
		{
			// Each call returns a new empty collection, so Count is always zero and nothing added
			// to it is kept.
			get{return new RuleItemCollection(this);}
		}

		public IRuleItem Parent
		{
			get{return _parent;}
			set
			{
				if(value == _parent)
					return;
				_parent = value;
				this.OnChanged();
			}
		}

		public string ToRuleText()
		{
			return NAME_VALUE;
		}
		[field:NonSerialized]
		public event EventHandler Changed;
		
		public bool CanHaveChildren
		{
			get{return false;}
		}
		public bool IsRemovable
		{
			get{return (_parent != null);}
		}
		public bool Negate
		{
			get{return false;}
			set{throw new NotSupportedException("This item cannot be negated");}
		}
		public IRuleItem CloneWithoutChildren()
		{
			return new RuleItemAnd();
		}

		public void Load(IRuleItem item)
		{
			throw new NotSupportedException("This item does not support loading from another instance");
		}

		public bool TreatAsGroup
		{
			get{return true;}
			set{throw new NotSupportedException("This item is always treated as a group");}
		}

		public virtual bool ShowSubExpressionForName
		{
			get{return _showSubExpr;}
			set
			{
				if(value == _showSubExpr)
					return;
				_showSubExpr = value;
				OnChanged();
			}
		}

		protected virtual void OnChanged()
		{
			if(Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}
