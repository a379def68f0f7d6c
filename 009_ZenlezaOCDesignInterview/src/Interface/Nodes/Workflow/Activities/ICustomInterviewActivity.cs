using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities
{
    /// <summary>
    /// Custom interview activity that collects custom data that is added to an xml formdata file.
    /// </summary>
    public interface ICustomInterviewActivity : IDataCollectionActivity, IFormdataNode
    {
        /// <summary>
        /// Whether a button or link to allowing
        /// user to close this interview is auto generated.
        /// </summary>
        bool AttemptAutoClose { get; set; }
    }    
}
