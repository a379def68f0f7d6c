/*
 * Builds project lists for the current user. Startable projects come from the GetStartableProjects
 * stored procedure, filtered by the security context's domain and a project type, and each row
 * becomes a ProjectDescriptor. Resumable projects come from the context's project list provider,
 * keyed by the current user's numeric id.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.Remoting.Messaging;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.Standard
{
    internal class StandardProjectListGenerator : IProjectListGenerator
    {
        private readonly IOcExecutionContext _executionContext;
        private readonly IUserStore _userStore;

        public StandardProjectListGenerator(IOcExecutionContext executionContext, IUserStore userStore)
        {
            this._executionContext = executionContext;
            this._userStore = userStore;
        }

        public ProjectDescriptor[] GetStartableProjects(string projectType)
        {
            return GetPublishedProjects(this._executionContext.SecurityContext.GetDomain(), projectType);
        }

        public ProjectDescriptor[] GetResumableProjects(string projectType)
        {
            IProjectListProvider projectListProvider = this._executionContext.ProjectListProvider;
            // Resolves the user again on every call, through the security context's logon id and
            // the user store.
            var ocUser = this._userStore.GetUserFromLogonID(this._executionContext.SecurityContext.GetLogonId());
            return projectListProvider.GetDescriptorsForProjectIDs((long)ocUser.ID, projectType);
        }

        private static ProjectDescriptor[] ListToDescriptor(ArrayList list)
        {
            // ToArray with the element type gives a typed ProjectDescriptor[]; an empty list gives
            // an empty array, not null.
            return (ProjectDescriptor[])list.ToArray(typeof(ProjectDescriptor));
        }

        private static ProjectDescriptor[] GetPublishedProjects(string domain, string projectType)
        {
            ArrayList list = new ArrayList();
            // An empty type is sent as null, so "" and null reach the procedure the same way. Any
            // other string, even whitespace, is passed as given.
            if (projectType == "")
            {
                projectType = null;
            }
            using (IDataReader reader = DataUtil.ExecuteStoredProc("GetStartableProjects",
                                                                   new[]{ DataUtil.CreateParameter("Domain", domain, DbType.String), 
                                                                   DataUtil.CreateParameter("ProjectType", projectType, DbType.String)}))
            {
                while (reader.Read())
                {
                    list.Add(CreateProjectDescriptor(reader));
                }
            }
            
            return ListToDescriptor(list);
        }

        private static ProjectDescriptor CreateProjectDescriptor(IDataReader reader)
        {
            // The casts are unboxing conversions, so Status must be an int, Done a bool and
            // DateCreated a DateTime in the result set, and a DBNull in any of them throws
            // InvalidCastException. The text columns use ToString, which turns DBNull into an
            // empty string.
            return new ProjectDescriptor(reader["ProjectID"],
                                         reader["ProjectName"].ToString(),
                                         reader["ProjectText"].ToString(),
                                         reader["ProjectDescription"].ToString(),
                                         (int)reader["Status"],
                                         reader["CustomProperties"].ToString(),
                                         (bool)reader["Done"],
                                         (DateTime)reader["DateCreated"]);
        }
    }
}
