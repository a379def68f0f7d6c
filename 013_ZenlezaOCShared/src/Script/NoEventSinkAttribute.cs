namespace Zenleza.OC.Shared.Script {

    /// <summary>
    /// Classes marked with this attribute will not be recognized as EventSinks and wired into events.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class NoEventSinkAttribute : System.Attribute {
    }
}
