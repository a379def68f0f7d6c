using System;
using System.Collections;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	/// <summary>
	/// A typed collection of Styles. 
	/// </summary>
	/// <remarks>
	/// Having a collection of styles facilitates easier Binding to list controls 
	/// like a <see cref="System.Windows.Forms.ComboBox"/>
	/// </remarks>
	public class StyleCollection : System.Collections.CollectionBase, ICollection
	{
		public Style this[int index] 
		{
			get 
			{
				return (Style) List[index];
			}
			set 
			{ 
				List[index] = value;
			}
		}

		public void CopyTo(Style[] array, int index)
		{
			((ICollection)this).CopyTo(array, index);
		}
		
		public int Add(Style value)
		{ 
			return List.Add(value);
		}
		
		public int IndexOf(Style value) 
		{ 
			return List.IndexOf(value);
		}
		
		public void Insert(int index, Style value) 
		{ 
			List.Insert(index, value);
		}
		
		public void Remove(Style value) 
		{ 
			List.Remove(value) ;
		}
		
		public bool Contains(Style value) 
		{ 
			return List.Contains(value);
		}
		
		protected override void OnInsert(int index, Object value) 
			// Use this when a Style is added.
		{
			// Exact type check, so a subclass of Style is rejected as well.
			if ( value.GetType() != typeof(Style) ) {
				throw new ArgumentException("value must be of type Style.", "value");
			}
		}
		
		protected override void OnRemove(int index, Object value) 
			// Use this when a Style is removed.
		{
			if ( value.GetType() != typeof(Style) ) {
				throw new ArgumentException(
					"value must be of type Style.", "value");
			}
		}
		
		protected override void OnSet(int index, Object oldValue, Object newValue) 
			// Use this when a Style is changed.
		{
			if ( newValue.GetType() != typeof(Style) ) {
				throw new ArgumentException(
					"newValue must be of type Style.", "newValue");
			}
		}
		
		/// <summary>
		/// Also runs on add, insert and set, so a null value throws a NullReferenceException from
		/// GetType before the ArgumentException.
		/// </summary>
		protected override void OnValidate(Object value) 
		{
			if (value.GetType() != typeof(Style) ) 
			{
				throw new ArgumentException("value must be of type Style.");
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this.List.CopyTo(array, index);
		}
	}
}
