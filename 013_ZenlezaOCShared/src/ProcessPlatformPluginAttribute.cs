using System;

namespace Zenleza.OC.Shared
{
  /// <summary>
  /// Marks a Plugin as a plugin of the Process Platform.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class ProcessPlatformPluginAttribute : Attribute
  {
    /// <summary>
    /// Creates a new instance of the ProcessPlatformPluginAttribute class.
    /// </summary>
    public ProcessPlatformPluginAttribute()
    {
    }
  }
}
