using System;
using System.Collections;
using System.Windows.Forms;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.OCMS.Plugins.Properties;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    /// <summary>
    /// This is an abstract base class for all open commands
    /// </summary>
    abstract public class OpenCommandBase : ICommand
    {
        #region Fields
        /// <summary>
        /// Defines whether is possible to open from a local file system
        /// </summary>
        private readonly bool _allowOpenFromFile;

        /// <summary>
        /// Defines whether is possible to open more resources in one situation
        /// </summary>
        private readonly bool _allowMultiselect;

        /// <summary>
        /// Configuration interface for POC
        /// </summary>
        protected readonly IConfigurationSection _configuration;

        /// <summary>
        /// Form over which should be showned selection form
        /// </summary>
        private readonly Form _parentForm;
        #endregion

        #region Constructor
        /// <summary>
        /// This constructor creates instance of a base class for all open commands
        /// </summary>
        /// <param name="allowOpenFromFile">defines if you allow open from local file system</param>
        /// <param name="allowMultiselect">defines if you allow open more resources in one situation</param>
        /// <param name="configuration">Configuration</param>
        /// <param name="parentForm">Form over which should be showned selection form</param>
        protected OpenCommandBase(bool allowOpenFromFile, bool allowMultiselect, IConfigurationSection configuration, Form parentForm)
        {
            // The parent form is required because the selector dialog is shown modally over it;
            // configuration is not checked here.
            if (parentForm == null)
            {
                throw new ArgumentNullException("parentForm");
            }

            _allowOpenFromFile = allowOpenFromFile;
            _allowMultiselect = allowMultiselect;
            _configuration = configuration;

            _parentForm = parentForm;
        }
        #endregion

        #region ICommand Members
        /// <summary>
        /// This method executes the open command
        /// </summary>
        public void Execute()
        {
            // The server source is always offered; the file source is offered only when the
            // command allows opening from files.
            GetResourcesFromServerDelegate resDelegate =
                GetResourcesFromServer;

            GetResourcesFromFilesDelegate filesDelegate = null;

            if (_allowOpenFromFile)
            {
                // A null files delegate is how the selector is told that opening from the file
                // system is not available.
                filesDelegate = GetResourcesFromFiles;
            }

            // A new selector is built on every Execute, so no selection or search state carries
            // over between runs.
            ResourceSelector = GetResourceSelector(filesDelegate, resDelegate);

            this.ResourceSelector.MultiSelect = _allowMultiselect;

            // Nothing is opened unless the user confirms the dialog with OK.
            if (ResourceSelector.ShowDialog(_parentForm) == DialogResult.OK)
            {
                OpenedResources = ResourceSelector.SelectedResources;

                // Resources are opened one at a time, in the order the selector returns them, each
                // with its own progress bar.
                foreach (object o in OpenedResources)
                {
                    StatusBarFacade.Instance.NewProgressBar(1500, string.Format(Resources.OpeningResource, o));
                    // The loading progress is routed to the status bar before opening, so progress
                    // reported while loading moves this bar.
                    LoadingProgressFacade.Instance.ProgressBarProvider = StatusBarFacade.Instance;
                    LoadingProgressFacade.Instance.TotalRange = 500;

                    try
                    {
                        // A failure on any resource stops the whole loop; resources after it are
                        // not opened, and those before it stay open.
                        OpenResource(o);
                        StatusBarFacade.Instance.IncrementProgressBar(90);
                    }
                    catch (OcmsFriendlyException exc)
                    {
                        // A friendly exception already carries a user-facing message, so it is
                        // shown as it is.
                        exc.Show(OcmsFrameworkFacade.Instance.MainForm, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        StatusBarFacade.Instance.CloseProgressBar(string.Format(Resources.OpeningResourceFailed, o));

                        return;
                    }
                    catch (Exception exc)
                    {
                        // Any other exception is wrapped into a friendly one first, so the user
                        // always gets the same kind of message box.
                        OcmsFriendlyExceptionFactory.CreateException(exc).Show(OcmsFrameworkFacade.Instance.MainForm, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        StatusBarFacade.Instance.CloseProgressBar(string.Format(Resources.OpeningResourceFailed, o));

                        return;
                    }

                    // The bar is closed with a success message only when OpenResource returned
                    // without throwing.
                    StatusBarFacade.Instance.CloseProgressBar(string.Format(Resources.OpeningResourceSucceded, o));
                }
            }
        }

        /// <summary>
        /// Indicates whether the command modifies the underlying application state.
        /// </summary>
        /// <value></value>
        public bool ModifiesState
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Private properties
        /// <summary>
        /// This property holds the IResourceSelector instance
        /// </summary>
        protected ResourceSelector ResourceSelector { get; private set; }

        /// <summary>
        /// This property holds collection of all selected resources to be opened
        /// </summary>
        private IEnumerable OpenedResources { get; set; }
        #endregion

        #region Abstract methods
        /// <summary>
        /// This is an abstract method for getting the resources from the server 
        /// (different resource configurations . implementation by different plugins)
        /// </summary>
        /// <param name="server">Server name</param>
        /// <param name="credentials">Credentials</param>
        /// <param name="searchText">Text to search</param>
        /// <returns>Resource objects array</returns>
        protected abstract ResourceData GetResourcesFromServer(string server, Credentials credentials, string searchText);

        /// <summary>
        /// This is an abstract method for getting the resources from files 
        /// (different resource configurations - implementation by different plugins)
        /// </summary>
        /// <param name="filenames">filenames array</param>
        /// <returns>resource objects collection</returns> 
        protected abstract IEnumerable GetResourcesFromFiles(string[] filenames);

        /// <summary>
        /// This is an abstract method for opening the resources(on server/ from file) 
        /// </summary>
        /// <param name="tag">Object to open</param>
        protected abstract void OpenResource(object tag);
        #endregion

        /// <summary>
        /// This is a virtual method for gettting the resource selector
        /// </summary>
        /// <param name="getResourcesFromFilesDelegate">GetResourcesFromFilesDelegate</param>
        /// <param name="getResourcesFromServerDelegate">GetResourcesFromServerDelegate</param>
        /// <returns></returns>
        protected virtual ResourceSelector GetResourceSelector(GetResourcesFromFilesDelegate getResourcesFromFilesDelegate, GetResourcesFromServerDelegate getResourcesFromServerDelegate)
        {
            // Subclasses can override this to supply a differently configured selector; note the
            // constructor takes the server delegate first.
            return new ResourceSelector(getResourcesFromServerDelegate, getResourcesFromFilesDelegate, _configuration);
        }
    }
}
