using Xunit;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// The designer's singletons hold on to the first host of the process, so every test class
    /// that drives the host shares one.
    /// </summary>
    [CollectionDefinition("Host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }
}
