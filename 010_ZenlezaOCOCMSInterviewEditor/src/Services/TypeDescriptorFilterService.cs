using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
	/// <summary>
	/// There we can filter properties for selected in designer component(s)
	/// For example hide/show some properties
	/// </summary>
	public class TypeDescriptorFilterService : ITypeDescriptorFilterService
	{
		/// <summary>
		/// Every filter call asks this host for the component's designer, so it must be set before
		/// any filtering happens.
		/// </summary>
		private IDesignerHost _host;

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeDescriptorFilterService"/> class.
		/// </summary>
		/// <param name="host">IDesignerHost</param>
		public TypeDescriptorFilterService(IDesignerHost host)
		{
			_host = host;
		}

		#region ITypeDescriptorFilterService Members

		/// <summary>
		/// Takes a component and returns a dictionary containing the set of property descriptors for
		/// that component.By calling this method, a designer can participate
		/// in the definition of what component properties are exposed to TypeDescriptor.
		/// </summary>
		/// <param name="component">Component to change</param>
		/// <param name="properties">Component's properties</param>
		/// <returns>Returns true if properties was filtered otherwise false.</returns>
		public bool FilterProperties(IComponent component, IDictionary properties)
		{
			// A component with no designer, or whose designer is not an IDesignerFilter, is left
			// unfiltered and false is returned, which tells TypeDescriptor not to cache the
			// result.
			IDesigner designer = this._host.GetDesigner(component);
			if (designer is IDesignerFilter)
			{
				IDesignerFilter filter = designer as IDesignerFilter;
				// Pre runs before Post, as IDesignerFilter expects: Pre adds or removes entries,
				// and Post changes the entries that remain.
				filter.PreFilterProperties(properties);
				filter.PostFilterProperties(properties);
				// True lets TypeDescriptor cache the filtered set.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes a component and returns a dictionary containing the set of attributes for that component.
		/// </summary>
		/// <param name="component">Component to change</param>
		/// <param name="attributes">Component's attributes</param>
		/// <returns>Returns true if attributes was filtered otherwise false.</returns>
		public bool FilterAttributes(IComponent component, IDictionary attributes)
		{
			IDesigner designer = this._host.GetDesigner(component);
			if (designer is IDesignerFilter)
			{
				IDesignerFilter filter = designer as IDesignerFilter;
				filter.PreFilterAttributes(attributes);
				filter.PostFilterAttributes(attributes);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes a component and returns a dictionary containing the set of event descriptors for that component.
		/// </summary>
		/// <param name="component">Component to change</param>
		/// <param name="events">Component's events</param>
		/// <returns>Returns true if events was filtered otherwise false.</returns>
		public bool FilterEvents(IComponent component, IDictionary events)
		{
			IDesigner designer = this._host.GetDesigner(component);
			if (designer is IDesignerFilter)
			{
				IDesignerFilter filter = designer as IDesignerFilter;
				filter.PreFilterEvents(events);
				filter.PostFilterEvents(events);
				return true;
			}
			return false;
		}
		#endregion
	}
}
