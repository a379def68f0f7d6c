using System.Collections;

namespace Zenleza.OC.Core.SelfTest
{
    /// <summary>
    /// Object that infers that the class holds self test executing methods
    /// </summary>
    public interface ISelfTestComponent
    {
        /// <summary>
        /// Returns the self tests that this component provides.
        /// </summary>
        IList GetTests();
    }
}
