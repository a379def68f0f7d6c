// Part of the stand-in for the OC admin Transfer web service: a resource that DownloadResource is asked for.
namespace OcServer.Services
{
    /// <summary>
    /// One resource that DownloadResource is asked for.
    /// </summary>
    public class ResourceRequestDescriptor
    {
        public string ResourceType;
        public string ResourceName;
        public bool IncludeNestedResources;
    }
}
