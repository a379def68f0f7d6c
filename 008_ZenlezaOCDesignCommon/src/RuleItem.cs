/*
 * Represents one node of a rule tree: a leaf with a name and value, or a group whose children
 * alternate operands and separators. Its RuleItemCollection reshapes the tree on Add and Remove
 * and calls back into Load, CloneWithoutChildren and TreatAsGroup, while ToRuleText recurses
 * through the children to build the expression text. Each setter ignores an unchanged value and
 * otherwise raises Changed.
 */
using System;
using System.Text;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Common
{
	public class RuleItem : IRuleItem
	{
		protected RuleItemCollection _children;    
		protected bool _disableEvents;
		protected string _groupName;
		protected bool _isGroup;
		protected string _name;
    	protected bool _negate;
		protected IRuleItem _parent;
		protected bool _showSubExpr;
		protected string _value;
		
		public RuleItem(string name, string value) : this(name, value, false) {}
		public RuleItem(string name, string value, bool treatAsGroup)
		{
			_name = name;
			_value = value;
			_isGroup = treatAsGroup;
			_children = new RuleItemCollection(this);
			_groupName = ResourceFacade.Instance.GetString("name_purpose_rule_group");
		}
		
		/// <summary>
		/// A leaf gives its name with a "Not " prefix when negated; a node with children gives the
		/// group caption, or its full rule text when ShowSubExpressionForName is set, with no
		/// prefix because ToRuleText already writes "Not (".
		/// </summary>
		public virtual string Name
		{
			get
			{
				string negate = string.Empty;
				if(_negate) negate = "Not ";
				if(_children.Count < 1)
					return negate + _name;
				return getGroupName(!_showSubExpr);
			}
			set
			{
				if(value == _name)
					return;
				_name = value;
				this.OnChanged();
			}
		}

		public virtual string Value
		{
			get
			{
				if(_children.Count == 0)
				{
					if(_negate) return "Not " + _value;
					return _value;
				}
				return string.Empty;
			}
			set
			{
				if(value == _value)
					return;
				_value = value;
				this.OnChanged();
			}
		}

		public virtual RuleItemCollection Children
		{
			get{return _children;}
		}

		public virtual IRuleItem Parent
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

		public virtual string ToRuleText()
		{
			if(_children.Count < 1)
				return this.Value;
			else
			{
				StringBuilder sb = new StringBuilder();
				// Only nested or negated groups are put in parentheses, so the root gives "A AND B",
				// a child group gives "(A AND B)" and a negated group gives "Not (A AND B)".
				bool needsParentheses = (this.Parent != null) || _negate;
				if(_negate)
					sb.Append("Not ");
				if(needsParentheses)
					sb.Append("(");


				// Each child is padded with a space on both sides so operands and separators never
				// touch; the replacements below strip the padding next to parentheses and collapse
				// the double spaces between neighbours, so " A  AND  B " becomes " A AND B ",
				// which PurposeRule then trims.
				foreach(IRuleItem child in _children)
				{
					sb.Append(" " +child.ToRuleText()+" ");
				}

				if(needsParentheses)
					sb.Append(")");


				sb.Replace("( ", "(");
				sb.Replace(" )", ")");
				sb.Replace("  "," ");


				return sb.ToString();
			}
		}
		[field:NonSerialized]
		public event EventHandler Changed;
		
		public virtual bool CanHaveChildren
		{
			get{return true;}
		}
		public virtual bool IsRemovable
		{
			get{return (_parent != null);}
		}
		public virtual bool Negate
		{
			get{return _negate;}
			set
			{
				if(value == _negate)
					return;
				_negate = value;
				OnChanged();
			}
		}
		public virtual IRuleItem CloneWithoutChildren()
		{
			IRuleItem clone = new RuleItem(_name, _value);
			clone.Negate = _negate;
			clone.Parent = _parent;
			return clone;
		}

		/// <summary>
		/// Copies name, value and negation from another item; for a negated source, Negate is
		/// cleared while reading so Name and Value come back without the "Not " prefix, then set
		/// again so the source ends as it started.
		/// </summary>
		public void Load(IRuleItem item)
		{
			if(item.Negate)
			{
				item.Negate = false;
				_value = item.Value;
				_name = item.Name;
				_negate = true;
				item.Negate = true;
			}
			else
			{
				_value = item.Value;
				_name = item.Name;
				_negate = false;
			}
			OnChanged();
		}

		public bool TreatAsGroup
		{
			get{return _isGroup;}
			set
			{
				if(value == _isGroup)
					return;
				_isGroup = value;
				// With grouping off, a list that begins with a separator would start with an
				// operator, so a childless copy of this item is put in front as the first operand.
				if(!_isGroup && _children.Count > 0 && _children[0] is IRuleItemSeparator)
					_children.Insert(0, this.CloneWithoutChildren());
				OnChanged();
			}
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

		protected virtual string getGroupName(bool useDefault)
		{
			if(useDefault)
				return _groupName;
			return ToRuleText();
		}

	}
}
