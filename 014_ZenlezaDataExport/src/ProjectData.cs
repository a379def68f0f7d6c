/*
 * Carries one project's data for export: an id plus project and user variable dictionaries,
 * exposed read-only as references that callers fill in. UserID is kept only as an obsolete member
 * that always returns -1.
 */
using System;
using System.Collections.Generic;
using Zenleza.Data;

namespace Zenleza.DataExport
{
    public class ProjectData
    {
        public int ProjectId { get; set; }

        readonly IDictionary<string, string> _projectVariables = new Dictionary<string, string>();
        public IDictionary<string, string> ProjectVariables
        {
            get { return _projectVariables; }
        }
        
        readonly IDictionary<string, string> _userVariables = new Dictionary<string, string>();

        public IDictionary<string, string> UserVariables
        {
            get { return _userVariables; }
        }

        public ProjectData()
        {
        }

        /// <summary>
        /// The given dictionary is stored as is, not copied, so changes through ProjectVariables
        /// are seen by the caller. A null argument leaves ProjectVariables null.
        /// </summary>
        public ProjectData(IDictionary<string, string> prjVars)
        {
            _projectVariables = prjVars;
        }

        [Obsolete("User IDs have been made obsolete for the \r\ngeneration of export data. All data to be \r\nexported must be stored in project variables")]
        public int UserID
        {
            get { return -1; }
        }
        
    }
}
