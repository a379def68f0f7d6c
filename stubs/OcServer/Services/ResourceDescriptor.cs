namespace OcServer.Services
{
    /// <summary>
    /// One stored resource as the Transfer service lists it.
    /// </summary>
    public class ResourceDescriptor
    {
        public string Name;
        public string Text;
        public string Description;
        public string Metadata;
        public string Version;
        public string Type;
    }
}
