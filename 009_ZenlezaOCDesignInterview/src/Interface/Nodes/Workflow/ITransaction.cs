using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Workflow
{
    /// <summary>
    /// Transaction node interface
    /// </summary>
    public interface ITransaction : IWorkflowNode, IDataSubmittionWorkflowNode, IFormdataNode
    {
        /// <summary>
        /// Gets all data submittion activites for the transaction.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IDataSubmittionActivity> GetDataSubmittionActivities();
    }
}
