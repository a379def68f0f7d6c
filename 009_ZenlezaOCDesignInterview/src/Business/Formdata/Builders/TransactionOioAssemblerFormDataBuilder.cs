/*
 * Supplies the OIO assembler base with every data collection step reachable from a transaction's
 * data submission steps. One assembler then covers all the forms the transaction submits.
 */
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// The OIO XML assembler of a transaction, over the forms of all its data collection steps.
    /// </summary>
    internal class TransactionOioAssemblerFormDataBuilder : OioAssemblerFormDataBuilderBase<ITransaction>
    {
        /// <summary>
        /// Passes forceAuto as false, so the transaction's own OIO XML settings decide what Build
        /// returns.
        /// </summary>
        public TransactionOioAssemblerFormDataBuilder(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment)
            : this(transaction, targetEnvironment, false)
        {
        }

        public TransactionOioAssemblerFormDataBuilder(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment, bool forceAuto)
            : base(transaction, targetEnvironment, forceAuto)
        {
        }

        protected override IEnumerable<IDataCollectionActivity> GetDataCollectionActivities()
        {
            // SelectMany flattens the steps of each submission step in order, and Distinct drops a
            // step reached through more than one submission step, so its form export is added only
            // once.
            return SubmitNode.GetDataSubmittionActivities().SelectMany(activity => activity.DataCollectionActivities).Distinct();
        }
    }
}
