using System.Collections;

namespace Zenleza.OC.Core.SelfTest
{
    /// <summary>
    /// Contains self tests of the system
    /// </summary>
    public class SelfTests : ISelfTestComponent
    {
        /// <summary>
        /// Returns a new list on each call.
        /// </summary>
        public IList GetTests()
        {
            return new ArrayList() {new DatabaseTest()};
        }
    }
}
