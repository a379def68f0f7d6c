/*
 * Describes either the Key or the Value of a CustomDataItem as a string property, chosen by the
 * name this descriptor was given.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	using System;
	using System.ComponentModel;

	internal class CustomDesc : PropertyDescriptor
	{
		readonly CustomDataItem _customDataItem;

		public CustomDesc(CustomDataItem customDataItem, string name, Attribute[] attrs) 
			: base(name, attrs)
		{
			_customDataItem = customDataItem;
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override Type ComponentType
		{
			get { return typeof(CustomDataItem); }
		}

		public override object GetValue(object component)
		{
			// Only the exact name "Value" selects Value, and any other name reads and writes Key.
			// GetValue reads the stored item, while SetValue writes to the component that is
			// passed in.
			if (Name == "Value")
			{
				return _customDataItem.Value;
			}

			return _customDataItem.Key;
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(string); }
		}

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override void SetValue(object component, object value)
		{
			if (Name == "Value")
			{
				((CustomDataItem)component).Value = (string)value;
			}
			else
			{
				((CustomDataItem)component).Key = (string)value;
			}
		}
	}
}
