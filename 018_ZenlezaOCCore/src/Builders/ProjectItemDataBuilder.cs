/*
 * Builds a paged, filtered and sorted ProjectItemLightWeightData dataset of the projects that
 * belong to the user behind a token. GetLightWeightUserProjects reads the user's project
 * descriptors through a server context. FillDataSet then turns each descriptor into one row per
 * project type (called authority here) that passes the authority filter. Every row goes into a
 * scratch dataset first, so the CreateFilter expression and the sort order apply across all
 * projects before paging. One page is then copied into a second dataset, whose header row records
 * the page, the page size and the total page count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Zenleza.OC.Core.CustomProperties;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    public class ProjectItemDataBuilder
    {
        private ProjectItemDataBuilder()
        {
        }

        /// <summary>
        /// Sort fields use DataTable sort syntax. A startDate of DateTime.MinValue or an endDate of
        /// DateTime.MaxValue means no bound, a negative done means no status filter, and pageNumber
        /// is 1-based. authorityFilter must not be null, because it is enumerated for every
        /// project.
        /// </summary>
        public static ProjectItemLightWeightData GetLightWeightUserProjects(string userToken, string sortByFields, DateTime startDate,
                                                      DateTime endDate, int pageNumber, int pageSize, int done, string[] authorityFilter, bool authorityFilterIsPositiveList)
        {
            sortByFields = GetCleanSortByFields(sortByFields);

            ProjectDescriptor[] projectDescriptors;
            // The context is needed only to read descriptors; it is disposed before the dataset is
            // built in memory.
            using (var context = OCServer.Instance.CreateContext(userToken))
            {
                projectDescriptors = context.ProjectListProvider.GetDescriptorsForProjectIDs((long) context.User.ID, null);
            }

            ProjectItemLightWeightData data = FillDataSet(projectDescriptors, sortByFields, startDate, endDate, pageNumber,
                                               pageSize, done, authorityFilter, authorityFilterIsPositiveList);

            return data;
        }

        private static string GetCleanSortByFields(string originalSortByFields)
        {
            return (null == originalSortByFields) ? string.Empty : originalSortByFields;
        }

        private static ProjectItemLightWeightData FillDataSet(IEnumerable<ProjectDescriptor> projectDescriptors,
                                                 string sortByFields, DateTime startDate, DateTime endDate,
                                                 int pageNumber, int pagesize, int done,IEnumerable<string> authorityFilter, bool authorityFilterIsPositiveList)
        {
            var initialData = new ProjectItemLightWeightData();

            // Create a temporary (uncomplete) ds to apply filters  and sorting
            if (projectDescriptors != null)
                foreach (var prjDescriptor in projectDescriptors)
                {
                    AddProjectItemRow(initialData, prjDescriptor, authorityFilter, authorityFilterIsPositiveList); // one per authority
                }

            // Apply filters
            string filter = CreateFilter(startDate, endDate, done);

            // An empty filter selects every current row. The result holds all matching rows, not
            // one page, and its length drives the page count.
            DataRow[] dataRows = initialData.ProjectItem.Select(filter, sortByFields, DataViewRowState.CurrentRows);
            var data = new ProjectItemLightWeightData();

            // The copy starts at index (pageNumber - 1) * pagesize and takes at most pagesize
            // rows. Example: with 25 matches, pageNumber 3 and pagesize 10, rows 20 to 24 are
            // copied; a page past the end copies none.
            if (dataRows != null)
                for (int i = (pageNumber - 1) * pagesize, c = 0; i < dataRows.Length && c < pagesize; c++, i++)
                {
                    var dataRow = dataRows[i] as ProjectItemLightWeightData.ProjectItemRow;
                    // ImportRow copies the row's values, because a row owned by the scratch table
                    // can't be added to another table directly.
                    data.ProjectItem.ImportRow(dataRow);
                }
            var newHeaderRow = data.Header.NewHeaderRow();
            newHeaderRow.CurrentPage = pageNumber;
            newHeaderRow.PageSize = pagesize;
            if (dataRows != null)
            {
                // The count is rounded up over all matches: 25 / 10 = 2.5 gives 3 pages.
                newHeaderRow.TotalPages = (int) Math.Ceiling(((double) dataRows.Length/(double) pagesize));
            }
            data.Header.AddHeaderRow(newHeaderRow);


            return data;
        }

        /// <summary>
        /// Both the filter names and the project types are lowercased, so matching ignores case.
        /// The row keeps the first-seen original spelling of the type, and duplicate filter entries
        /// collapse into one key.
        /// </summary>
        private static void AddProjectItemRow(ProjectItemLightWeightData data, ProjectDescriptor prjDescriptor, IEnumerable<string> authorityFilter, bool authorityFilterIsPositiveList)
        {
            Hashtable specificAuthorities = ExtractAuthorities(prjDescriptor);
            Hashtable specificAuthoritiesFilter = new Hashtable();
            foreach (string _authority in authorityFilter)
            {
                string authority = _authority.ToLower();
                if (! specificAuthoritiesFilter.ContainsKey(authority))
                {
                    specificAuthoritiesFilter.Add(authority, null);
                }

            }
            
            ICollection authorityKeys = specificAuthorities.Keys;
            // A project with no types yields one row with an empty authority only when the filter
            // is empty. With a non-empty filter, positive or negative, such a project yields no
            // rows.
            if (authorityKeys.Count < 1 && specificAuthoritiesFilter.Count==0)
                AddProjectItemRow(data, prjDescriptor, string.Empty);
            else
            foreach (string key in authorityKeys)
            {
                // Example: types {A, B} and filter {a}; a positive list gives one row for A, a
                // negative list gives one row for B.
                if (authorityFilterIsPositiveList)
                {
                    if (!specificAuthoritiesFilter.ContainsKey(key))
                    {
                       continue;    
                    }
                }
                else if (specificAuthoritiesFilter.ContainsKey(key))
                {
                    continue;
                }

                AddProjectItemRow(data, prjDescriptor, specificAuthorities[key] as string);
            }
        }

        private static void AddProjectItemRow(ProjectItemLightWeightData data, ProjectDescriptor prjDescriptor, string authority)
        {
            var newRow = data.ProjectItem.NewProjectItemRow();
            newRow.Authority = authority;
            newRow.CreatedDate = prjDescriptor.DateCreated;
            newRow.Done = prjDescriptor.Done;
            newRow.ProjectDescription = prjDescriptor.Description;
            newRow.ProjectID = long.Parse(prjDescriptor.ID.ToString());
            newRow.ProjectName = prjDescriptor.Name;
            newRow.ProjectText = prjDescriptor.Text;

            data.ProjectItem.AddProjectItemRow(newRow);
        }

        /// <summary>
        /// Maps each lowercased project type to its original spelling. If reading the custom
        /// properties throws, the project counts as having no types.
        /// </summary>
        private static Hashtable ExtractAuthorities(ProjectDescriptor prjDescriptor)
        {
            Hashtable specificAuthorities;
            try
            {
                var prjCp = new ProjectCustomProperties(prjDescriptor.CustomProperties);

                specificAuthorities = new Hashtable();
                foreach (string _projectType in prjCp.ProjectTypes)
                {
                    string projectType = _projectType.ToLower();
                    if (!specificAuthorities.ContainsKey(projectType))
                    {
                        specificAuthorities.Add(projectType, _projectType);
                    }
                }
            }
            catch
            {
                specificAuthorities = new Hashtable();
            }
            return specificAuthorities;
        }

        /// <summary>
        /// Both date bounds are exclusive. Example: startDate set, endDate at MaxValue and done 1
        /// give "CreatedDate &gt; #...# AND Done = true"; all defaults give an empty string.
        /// </summary>
        private static string CreateFilter(DateTime startDate, DateTime endDate, int done)
        {
            StringBuilder filterParts = new StringBuilder();
            // Any start/end search set?
            if (startDate != DateTime.MinValue)
            {
                filterParts.Append(String.Format("CreatedDate > {0}", GetDateFilterString(startDate)));
            }
            if (endDate != DateTime.MaxValue)
            {
                if (filterParts.Length > 0)
                {
                    filterParts.Append(" AND ");
                }
                filterParts.Append(String.Format("CreatedDate < {0}", GetDateFilterString(endDate)));
            }
            // Any status filter?
            if (done >= 0)
            {
                if (filterParts.Length > 0)
                {
                    filterParts.Append(" AND ");
                }
                filterParts.Append(String.Format("Done = {0}", done == 0 ? "false" : "true"));
            }
            
            return filterParts.ToString();
        }

        private static string GetDateFilterString(DateTime date)
        {
            // DataTable expressions delimit date literals with '#'. The invariant culture keeps
            // the format independent of the current culture.
            return '#' + date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + '#';
        }
    }
}
