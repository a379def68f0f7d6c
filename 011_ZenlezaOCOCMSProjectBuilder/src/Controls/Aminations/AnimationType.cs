/*
 * Defines animation synchronization choices and loop modes, including none, repeat and
 * bidirectional looping.
 */
namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.Aminations{
    public enum SynchronizationMode
    {
        None,
        Start,
        End,
        ResetToCurrent
    }

    public enum LoopMode
    {
        None,
        Repeat,
        Bidirectional
    }
}
