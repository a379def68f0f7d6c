/*
 * Builds form data definitions for a workflow item, with one overload for each item kind. Each
 * overload is given the environment the content targets and a version provider.
 */
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
	public interface IFormdataFacade
	{
		/// <summary>
		/// Overloads are resolved at compile time. A caller that holds only a base interface must
		/// cast to the exact activity interface to reach the matching overload.
		/// </summary>
		IEnumerable<FormdataDefinition> CreateFormdata(IDataSubmitActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);

		IEnumerable<FormdataDefinition> CreateFormdata(IInfoPathActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);

		IEnumerable<FormdataDefinition> CreateFormdata(ICustomInterviewActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);

		IEnumerable<FormdataDefinition> CreateFormdata(ISigningActivity activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);

		IEnumerable<FormdataDefinition> CreateFormdata(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);

        /// <summary>
        /// This is a separate method from the transaction overload of CreateFormdata and is named
        /// for export connectors.
        /// </summary>
        IEnumerable<FormdataDefinition> CreateExportConnectorFormdata(ITransaction transaction, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider);
	}
}
