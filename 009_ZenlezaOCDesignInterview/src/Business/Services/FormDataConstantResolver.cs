/*
 * Builds FormData names of the form "OC_Q_{formId}_{kind}", adding "_Part_{partName}" when a part
 * name is given; null and empty part names are treated alike. GetSignExportName uses the aggregate
 * pattern with the activity's unique id as the part.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Services {

    /// <summary>
    /// Provides the FormData names used for the OC standard activites
    /// </summary>
    public static class FormDataConstantResolver {
        /// <summary>
        /// Gets the FormData name of the sub-activity <c>activity</c> connected to the <c>ISigningWorkflowNodeAdapter</c>
        /// </summary>
        /// <param name="activity">Activity to get the parent <c>ISigningWorkflowNodeAdapter</c> from</param>
        /// <returns>FormData name of the signing</returns>
        public static string GetSignExportName(IDataSubmittionActivity activity, ITransaction transaction) {
            if (activity == null) {
                throw new ArgumentNullException("activity");
            }

            // A null or empty UniqueID is rejected because it would give the name without a part
            // suffix; transaction is not checked, and a null one throws NullReferenceException
            // when FormId is read.
            if (activity.UniqueID == null || activity.UniqueID == string.Empty) {
                throw new ArgumentException("activity must have a unique id");
            }

            // FormId 12 with UniqueID "a7" gives "OC_Q_12_Agg_Part_a7".
            return GetAggregateFormDataName(transaction.FormId.ToString(), activity.UniqueID);
        }

        /// <summary>
        /// For formId "12", part "A" gives "OC_Q_12_XML_Part_A", and a null or empty part gives
        /// "OC_Q_12_XML"; the methods below follow the same rule.
        /// </summary>
        public static string GetAfterburnerFormDataName(string formId, string partName) {
            return string.Format("OC_Q_{0}_XML{1}", formId, partName != null && !partName.Equals(string.Empty) ? ("_Part_" + partName) : string.Empty);
        }

        public static string GetSignDataFormDataName(string formId, string partName) {
            return string.Format("OC_Q_{0}_Sign{1}", formId, partName != null && !partName.Equals(string.Empty) ? ("_Part_" + partName) : string.Empty);
        }

        public static string GetReceiptFormDataName(string formId, string partName) {
            return string.Format("OC_Q_{0}_Receipt{1}", formId, partName != null && !partName.Equals(string.Empty) ? ("_Part_" + partName) : string.Empty);
        }

        /// <summary>
        /// Has no part variant: the result is always "OC_Q_{formId}_AggReceipt".
        /// </summary>
        public static string GetAggReceiptFormDataName(string formId) {
            return string.Format("OC_Q_{0}_AggReceipt", formId);
        }

        public static string GetAggregateFormDataName(string formId, string partName) {
            return string.Format("OC_Q_{0}_Agg{1}", formId, partName != null && !partName.Equals(string.Empty) ? ("_Part_" + partName) : string.Empty);
        }

        public static string GetXsltReceiptFormDataName(string formId, string partName) {
            return string.Format("OC_Q_{0}_XsltReceipt{1}", formId, partName != null && !partName.Equals(string.Empty) ? ("_Part_" + partName) : string.Empty);
        }

    }
}
