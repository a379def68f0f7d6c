using System;
using System.ComponentModel;
using System.Windows.Forms;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    /// <summary>
    /// This command is used for showing user controls in some form to be the plugin content
    /// </summary>
    public abstract class ShowWindowCommandBase : ICommand, IDisposable
    {
        #region Private members

        /// <summary>
        /// This event is fired when command closes the window
        /// </summary>
        public event EventHandler WindowClosed;

        /// <summary>
        /// This event is fired when the window is closing
        /// </summary>
        public event EventHandler WindowClosing;

        /// <summary>
        /// This is subscribed in the constructor and removed in Dispose, so it fires only while the
        /// command is not disposed.
        /// </summary>
        private void Instance_ApplicationShutdown(object sender, EventArgs e)
        {
            this.OnApplicationClosing(e);
        }

        #endregion

        #region Constructors
        /// <summary>
        /// This is a base command constructor , which subscribes to the application shutdown event
        /// </summary>
        public ShowWindowCommandBase()
        {
            // The subscription keeps this command referenced by the facade until Dispose removes
            // it.
            OcmsFrameworkFacade.Instance.ApplicationShutdown += new EventHandler(this.Instance_ApplicationShutdown);
        }
        #endregion

        #region Abstract methods
        /// <summary>
        /// This method draws(creates) the window
        /// </summary>
        /// <returns>Created editor as Form</returns>
        protected abstract Form CreateEditor();
        #endregion

        #region Protected functions
        /// <summary>
        /// This method can be overriden for closing the window
        /// </summary>
        /// <param name="e">Event args</param>
        protected virtual void OnClosed(EventArgs e)
        {
            // Clearing Window lets the next Execute create a fresh form instead of activating a
            // disposed one.
            this.Window = null; // set to null cause closed is only called after the form is completely disposed
            if (this.WindowClosed != null)
            {
                this.WindowClosed(this, e);
            }
        }

        /// <summary>
        /// This method can be overriden for closing window when the window is closing - for cancellation purpose
        /// </summary>
        /// <param name="e">CancelEventArgs args</param>
        protected virtual void OnClosing(CancelEventArgs e)
        {
            if (this.WindowClosing != null)
            {
                this.WindowClosing(this, e);
            }
        }

        /// <summary>
        /// OnApplicationClosing is called when the application shuts down.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnApplicationClosing(EventArgs e)
        {
        }

        /// <summary>
        /// OnLoad is called when the window is loaded.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnLoad(EventArgs e)
        {
        }

        /// <summary>
        /// OnLoaded is called after the window has been shown.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnLoaded(EventArgs e)
        {
        }

        /// <summary>
        /// This method handles window closed
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event args</param>
        private void _window_Closed(object sender, EventArgs e)
        {
            this.OnClosed(e);
        }

        /// <summary>
        /// This method handles window closing event for cancelation or finalization
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Cancel event args</param>
        private void _window_Closing(object sender, CancelEventArgs e)
        {
            this.OnClosing(e);
        }

        /// <summary>
        /// This method handles window load
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event args</param>
        private void _window_Load(object sender, EventArgs e)
        {
            this.OnLoad(e);
        }
        #endregion

        /// <summary>
        /// Retrieves the window associated with this command.
        /// </summary>
        /// <returns>The window associated with this command.</returns>
        public Form GetWindow()
        {
            return this.Window;
        }

        #region Protected Properties
        /// <summary>
        /// This property contains current instance of managed form content
        /// </summary>
        protected virtual Form Window { get; set; }          
        #endregion

        #region Public methods
        /// <summary>
        /// This method was created for disposal implementation. 
        /// Makes it possible to code using statement over command
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// This method executes the show window command
        /// </summary>
        public void Execute()
        {
            // Only one window exists per command; a second Execute brings the existing one to the
            // front.
            if (this.Window == null)
            {
                this.Window = this.CreateEditor();
                // CreateEditor may return null, in which case nothing is shown and Window stays
                // null.
                if (this.Window != null)
                {
                    // Handlers are attached before ShowForm, so the Load event raised while
                    // showing reaches OnLoad.
                    this.Window.Closed += new EventHandler(this._window_Closed);
                    this.Window.Closing += new CancelEventHandler(this._window_Closing);
                    this.Window.Load += new EventHandler(this._window_Load);
                    OcmsFrameworkFacade.Instance.ShowForm(this.Window, this, true);
                    // OnLoaded runs after ShowForm returns, so the form is already shown when
                    // subclasses fill it.
                    this.OnLoaded(EventArgs.Empty);
                }
            }
            else
            {
                this.Window.Activate();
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

        /// <summary>
        /// This method releases resources (/event unsubscription) for the window
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribe from events
                OcmsFrameworkFacade.Instance.ApplicationShutdown -= new EventHandler(this.Instance_ApplicationShutdown);

                // Only the reference is dropped; the form itself is not closed or disposed here.
                this.Window = null;
            }
        }
    }
}
