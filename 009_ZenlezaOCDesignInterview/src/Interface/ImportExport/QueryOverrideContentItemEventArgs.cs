/*
 * Carries one ContentId, which must not be null, and a server name, plus three settable flags.
 * Overwrite and Cancel start false. OverwriteAll is a nullable bool that starts null, so a reader
 * can tell a flag that was never set from an explicit false.
 */
using System;
using Zenleza.OC.Design.Interview.Business.ImportExport;

namespace Zenleza.OC.Design.Interview.Interface.ImportExport
{
    public class QueryOverrideContentItemEventArgs : EventArgs
    {
        private readonly ContentId _contentId;
        private bool _overwrite;
        private bool _cancel;
        private readonly string _serverName;
        private bool? _overwriteAll = null;

        public QueryOverrideContentItemEventArgs(ContentId contentId, string serverName)
        {
            if (contentId == null)
                throw new ArgumentNullException("contentId");
            _contentId = contentId;
            // serverName is stored without any check and may be null.
            _serverName = serverName;
        }
        public ContentId ContentId
        {
            get { return _contentId; }
        }
        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }

        public string ServerName
        {
            get
            {
                return _serverName;
            }
        }

        public bool? OverwriteAll
        {
            get
            {
                return _overwriteAll;
            }
            set
            {
                _overwriteAll = value;
            }
        }
    }
}
