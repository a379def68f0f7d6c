using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
namespace Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities
{
    /// <summary>
    /// Commit transaction activity that commits the formdata of its parent transaction.
    /// </summary>
    public interface ICommitTransactionActivity : IActivity
    {
        /// <summary>
        /// Gets the Xml export name in a valid format to use in a file!
        /// </summary>
        /// <returns></returns>
        string GetFinalXmlExportName();
    }
}
