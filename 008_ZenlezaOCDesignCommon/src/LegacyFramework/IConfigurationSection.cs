using System.Collections.Specialized;
using System.Xml.Linq;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	/// <summary>
	/// Interface for the configuration section.
	/// </summary>
	public interface IConfigurationSection
	{
		/// <summary>
		/// Gets or sets xml element root.
		/// </summary>
		/// <value>
		/// The xml element root.
		/// </value>
		XElement XmlElementRoot {
			// The interface sets no rule for a null root, nor for when Children and Settings
			// reflect a newly set element; each implementation decides that.
			get;
			set;
		}
		
		/// <summary>
		/// Gets or sets true if using XElement; otherwise false. This is mainly for debugging.
		/// </summary>
		/// <value>
		/// True if this instance is use x element; otherwise, false.
		/// </value>
		bool IsUseXElement {
			// Being writable, this flag can change after the section is built; the interface does
			// not say whether values already read are affected.
			get;
			set;
		}
		
		/// <summary>
		/// Gets the configuration section collection of the parent configuration section.
		/// </summary>
		/// <returns>
		/// Configuration section collection that holds the all configuration sections.
		/// </returns>
		ConfigurationSectionCollection Children { get;}
		
		/// <summary>
		/// Gets the parent section.
		/// </summary>
		/// <returns>
		/// Configuration section.
		/// </returns>
		IConfigurationSection Parent { get;}
		
		/// <summary>
		/// Gets the name of the configuration section.
		/// </summary>
		/// <returns>
		/// The name of the configuration section.
		/// </returns>
		string SectionName { get;}
		
		/// <summary>
		/// Gets the configuration name and value pairs.
		/// </summary>
		/// <returns>
		/// Configuration name and value pairs.
		/// </returns>
		System.Collections.Specialized.NameValueCollection Settings { get;}
	}
}
