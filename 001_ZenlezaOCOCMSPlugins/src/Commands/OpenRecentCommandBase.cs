using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Plugins.Properties;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    /// <summary>
    /// this is an abstract class for OpendProjectCommand and OpenedReportCommand
    /// </summary>
    abstract public class OpenRecentCommandBase : ICommand
    {
        #region Fields
        /// <summary>
        /// Information about item to be opened
        /// </summary>
        protected readonly RecentInfoItem _itemToOpen;

        /// <summary>
        /// Editor plugin
        /// </summary>
        protected readonly IEditorPlugin _plugin;
        #endregion

        #region Constructor
        /// <summary>
        /// This method creates instance of a base class providing base functionality
        /// </summary>
        /// <param name="plugin">IEditorPlugin interface</param>
        /// <param name="itemInformation">RecentInfoItem representing item to open</param>
        protected OpenRecentCommandBase(IEditorPlugin plugin, RecentInfoItem itemInformation)
        {
            _plugin = plugin;
            _itemToOpen = itemInformation;
        }
        #endregion

        #region ICommand Members
        /// <summary>
        /// This method can be used for retrieving if command modifies application state
        /// </summary>
        public bool ModifiesState
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This method executes opening of the recent item
        /// </summary>
        public void Execute()
        {
            // The progress bar and loading provider are set up the same way as in OpenCommandBase,
            // so a recent item shows the same feedback as a normal open.
            StatusBarFacade.Instance.NewProgressBar(1500, string.Format(Resources.OpeningResource, _itemToOpen.FriendlyName));
            LoadingProgressFacade.Instance.ProgressBarProvider = StatusBarFacade.Instance;
            LoadingProgressFacade.Instance.TotalRange = 500;

            try
            {
                // Only friendly exceptions are caught here; any other exception escapes Execute
                // and leaves the progress bar open.
                OpenAndRunResource();
            }
            catch (OcmsFriendlyException)
            {
                // A friendly failure closes the bar with a failure message but shows no message
                // box here.
                StatusBarFacade.Instance.CloseProgressBar(string.Format(Resources.OpeningResourceFailed, _itemToOpen.FriendlyName));
                return;
            }

            StatusBarFacade.Instance.CloseProgressBar(string.Format(Resources.OpeningResourceSucceded, _itemToOpen.FriendlyName));
        }
        #endregion
        /// <summary>
        /// Subclasses load the recent item and run it; throwing an OcmsFriendlyException marks the
        /// open as failed.
        /// </summary>
        protected abstract void OpenAndRunResource();

        /// <summary>
        /// This method parses the string passed and returns the last section , after spliting with / discarding the rest
        /// Eg: "/Projects/Sample/SampleReport.ocrep" would get "SampleReport.ocrep"
        /// </summary>
        /// <param name="filename">File name</param>
        /// <returns>getting file name in right path</returns>
        protected static string ConvertToRightPath(string filename)
        {
            // A name without any slash, or a local file that exists (on Linux its path holds
            // slashes), comes back unchanged, a file:/// address as its local path; a name ending
            // in a slash gives an empty string.
            if (System.IO.File.Exists(filename))
            {
                return filename;
            }
            if (filename.StartsWith(System.Uri.UriSchemeFile + ":", System.StringComparison.OrdinalIgnoreCase))
            {
                return new System.Uri(filename).LocalPath;
            }
            string[] path=filename.Split('/');
            return path[path.Length - 1];
        }
    }
}
