using System;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Serializable record describing one resource in search results. All fields are strings.
	/// </summary>
	[Serializable]
	public class ResourceDescriptor
	{
		/// <summary>
		/// Initializes a new instance of the ResourceDescriptor class.
		/// </summary>
		public ResourceDescriptor()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ResourceDescriptor class.
		/// </summary>
		public ResourceDescriptor(string name, string text, string description, Guid version, 
            string metadata, string type)
		{
			Name = name;
			Text = text;
			Description = description;
			// The Guid is stored in its default hyphenated text form. The parameterless
			// constructor leaves Version null.
			Version = version.ToString();
			Metadata = metadata;
			Type = type;
		}

		/// <summary>
		/// The parameter identifier.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Text to display in search results
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Descriptionto display in search results
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Metadata in search results
		/// </summary>
		public string Metadata { get; set; }

		/// <summary>
		/// Version of assembly
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// Type of entity the search worked with...
		/// </summary>
		public string Type { get; set; }
	}
}
