using Zenleza.OC.Shared;

namespace Zenleza.OC.Security
{
    /// <summary>
    /// Thrown when a security token is well formed but no stored token matches it.
    /// </summary>
    public class InvalidTokenException : OCException
    {
        public InvalidTokenException()
            : base("The security token is not valid.")
        {
        }

        public InvalidTokenException(string message)
            : base(message)
        {
        }
    }
}
