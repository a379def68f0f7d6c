/*
 * Keeps registries of content environments, keyed case-insensitively by environment name, and
 * hands them out by the scheme prefix of that name: "http" for server environments, "file" for
 * single-file environments and "template" for per-culture project templates. Server environments
 * are built from an "Environment" configuration node fetched from the server, or from local
 * configuration when the server returns none. Each Create overload records the server name,
 * credentials or file name under the new environment's name, and GetLocation reads them back
 * later. Each registry is guarded by a lock on its own dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Configuration;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Templates;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
  public class ContentEnvironmentFactory : IContentEnvironmentFactory
  {
    #region Location class declaration
    public enum LocationType
    {
      Server,
      File
    }

    /// <summary>
    /// Immutable description of where content lives; only code in this assembly can build one with
    /// values, and a default instance has null name and credentials.
    /// </summary>
    public struct Location
    {
      #region Constructors
      internal Location(LocationType locationType, string locationName, Credentials credentials)
      {
        LocationType = locationType;
        Credentials = credentials;
        LocationName = locationName;
      }
      #endregion

      #region Public fields
      public readonly LocationType LocationType;
      public readonly string LocationName;
      public readonly Credentials Credentials;
      #endregion
    }
    #endregion

    /// <summary>
    /// Sets the shared instance before first use; the internal setter lets other code in this
    /// assembly replace it.
    /// </summary>
    static ContentEnvironmentFactory()
    {
      Instance = new ContentEnvironmentFactory();
    }

    public static IContentEnvironmentFactory Instance { get; internal set; }

    /// <summary>
    /// The name comes from the id's Location through the shared Instance, not this object; a null
    /// Location gives a null name, which the overload below rejects with ArgumentNullException.
    /// </summary>
    public IContentEnvironment<TItemType> Get<TItemType>(ContentId contentId)
    {
      return Get<TItemType>(contentId.GetContentEnvironmentName());
    }

    public IContentEnvironment<IRootnode> Get(string name)
    {
      return Get<IRootnode>(name);
    }

    public IContentEnvironment<TItemType> Get<TItemType>(string name)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }

      // Only these two item types are served; the casts through object below are needed because
      // the compiler cannot relate the concrete environment types to TItemType.
      if (typeof(TItemType) != typeof(IContentItem) && typeof(TItemType) != typeof(IRootnode))
      {
        throw new ArgumentException("Unsupported type argument");
      }

      string envType = name.Split(':')[0].ToLower();

      switch (envType)
      {
        case "template":
          // Template environments are found by a linear case-insensitive scan over the per-culture
          // cache, so they are found only after GetDefaultProjectTemplate has created one for some
          // culture.
          lock (_defaultTemplatesByCulture)
          {
            foreach (KeyValuePair<System.Globalization.CultureInfo, TemplateContentEnvironment> pair in _defaultTemplatesByCulture)
            {
              if (string.Equals(pair.Value.Name, name, StringComparison.InvariantCultureIgnoreCase))
              {
                return (IContentEnvironment<TItemType>)(object)pair.Value;
              }
            }
            return null;
          }
        case "http":
          lock (_serverEnvironments)
          {
            // An unregistered http or file name yields null, while an unknown scheme falls through
            // to the exception at the end.
            return _serverEnvironments.ContainsKey(name) ? (IContentEnvironment<TItemType>)(object)_serverEnvironments[name] : null;
          }
        case "file":
          lock (_fileEnvironments)
          {
            if (_fileEnvironments.ContainsKey(name))
            {
              SingleINodeFileSystemContentEnvironment fileEnvironment = _fileEnvironments[name];
              if (fileEnvironment != null)
              {
                // The file environment serves root nodes itself; content items come through the
                // wrapper it returns.
                return typeof(TItemType) == typeof(IRootnode) ? (IContentEnvironment<TItemType>)(object)fileEnvironment : (IContentEnvironment<TItemType>)(object)fileEnvironment.GetContentItemEnvironment();
              }
            }

            return null;
          }
      }

      throw new ArgumentException("Unknown content environment name " + name, "name");
    }

    /// <summary>
    /// The lock is held across the remote configuration call, so concurrent server creations run
    /// one after another. The environment is registered under its own Name rather than serverName,
    /// and a later Create with the same name replaces the earlier entries.
    /// </summary>
    public IContentEnvironment<IRootnode> Create(string serverName, string transport, int port, string accessConfigurationResource, Credentials credentials)
    {
      lock (_serverEnvironments)
      {
        OcRuntimeContentEnvironment environment;

        XmlNode serverNode = ServerConfigurationProvider.GetConfigurationFromServer("Environment", transport, serverName, port, accessConfigurationResource, credentials);
        environment = serverNode != null ? OcRuntimeContentEnvironmentXmlReader.Read(serverNode, serverName, credentials) : CreateDefaultSingleServerContentEnvironment(serverName, credentials);

        _serverEnvironments[environment.Name] = environment;
        _serverNames[environment.Name] = serverName;
        _credentials[environment.Name] = credentials;

        return environment;
      }
    }

    public IContentEnvironment<IRootnode> Create(string serverName, Credentials credentials)
    {
      // Transport, port and resource for the configuration request come from the
      // AccessConfigurationService entry in local configuration.
      ServerResourceConfigurationElement element = Configuration.Configuration.GetConfiguration().ServerResources.AccessConfigurationService;
      return Create(serverName, element.Transport, element.Port, element.Resource, credentials);
    }

    /// <summary>
    /// One template environment per culture is created lazily, always with the same template name,
    /// and reused afterwards.
    /// </summary>
    public TemplateContentEnvironment GetDefaultProjectTemplate(System.Globalization.CultureInfo culture)
    {
      lock (_defaultTemplatesByCulture)
      {
        TemplateContentEnvironment installedTemplates;
        if (!_defaultTemplatesByCulture.TryGetValue(culture, out installedTemplates))
        {
          installedTemplates = new TemplateContentEnvironment(@"default_3_3", culture);
          _defaultTemplatesByCulture.Add(culture, installedTemplates);
        }
        return installedTemplates;
      }
    }

    public string GetEnvironmentName(string location)
    {
      if (location == null)
      {
        throw new ArgumentNullException("location");
      }

      string locationType = location.Split(':')[0].ToLower();

      switch (locationType)
      {
        case "http":
          return new Uri(location.Split('+')[0]).GetLeftPart(UriPartial.Authority);
        case "file":
          return location.Split('+')[0];
        case "template":
          return location.Split('+')[0];
      }

      throw new ArgumentException("Unknown location " + location, "location");
    }

    /// <summary>
    /// Writing the environment name into the caller's id ties that id to this environment, so
    /// Get(ContentId) resolves it later; the assignment also raises the id's Changed event.
    /// </summary>
    public IContentEnvironment<IRootnode> Create(string filename, ContentId iNodeId)
    {
      lock (_fileEnvironments)
      {
        SingleINodeFileSystemContentEnvironment environment = new SingleINodeFileSystemContentEnvironment(filename, iNodeId);
        _fileEnvironments[environment.Name] = environment;
        _files[environment.Name] = filename;
        iNodeId.Location = environment.Name;

        return environment;
      }
    }


    /// <summary>
    /// Builds a server environment from local service settings alone, used when the server supplies
    /// no configuration node.
    /// </summary>
    private static OcRuntimeContentEnvironment CreateDefaultSingleServerContentEnvironment(string ocServerName, Credentials c)
    {
        var adminService = Configuration.Configuration.GetConfiguration().ServerResources.OcLoginService;
        var ocTransferService = Configuration.Configuration.GetConfiguration().ServerResources.OcTransferService;
        var scriptService = Configuration.Configuration.GetConfiguration().ServerResources.OcScriptsService;
        var exportService = Configuration.Configuration.GetConfiguration().ServerResources.ExportServerAdminService;
        var accessConfigurationService = Configuration.Configuration.GetConfiguration().ServerResources.AccessConfigurationService;
        var fileRepositoryService = Configuration.Configuration.GetConfiguration().ServerResources.FileRepositoryService;
        var ocFrontend = Configuration.Configuration.GetConfiguration().ServerResources.OcFrontend;

        var url = String.Concat(ocFrontend.Transport, "://", ocServerName, ":", ocFrontend.Port, (ocFrontend.Resource.StartsWith("/") ? ocFrontend.Resource : "/" + ocFrontend.Resource));

        var environment = new OcRuntimeContentEnvironment(ocServerName, url);

        var ocWsLocation = new OcWsContentLocation(ocServerName,
                                          adminService.Transport,
                                          adminService.Resource,
                                          adminService.Port,
                                          ocTransferService.Transport,
                                          ocTransferService.Resource,
                                          ocTransferService.Port);

        // This location is always built with plain http and no port, unlike the configured
        // services.
        var infoPathContentLocation =
            new InfoPathWsContentLocation("http://" + ocServerName);

        // Projects and questionnaires share one location but get separate stores.
        environment.AddContentStore(new RuntimeContentStore<OcWsContentLocation>(ContentTypeIds.Project, ocWsLocation, c));
        // Projects and questionnaires use the same location object and the same credentials.
        environment.AddContentStore(new RuntimeContentStore<OcWsContentLocation>(ContentTypeIds.Questionnaire, ocWsLocation, c));

        // Each web service is tied to one content type and uses the same credentials c.
        environment.AddWebService(
            new WsContentLocation(ocServerName, scriptService.Resource, scriptService.Port, scriptService.Transport), c, ContentTypeIds.Script);
        environment.AddWebService(
            new WsContentLocation(ocServerName, exportService.Resource, exportService.Port, exportService.Transport), c, ContentTypeIds.Formdata);
        environment.AddWebService(
            new WsContentLocation(ocServerName, accessConfigurationService.Resource, accessConfigurationService.Port,
                                    accessConfigurationService.Transport), c, ContentTypeIds.OcConfigXml);
        environment.AddWebService(
            new WsContentLocation(ocServerName, fileRepositoryService.Resource, fileRepositoryService.Port,
                                    fileRepositoryService.Transport), c, ContentTypeIds.FileRepositoryFile);
      environment.AddContentStore(new RuntimeContentStore<InfoPathWsContentLocation>(ContentTypeIds.InfoPath, infoPathContentLocation, c));

        return environment;
    }

    /// <summary>
    /// Keyed by environment name, ignoring case, and filled by the server Create; GetLocation reads
    /// it back.
    /// </summary>
    private readonly Dictionary<string, Credentials> _credentials = new Dictionary<string, Credentials>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Keyed by culture with the default CultureInfo equality.
    /// </summary>
    private readonly Dictionary<System.Globalization.CultureInfo, TemplateContentEnvironment> _defaultTemplatesByCulture = new Dictionary<System.Globalization.CultureInfo, TemplateContentEnvironment>();
    private readonly Dictionary<string, SingleINodeFileSystemContentEnvironment> _fileEnvironments = new Dictionary<string, SingleINodeFileSystemContentEnvironment>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds the file name given to the file Create, keyed by the environment name.
    /// </summary>
    private readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, OcRuntimeContentEnvironment> _serverEnvironments = new Dictionary<string, OcRuntimeContentEnvironment>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, string> _serverNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Returns null for an empty location and for template locations, and throws for unknown
    /// schemes.
    /// </summary>
    public Location? GetLocation(ContentId contentId)
    {
      if (contentId == null)
      {
        throw new ArgumentNullException("contentId");
      }

      if (string.IsNullOrEmpty(contentId.Location))
      {
        return null;
      }

      string locationName;
      LocationType locationType;
      Credentials credentials = null;

      string[] locationData = contentId.Location.Split(':');
      switch (locationData[0].ToLower())
      {
        case "http":
          lock (_serverEnvironments)
          {
            // These lookups throw KeyNotFoundException unless Create registered this server in
            // this factory instance.
            locationName = _serverNames[contentId.GetContentEnvironmentName()];
            locationType = LocationType.Server;
            credentials = _credentials[contentId.GetContentEnvironmentName()];
          }
          break;
        case "file":
          string[] locationValues =
            contentId.Location.Remove(0, 7).Split(new[] {'+'}, 2);
          locationName = locationValues.Length != 1 ? Path.Combine(Path.GetDirectoryName(locationValues[0]), locationValues[1]) : locationValues[0];
          locationType = LocationType.File;
          break;
        case "template":
          return null;
        default:
          throw new ArgumentException("Unknown location " + contentId.Location, "contentId");
      }

      // Credentials are set only for server locations and stay null for file locations.
      return new Location(locationType, locationName, credentials);
    }
  }
}
