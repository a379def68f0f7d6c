/*
 * Exposes one CustomDataItem as a property named by its Key, so a property grid can show and edit
 * the item's Value. Edits run as a command on the command stack found from the collection's root,
 * and then the collection's type description is refreshed so the grid reloads it.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	using System;
	using System.ComponentModel;
	using Zenleza.OC.Design.Common.LegacyFramework;
	using Zenleza.OC.Design.Interview.Business.Commands;
	using Zenleza.OC.Design.Interview.Business.Services;
	using Attribute = System.Attribute;

	internal class CustomDataPropertyDescriptor : PropertyDescriptor
	{
		readonly CustomDataItem _customDataItem;

		public CustomDataPropertyDescriptor(CustomDataItem customDataItem, Attribute[] attrs) 
			: base(customDataItem.Key, attrs)
		{
			_customDataItem = customDataItem;
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override Type ComponentType
		{
			get { return null; }
		}

		public override object GetValue(object component)
		{
			return _customDataItem.Value;
		}

		public override string Description
		{
			get { return null; }
		}

		public override string Category
		{
			get { return string.Empty; }
		}

		public override string DisplayName
		{
			get { return _customDataItem.Key; }
		}

		public override bool IsReadOnly
		{
			get { return false; }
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
			var collection = (CustomDataCollection) component;

			// The command gets the item, the new value and the item's "Value" property, looked up
			// with the current value's runtime type, so the write happens when the command runs
			// rather than by direct assignment.
			ICommand command = new SetValueCommand(_customDataItem, value, _customDataItem.GetType().GetProperty("Value", PropertyType));

		    var root = (IServiceProvider)collection.Parent.FindRoot();
		    var commandStackService = (ICommandStackService)root.GetService(typeof(ICommandStackService));
            // If the root offers no ICommandStackService, this throws and the item keeps its old
            // value.
            if (commandStackService == null)
                throw new NotSupportedException("Cannot set the value of a node that does not have a command stack service.");

            commandStackService.CommandStack.Execute(command);
            TypeDescriptor.Refresh(collection);
		}

		public override Type PropertyType
		{
			// Taken from the runtime type of the current Value, so the item's Value must not be
			// null when the grid asks for this.
			get { return _customDataItem.Value.GetType(); }
		}
	}
}
