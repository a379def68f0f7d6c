namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// A group of activities inside a transaction.
    /// </summary>
    public interface IWorkflowGroup : IWorkflowItem
    {
    }
}
