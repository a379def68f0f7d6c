namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// Builds a service address from a server name, "host" or "host:port", optionally with a
    /// scheme (http is the default), and the service resource.
    /// </summary>
    internal static class ServiceUrl
    {
        public static string Create(string server, string resource)
        {
            string baseUrl = server.Contains("://") ? server : "http://" + server;
            return baseUrl.TrimEnd('/') + "/" + resource;
        }
    }
}
