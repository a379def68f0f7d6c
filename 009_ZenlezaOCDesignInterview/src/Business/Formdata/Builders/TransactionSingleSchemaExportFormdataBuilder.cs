/*
 * Supplies the single schema export base with the data collection steps of a transaction's data
 * submission steps, and decides when the default schema applies.
 */
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// The single schema of a transaction, covering the forms of all its data collection steps.
    /// </summary>
    internal class TransactionSingleSchemaExportFormdataBuilder : SingleSchemaExportFormdataBuilderBase<ITransaction>
    {
        public TransactionSingleSchemaExportFormdataBuilder(ITransaction node, IContentEnvironment<IContentItem> targetEnvironment)
            : base(node, targetEnvironment)
        {
        }

        protected internal override bool ShouldUseDefaultSchema()
        {
            // All is true for an empty sequence, so a transaction with no data collection steps
            // uses the default schema. So does a transaction whose steps all have no interview id
            // or a template id.
            return GetDataCollectionActivities().All(ca => ca.InterviewId == null || ca.InterviewId.IsTemplateId);
        }

        protected internal override IEnumerable<IDataCollectionActivity> GetDataCollectionActivities()
        {
            // This is the same de-duplicated flattening the transaction OIO assembler uses, so
            // both exports cover the same steps.
            return SubmitNode.GetDataSubmittionActivities().SelectMany(activity => activity.DataCollectionActivities).Distinct();
        }
    }
}
