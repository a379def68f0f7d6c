using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities
{
    /// <summary>
    /// An activity that runs a server script.
    /// </summary>
    public interface IScriptActivity : IActivity
    {
    }
}
