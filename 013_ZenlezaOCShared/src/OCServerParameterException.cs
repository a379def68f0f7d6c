using System;

namespace Zenleza.OC.Shared
{
  /// <summary>
  /// Used to represent exceptions that are reported by Project Platform 
  /// server parameters.
  /// </summary>
  public class OCServerParameterException : Exception
  {
    /// <summary>
    /// Initializes a new instance with the given error message.
    /// </summary>
    public OCServerParameterException(string message)
      : base(message) { }
  }
}
