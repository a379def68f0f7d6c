namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Class for custom types based on <see cref="CustomDataCollection"/>.
	/// </summary>
	internal class CustomDataCollectionTypeConverter : CollectionConverter
	{
		/// <summary>
		/// Converts to the specified destination type.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="culture">The culture.</param>
		/// <param name="value">The value.</param>
		/// <param name="destinationType">Type of the destination.</param>
		/// <returns>The converted string.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Ignores destinationType and shows an item by its Key, or an empty string when the
			// value is null. Any non-null value that is not a CustomDataItem throws
			// InvalidCastException.
			var item = (CustomDataItem) value;
			return item != null ? item.Key : string.Empty;
		}

		/// <summary>
		/// Returns whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="T:System.Type"></see> that represents the type you want to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Text entered in the grid is never parsed back into a collection.
			return false;
		}

		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, 
		/// using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="T:System.Type"></see> that represents the type you want to convert to.</param>
		/// <returns>True if this converter can perform the conversion.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// This claims only CustomDataCollection as a target, even though ConvertTo always
			// produces a string.
			return destinationType == typeof(CustomDataCollection);
		}
	}
}
