// Part of the stand-in for the OC server's file repository web service: the answer of its Upload method.
namespace OcServer.Services
{
    /// <summary>
    /// Whether an upload replaced a file that was there before.
    /// </summary>
    public enum Warning
    {
        NoWarning,
        FileOverrideWarning,
    }
}
