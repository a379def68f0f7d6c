using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Providers;


namespace Zenleza.OC.Design.Interview.Business.Nodes
{
  /// <summary>
  /// Create a new default namespace from a project
  /// </summary>
  internal static class NameSpaceCreateFromProject
  {
    /// <summary>
    /// Create a namespace
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="newValue">The namespace text.</param>
    /// <returns>The namespace uri.</returns>
    public static string GetNameSpaceUri(IProject project, object newValue)
    {
      string nameSpaceStr = (string)newValue;
      INamespaceProvider namespaceProvider;
      // A project with a last-used server resolves the namespace through its content environment's
      // service. Otherwise the default provider is used.
      if (project.LastUsedServer != null)
      {
        var contentEnvironment =
          ContentEnvironmentFactory.Instance.Get<IContentItem>(project.ContentId.GetContentEnvironmentName());
        namespaceProvider =
          (INamespaceProvider)contentEnvironment.GetService(typeof(INamespaceProvider));
      }
      else
      {
        namespaceProvider =
          NamespaceProviderFactory.Instance.GetDefault();
      }

    return namespaceProvider.GetNameSpaceUriFromString(nameSpaceStr);
    }
  }
}
