namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
    /// <summary>
    /// Workflow step that submits the data of its data-collection activities and can produce a
    /// receipt, sign data and an aggregate document.
    /// </summary>
    public interface IDataSubmitActivity : IDataSubmittionActivity
    {
    }
}
