/*
 * Decides for a data submission activity whether its schema export falls back to the default
 * schema, based on the distinct data collection activities read from SubmitNode.
 */
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
	internal class DataSubmittionActivitySingleSchemaExportFormdataBuilder : SingleSchemaExportFormdataBuilderBase<IDataSubmittionActivity>
	{
		public DataSubmittionActivitySingleSchemaExportFormdataBuilder(IDataSubmittionActivity node,
			Zenleza.OC.Design.Interview.Business.ImportExport.IContentEnvironment<Zenleza.OC.Design.Interview.Business.ImportExport.IContentItem>
				targetEnvironment)
			: base(
				node, targetEnvironment)
		{
		}

		protected internal override bool ShouldUseDefaultSchema()
		{
			// An empty list means the default schema. Otherwise every activity must have no
			// interview or a template interview id, so a single real interview id returns false.
			if (GetDataCollectionActivities().Any())
			{
				return
					GetDataCollectionActivities().All(
						ca => ca.InterviewId == null || ca.InterviewId.IsTemplateId);
			}
			return true;
		}

		protected internal override IEnumerable<IDataCollectionActivity> GetDataCollectionActivities()
		{
			return SubmitNode.DataCollectionActivities.Distinct();
		}
	}
}
