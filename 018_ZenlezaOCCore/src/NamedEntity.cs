/*
 * Adds a name, display text and description to an entity. Setting any of them raises
 * PropertyChanged with the property name, while Init and CopyFrom assign the fields without
 * notifying.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core
{
	[DebuggerDisplay("Type={this.GetType().Name} ID={this.ID} Name={_name}")]
	public abstract class NamedEntity : Entity, INamedEntity
	{
		private string _description;
		private string _name;
		private string _text;

		public override string ToString()
		{
			// Returns null when no name has been set.
			return _name;
		}

		/// <summary>
		/// Copies only the three name fields; the ID, monitor and subscriptions stay as they were.
		/// </summary>
		public virtual void CopyFrom(INamedEntity item)
		{
			_name = item.Name;
			_text = item.Text;
			_description = item.Description;
		}

		/// <summary>
		/// The internal constructor limits direct subclasses to this assembly.
		/// </summary>
		internal NamedEntity() { }

		internal void Init(string name, string text, string description)
		{
			_name = name;
			_text = text;
			_description = description;
		}

		[PropertyInfo("Name", PropertyType.DesignTime)]
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}

		[PropertyInfo("Text", PropertyType.DesignTime)]
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Text"));
			}
		}

		[PropertyInfo("Description", PropertyType.DesignTime)]
		public string Description
		{
			get { return _description; }
			set
			{
				_description = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Description"));
			}
		}
	}
}
