namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    /// <summary>
    /// Workflow step where a role signs the data of its data-collection activities.
    /// </summary>
    public interface ISigningActivity : IDataSubmittionActivity
    {
    }
}
