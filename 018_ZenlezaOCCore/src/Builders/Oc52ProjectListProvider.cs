/*
 * Reads project, questionnaire and script listings from a database through LINQ to SQL data
 * contexts built over one injected connection, and turns the rows into descriptor arrays,
 * DataTables or XML. Each call opens its own context and reads the rows before that context is
 * disposed, except the questionnaire iterator, which keeps its context open while the caller
 * enumerates. The metadata overloads share one helper that parses a row's static-data XML, drops
 * rows whose values fail the regex filters and keeps only the requested keys. The anonymous
 * project-list path passes descriptors to a static XML writer. The connection is disposed with the
 * provider only when the constructor says so.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Xml;
using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.Shared;
using System.Globalization;
using Zenleza.OC.Shared.Util;
using System.Text.RegularExpressions;

namespace Zenleza.OC.Core.Builders
{
    internal class Oc52ProjectListProvider : IProjectListProvider, IDisposable
    {
        private readonly IDbConnection _connection;
        /// <summary>
        /// When true, Dispose also disposes the connection; when false, the caller keeps ownership
        /// and must dispose it.
        /// </summary>
        private readonly bool _disposeConnectionOnDispose;

        public Oc52ProjectListProvider(IDbConnection connection, bool disposeConnectionOnDispose)
        {
            _connection = connection;
            _disposeConnectionOnDispose = disposeConnectionOnDispose;
        }

        /// <summary>
        /// Each descriptor's Id is the workflow instance id, and Done is true only when the root
        /// activity's status is FinishedCertain.
        /// </summary>
        public ProjectDescriptor[] GetDescriptorsForProjectIDs(long userId, string projectType)
        {
            ProjectDescriptor[] result;

            using (var context = new ActivityDataContext(_connection))
            {
                // Keeps only root activities ("Core.Root") of workflows in which userId holds a
                // role. The project type is matched as plain text inside the CustomProperties XML,
                // so "Survey" looks for name="projecttype">Survey<. A null or empty type applies
                // no type filter.
                IQueryable<ProjectDescriptor> query =
                    from actInst in context.ActivityInstances
                    where
                        actInst.ActivityTemplate.ActivityClass.Name == "Core.Root" &&
                            //Since Invariant.Culture is not supported within LINQ to SQL we must do userid comparison inside of Sql
                            actInst.WorkflowInstance2.UserRole2s.Any(kk => kk.UserId == userId) &&
                        (string.IsNullOrEmpty(projectType) ||
                            actInst.ActivityTemplate.CustomProperties.Contains(string.Format("name=\"projecttype\">{0}<", projectType)))
                    select new ProjectDescriptorBuilder()
                    {
                        DateCreated = actInst.WorkflowInstance2.DateCreated,
                        CustomProperties = actInst.ActivityTemplate.CustomProperties,
                        Description = actInst.ActivityTemplate.Description,
                        Id = actInst.WorkflowInstanceId,
                        Name = actInst.ActivityTemplate.Name,
                        Status = actInst.Status,
                        Text = actInst.ActivityTemplate.Text,
                        Done = actInst.Status == ItemBaseStatus.FinishedCertain
                    }.ToProjectDescriptor();

                // ToArray runs the query while the context is open; returning the IQueryable would
                // defer execution until after the using block has disposed the context.
                result = query.ToArray();
            }

            return result;
        }

        /// <summary>
        /// This is an iterator, so the context is created on the first MoveNext and disposed when
        /// enumeration finishes or the enumerator is disposed, not when the method is called.
        /// </summary>
        public IEnumerable<ResourceDescriptor> GetProjectQuestionnaires(string domain, object projectId)
        {
            using (OCDataContext dc = new OCDataContext(_connection))
            {
                // The unboxing cast requires projectId to be a boxed long or null; a boxed int or
                // a string throws InvalidCastException.
                ISingleResult<GetWorkflowFormsResult> results = dc.GetWorkflowForms((long?)projectId);
                foreach (GetWorkflowFormsResult result in results)
                {
                    // Version is left null when the row has no version number.
                    yield return new ResourceDescriptor()
                    {
                        Description = result.QuestionnaireDescription,
                        Name = result.Name,
                        Text = result.QuestionnaireText,
                        Version = result.Version.HasValue ? 
                                    result.Version.ToString() : 
                                    null,
                        Type = "Questionnaire"
                    };
                }
            }
        } 

        public ResourceDescriptor[] GetProjects(string domain, string searchString)
        {
            ResourceDescriptor[] results;

            using (OCDataContext dc = new OCDataContext(_connection))
            {
                ISingleResult<GetPrivateWorkflowListResult> pResults = dc.GetPrivateWorkflowList(searchString);

                // The creation date, formatted with the invariant culture, serves as the version,
                // and the raw static-data XML is passed through unchanged as Metadata.
                results = (from result in pResults
                           select new ResourceDescriptor()
                           {
                               Name = result.WorkflowName,
                               Text = result.WorkflowText,
                               Description = result.WorkflowDescription,
                               Version = result.DateCreated.ToString(CultureInfo.InvariantCulture),
                               Metadata = result.StaticData,
                               Type = "Project"
                           }).ToArray();
            }

            return results;
        }

        /// <summary>
        /// Like the two-argument overload, but it can drop rows and trim their metadata through
        /// GetReturnMetadata.
        /// </summary>
        public ResourceDescriptor[] GetProjects(string domain, string searchString, string[] metaData, string[] metadataFilters)
        {
            List<ResourceDescriptor> results = new List<ResourceDescriptor>();

            using (OCDataContext dc = new OCDataContext(_connection))
            {
                ISingleResult<GetPrivateWorkflowListResult> pResults = dc.GetPrivateWorkflowList(searchString);

                foreach (GetPrivateWorkflowListResult result in pResults)
                {
                    var resultDescriptor = new ResourceDescriptor()
                    {
                        Name = result.WorkflowName,
                        Text = result.WorkflowText,
                        Description = result.WorkflowDescription,
                        Version = result.DateCreated.ToString(CultureInfo.InvariantCulture)
                    };

                    // With no requested keys, neither filtering nor trimming happens and Metadata
                    // stays unset.
                    if (metaData != null)
                    {
                        XmlDictionary returnMetadata;
                        // Rows whose static data fails any filter are skipped entirely.
                        if (!GetReturnMetadata(result.StaticData, metaData, metadataFilters, out returnMetadata))
                            continue;

                        // Metadata is set only when at least one requested key was found, so a row
                        // matching none of the keys keeps Metadata null.
                        if (returnMetadata.Count > 0)
                            resultDescriptor.Metadata = returnMetadata.Source;
                    }

                    resultDescriptor.Type = "Project";
                    results.Add(resultDescriptor);
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Only the script name and the "Script" type are filled in.
        /// </summary>
        public ResourceDescriptor[] GetScripts(string domain)
        {
            ResourceDescriptor[] results;

            using (OCDataContext dc = new OCDataContext(_connection))
            {
                ISingleResult<GetScriptsResult> pResults = dc.GetScripts();

                results = (from script in pResults
                           select new ResourceDescriptor()
                           {
                               Name = script.ScriptName,
                               Type = "Script"
                           }).ToArray();
            }

            return results;
        } 

        public ResourceDescriptor[] GetQuestionnaires(string domain, string searchString)
        {
            using (OCDataContext dc = new OCDataContext(_connection))
            {
                ISingleResult<Questionnaire_GetListResult> qResults = dc.Questionnaire_GetList(domain, searchString);

                // ToArray reads the stored procedure's results inside the using block, before the
                // context is disposed.
                var results = 
                    (from result in qResults
                     select new ResourceDescriptor(result.QuestionnaireName, result.QuestionnaireText, result.QuestionnaireDescription, result.QuestionnaireUid, result.Data, "Questionnaire"))
                        .ToArray();

                return results;
            }
        }

        public ResourceDescriptor[] GetQuestionnaires(string domain, string searchString, string[] metaData, string[] metadataFilters)
        {
            using (OCDataContext dc = new OCDataContext(_connection))
            {
                ISingleResult<Questionnaire_GetListResult> qResults = dc.Questionnaire_GetList(domain, searchString);

                var results =
                    from result in qResults
                    select new ResourceDescriptor(result.QuestionnaireName, result.QuestionnaireText, result.QuestionnaireDescription, result.QuestionnaireUid, result.Data, "Questionnaire");

                // With no requested keys, every row is returned unfiltered with its metadata
                // untouched.
                if (metaData == null) return results.ToArray();

                List<ResourceDescriptor> filteredResults = new List<ResourceDescriptor>();
                // Enumerating the deferred query runs the stored procedure; the loop reads it only
                // once.
                foreach (ResourceDescriptor result in results)
                {
                    XmlDictionary returnMetadata;
                    // The descriptor's current Metadata is treated as the static-data XML to
                    // filter on.
                    if (GetReturnMetadata(result.Metadata, metaData, metadataFilters, out returnMetadata))
                    {
                        // When none of the requested keys are found, the descriptor keeps its
                        // original Metadata.
                        if (returnMetadata.Count > 0)
                            result.Metadata = returnMetadata.Source;

                        filteredResults.Add(result);
                    }
                }

                return filteredResults.ToArray();
            }
        }

        public DataTable BuildListByProperties(string[] columnNames, string[] projectVariableNames, Shared.ProjectSearcher.QueryStatementWrapper wrapper)
        {
            throw new NotImplementedException();
        }

        public DataTable BuildList(string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters)
        {
            throw new NotImplementedException();
        }

        public DataTable GetPendingList(int userId, string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds one column named "ProjectId" with no type given, so it is a string column and
        /// each long id is stored as its string form, one row per workflow returned for the user.
        /// </summary>
        public DataTable GetProjectsPerUser(long userId, string[] columnNames, string[] projectVariableNames, ColumnFilter[] filters)
        {
            DataTable results = new DataTable();

            using (OCDataContext dc = new OCDataContext(_connection))
            {
                var users = dc.GetUserWorkflows(userId);
                results.Columns.Add(new DataColumn("ProjectId"));

                foreach (var user in users)
                {
                    results.Rows.Add(user.WorkflowInstanceId);
                }
            }

            return results;
        }

        public string GetEndUserProjects(XmlElement inputCommand, XmlElement OutputCommand, string projectType, string variableColumns)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Wraps the entries in a new &lt;ProjectList /&gt; element and passes no project types,
        /// which means no type filter.
        /// </summary>
        public string GetProjectListXml(string logonType)
        {
            XmlDocument projectList = new XmlDocument();
            projectList.LoadXml("<ProjectList />");
            GetProjectListXml(logonType, new string[0], projectList.DocumentElement);
            return projectList.InnerXml;
        }

        public void GetProjectListXml(string logonType, string[] projectTypes, XmlElement root)
        {
            string projectType = null;
            // Only the first project type is used; any further entries are ignored.
            if (projectTypes.Length > 0)
            {
                projectType = projectTypes[0];
            }

            // An empty string is turned into null so that it means "no type filter", as an empty
            // array does.
            if (projectType == string.Empty)
                projectType = null;

            // Only the "Anonymous" logon type fills the root; any other value leaves it unchanged.
            bool useCookies =
                logonType == "Anonymous";

            if (useCookies)
            {
                using (OCDataContext dc = new OCDataContext(_connection))
                {
                    // Startable projects are not instances yet, so each descriptor has a null ID,
                    // status 3 and Done false.
                    var projectListQuery = from p in dc.GetStartableProjects(null, projectType)
                                           select new ProjectDescriptor(null, p.ProjectName, p.ProjectText, p.ProjectDescription, 3 /*Waiting*/, p.CustomProperties, false, p.DateCreated);

                    GenerateProjectList(projectListQuery, root);
                }
            }
        }

        /// <summary>
        /// Returns false when the row fails a filter; otherwise returns true with returnMetadata
        /// holding those requested keys that the static data contains. Filter i is checked against
        /// the key metadata[i]. For keys {"region"} and filters {"^EU"}, static data with
        /// region=EU-West passes and yields {region: EU-West}, while region=US fails.
        /// </summary>
        private static bool GetReturnMetadata(string staticData, string[] metadata, string[] metadataFilters, out XmlDictionary returnMetadata)
        {
            returnMetadata = new XmlDictionary();
            // Null or empty static data is treated as an empty dictionary, so filters cannot
            // reject it and no keys are returned.
            XmlDictionary projectMetadata = !string.IsNullOrEmpty(staticData) ? new XmlDictionary(staticData) : new XmlDictionary();

            if (metadataFilters != null)
            {
                bool projectIsFiltered = false;
                // A key that is missing from the static data does not reject the row; only a value
                // that is present and fails its pattern does. The loop stops at the first failure.
                for (int i = 0; i < metadataFilters.Length; i++)
                {
                    Regex filterRegex = new Regex(metadataFilters[i]);
                    string value;
                    if (projectMetadata.TryGetValue(metadata[i], out value))
                    {
                        // A null value is tested as an empty string, so a pattern such as "^$"
                        // accepts it.
                        projectIsFiltered = !filterRegex.IsMatch(value ?? string.Empty);
                    }

                    if (projectIsFiltered)
                        break;
                }

                if (projectIsFiltered)
                    return false;
            }

            // Requested keys are copied in request order, skipping those that are absent.
            if (projectMetadata.Count > 0)
            {
                foreach (string key in metadata)
                {
                    string value;
                    if (projectMetadata.TryGetValue(key, out value))
                    {
                        returnMetadata.Add(key, value);
                    }
                }
            }
            return true;
        }

        #region IDisposable Members

        /// <summary>
        /// The contexts opened by the other methods are already disposed inside their own using
        /// blocks.
        /// </summary>
        public void Dispose()
        {
            if (_disposeConnectionOnDispose)
            {
                _connection.Dispose();
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Appends one &lt;Project&gt; element per descriptor under rootElement, with its children
        /// in a fixed order and any custom properties placed after them.
        /// </summary>
        internal static void GenerateProjectList(IEnumerable<ProjectDescriptor> projects, XmlNode rootElement)
        {
            foreach (ProjectDescriptor project in projects)
            {
                XmlElement projectElement = rootElement.AddChildElement("Project");
                // ProjectID is left out, not written empty, when the descriptor has no ID, as with
                // the startable projects of the anonymous list.
                if (project.ID != null)
                {
                    projectElement.AddChildElement("ProjectID", project.ID.ToString());
                }
                projectElement.AddChildElement("ProjectText", project.Text);
                projectElement.AddChildElement("ProjectDescription", project.Description);
                projectElement.AddChildElement("OriginalSource", project.Name);
                projectElement.AddChildElement("Status", project.Status.ToString());
                projectElement.AddChildElement("Done", project.Done ? "1" : "0");
                // DateTime.ToString() with no arguments uses the current culture, unlike the
                // invariant-culture versions built above.
                projectElement.AddChildElement("DateCreated", project.DateCreated.ToString());
                string customProperties = project.CustomProperties;
                // If a later project's custom properties cannot be parsed, the exception leaves
                // the projects already appended in the root.
                if (!string.IsNullOrEmpty(customProperties))
                {
                    // Need to dynamically insert XML from CustomProperties because it could be garbage and
                    // that is not acceptable in .NET 3.5 as CustomProperties is changed to an XElement
                    // Using this method throws an XMLException if the XML is malformed
                    XmlDocumentFragment f = projectElement.OwnerDocument.CreateDocumentFragment();
                    f.InnerXml = customProperties;
                    projectElement.AppendChild(f);
                }
            }
        }
        #endregion
    }
}
