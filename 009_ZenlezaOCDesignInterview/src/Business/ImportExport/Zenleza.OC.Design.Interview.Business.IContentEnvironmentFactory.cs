using Zenleza.OC.Design.Interview.Business.Templates;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
	/// <summary>
	/// Factory object handling import and export between content environments
	/// </summary>
	public interface IContentEnvironmentFactory
	{
		/// <summary>
		/// Returns an instance of the specified content environment
		/// </summary>
		/// <typeparam name="TItemType">The type of content item stored in the content environment</typeparam>
		/// <param name="contentId">The required content environment</param>
		/// <returns>An instance of the content environment</returns>
		IContentEnvironment<TItemType> Get<TItemType>(ContentId contentId);

		IContentEnvironment<IRootnode> Get(string name);
        IContentEnvironment<TItemType> Get<TItemType>(string name);

		/// <summary>
		/// Creates a new content environment from the given server connection
		/// </summary>
		/// <param name="serverName"></param>
		/// <param name="credentials"></param>
		/// <returns></returns>
		IContentEnvironment<IRootnode> Create(string serverName, Common.Credentials credentials);

		/// <summary>
		/// Maps a location string to the name of an environment; returns only the name, not an
		/// environment.
		/// </summary>
		string GetEnvironmentName(string location);

		IContentEnvironment<IRootnode> Create(string filename, ContentId iNodeId);

		/// <summary>
		/// Returns a nullable value, so callers must handle the case where no location is known.
		/// </summary>
		ContentEnvironmentFactory.Location? GetLocation(ContentId contentId);

		/// <summary>
		/// Gets the default project template given the current culture.
		/// If no project template is registered for the culture, the 
		/// English (US) (en-US) template is used.
		/// </summary>
		/// <param name="culture">Current culture</param>
		/// <returns>The template content environment</returns>
		TemplateContentEnvironment GetDefaultProjectTemplate(System.Globalization.CultureInfo culture);
	}
}
