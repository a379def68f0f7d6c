/*
 * Gives questionnaire formdata builders a public, settable custom interview activity, stored by
 * the constructor, alongside the target content environment that is handed to the base
 * FormdataBuilder.
 */
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
	internal abstract class QuestionnaireFormdataBuilderBase : FormdataBuilder
	{
		public ICustomInterviewActivity Activity
		{
			get;
		    set;
		}

		protected QuestionnaireFormdataBuilderBase(ICustomInterviewActivity activity, IContentEnvironment<IContentItem> targetEnvironment)
			: base(targetEnvironment)
		{
		    Activity = activity;
		}
	}
}
