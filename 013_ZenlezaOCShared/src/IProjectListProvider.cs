/*
 * Lists projects, questionnaires and scripts as descriptor arrays, DataTables or XML. The columns
 * come from column names plus project variable names, and the rows are narrowed by filters.
 */
namespace Zenleza.OC.Shared
{
	#region Using directives.

	using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Xml;

	using Zenleza.OC.Shared.ProjectSearcher;

	#endregion

	#region Summary
	/// <summary>
	/// Extracts and lists specified columns and rows based on filters defined
    /// in xml files stored in \OC\Conf\Project_Filter_Xml\
    /// </summary>
    /// <see cref="ColumnFilter">
    /// </see>
    /// <see cref="QueryFilter">
    /// </see>
	#endregion	
	public interface IProjectListProvider : IDisposable
	{
		#region Public methods

		#region Entrypoints using ProjectDescriptor
		/// <summary>
		/// The user is identified by a long id here.
		/// </summary>
		ProjectDescriptor[] GetDescriptorsForProjectIDs(long userId, string projectType);
		#endregion

		#region Entrypoints using ResourceDescriptor

		IEnumerable<ResourceDescriptor> GetProjectQuestionnaires(string domain, object projectId);
		ResourceDescriptor[] GetProjects(string domain, string searchString);
		/// <summary>
		/// This overload extends the search string with the metaData and metadataFilters arrays.
		/// </summary>
		ResourceDescriptor[] GetProjects(string domain, string searchString, string[] metaData,
			string[] metadataFilters);
		ResourceDescriptor[] GetScripts(string domain);
		ResourceDescriptor[] GetQuestionnaires(string domain, string searchString);
		ResourceDescriptor[] GetQuestionnaires(string domain, string searchString,
			string[] metaData, string[] metadataFilters);
		#endregion
		

		/// <summary>
		/// Takes its filter as a QueryStatementWrapper, where BuildList takes an array of
		/// ColumnFilter.
		/// </summary>
		DataTable BuildListByProperties(string[] columnNames, string[] projectVariableNames,
			QueryStatementWrapper wrapper);
		DataTable BuildList(string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters);
		/// <summary>
		/// userId is an int here but a long in GetProjectsPerUser and GetDescriptorsForProjectIDs,
		/// so a long id must be narrowed before this call.
		/// </summary>
		DataTable GetPendingList(int userId, string[] columnNames, string[] projectVariableNames,
			ColumnFilter[] filters);
		DataTable GetProjectsPerUser(long userId, string[] columnNames, string[] projectVariableNames,
			ColumnFilter[] filters);
        /// <summary>
        /// Reads its request from InputCommand and OutputCommand and returns the result as a
        /// string.
        /// </summary>
        string GetEndUserProjects(XmlElement InputCommand, XmlElement OutputCommand, string projectType, string variableColumns);
		/// <summary>
		/// Returns the list as a string. The overload below instead appends to the root element the
		/// caller passes in, filtered by projectTypes.
		/// </summary>
		string GetProjectListXml(string logonType);
		void GetProjectListXml(string logonType, string[] projectTypes, XmlElement root);		
		#endregion
	}
}
