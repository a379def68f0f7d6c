namespace Zenleza.OC.Shared
{

    /// <summary>
    /// Creates an ISecurityProvider based on the configured ISecurityProviderType.
    /// </summary>
    public interface ISecurityProviderFactory
    {
        /// <summary>
        /// Creates an ISecurityProvider based on the ISecurityProviderType setting
        /// </summary>
        /// <param name="server">The OC Server</param>
        /// <returns>A ISecurityProvider</returns>
        ISecurityProvider CreateProvider(IOCServer server);
    }
}
