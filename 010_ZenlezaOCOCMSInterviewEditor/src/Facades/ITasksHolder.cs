/*
 * Exposes a non-generic list of tasks held by the implementer.
 */
namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
    using System.Collections;

    public interface ITasksHolder
    {
        IList Tasks { get; }
    }
}
