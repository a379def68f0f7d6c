/*
 * Supplies the OIO assembler base with the data collection steps of one data submission step. The
 * generated stylesheet and the export document list then cover exactly the forms that this step
 * submits.
 */
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// The OIO XML assembler of a data submission step, over the forms of the steps it submits.
    /// </summary>
    internal class DataSubmittionActivityOioAssemblerFormDataBuilder : OioAssemblerFormDataBuilderBase<IDataSubmittionActivity>
    {
        /// <summary>
        /// Passes forceAuto as false, so the step's own CreateOioXml and AutoGenerateOioXml
        /// settings decide what Build returns.
        /// </summary>
        public DataSubmittionActivityOioAssemblerFormDataBuilder(IDataSubmittionActivity activity, IContentEnvironment<IContentItem> targetEnvironment)
            : this(activity, targetEnvironment, false)
        {
        }

        public DataSubmittionActivityOioAssemblerFormDataBuilder(IDataSubmittionActivity activity, IContentEnvironment<IContentItem> targetEnvironment, bool forceAuto)
            : base(activity, targetEnvironment, forceAuto)
        {
        }

        protected override IEnumerable<IDataCollectionActivity> GetDataCollectionActivities()
        {
            // Distinct keeps a step that is listed twice from adding its form XML export document
            // twice.
            return SubmitNode.DataCollectionActivities.Distinct();
        }
    }
}
