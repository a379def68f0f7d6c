using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.OCMS.Plugins.Properties;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    /// <summary>
    /// this class is used in showing the properties view for control/project in window
    /// </summary>
    public sealed class ShowPropertiesViewCommand : ShowWindowCommandBase
    {   
        #region Fields
        /// <summary>
        /// Window to show properties in 
        /// </summary>
        private static Form _window;

        /// <summary>
        /// Menu list for commands in this view
        /// </summary>
        private readonly IList<MultipleItemContainer<string, ToolStripItem[]>> _menuList;

        /// <summary>
        /// Service provider - COP service
        /// </summary>
        private readonly System.IServiceProvider serviceProvider;
        #endregion

        #region Constructor
        /// <summary>
        /// This method creates instance of a class for showing properties(no command list in the view)
        /// </summary>
        /// <param name="serviceProvider">Service provider</param>
        public ShowPropertiesViewCommand(IServiceProvider serviceProvider)
            : base()
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// This method creates instance of a class for showing properties with command list in the view, used at OnToolBarPlugin only
        /// </summary>
        /// <param name="serviceProvider">Service provider</param>
        /// <param name="menuList">Menu list</param>
        public ShowPropertiesViewCommand(IServiceProvider serviceProvider, IList<MultipleItemContainer<string, ToolStripItem[]>> menuList)
            : base()
        {
            this.serviceProvider = serviceProvider;
            _menuList = menuList;
        }
        #endregion

        #region Private overwritten properties and methods
        /// <summary>
        /// This property contains window instance for current controls
        /// </summary>
        protected override Form Window
        {
            get
            {
                // The window is held in a static field, so all instances share one properties
                // window and Execute on any instance reuses it.
                return _window;
            }

            set
            {
                _window = value;
            }
        }

        /// <summary>
        /// This property contains the property viewer instance for current editor
        /// </summary>
        public static PropertyViewerControl PropertyViewer
        {
            get
            {
                // This returns null when no properties window is open, or when the shared window
                // is not a PropertiesViewerForm.
                PropertiesViewerForm propertiesViewerForm = _window as PropertiesViewerForm;
                if (propertiesViewerForm != null)
                {
                    return propertiesViewerForm.PropertyViewer;
                }

                return null;
            }
        }

        /// <summary>
        /// This method is used for creaiting the properties view and returns it as form
        /// </summary>
        /// <returns>Form for properties</returns>
        protected override Form CreateEditor()
        {
            PropertiesViewerForm propertiesViewerForm =
                _menuList != null ? new PropertiesViewerForm(_menuList) : new PropertiesViewerForm();
            IConfigurationService configurationService =
                (IConfigurationService)serviceProvider.GetService(typeof(IConfigurationService));
            if (configurationService != null)
            {
                // OnClosing stores the size normalized to 96 DPI, so it is scaled back to the
                // current DPI here.
                float dpiX;
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    dpiX = graphics.DpiX;
                }
                double scaleFactor = dpiX / 96.0F;
                propertiesViewerForm.Size = new System.Drawing.Size(Convert.ToInt32(configurationService.PropertyWindow.Width * scaleFactor), Convert.ToInt32(configurationService.PropertyWindow.Height * scaleFactor));
            }

            return propertiesViewerForm;
        }

        /// <summary>
        /// This method handles on closing event for the form - saves the window size and position in the configuration
        /// </summary>
        /// <param name="e">Cancel event args </param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Base handlers run first, and the settings are saved even if a handler cancels the
            // close.
            base.OnClosing(e);
            IConfigurationService configurationService =
                (IConfigurationService)serviceProvider.GetService(typeof(IConfigurationService));
            if (configurationService != null)
            {
                // The size is stored normalized to 96 DPI; for example at 144 DPI the factor is
                // 0.667, so a height of 900 is saved as 600.
                float DpiX = System.Drawing.Graphics.FromHwnd(this.Window.Handle).DpiX;
                double ScaleFactor = 96.0F / DpiX;

                configurationService.PropertyWindow.Height = Convert.ToInt32(this.Window.Size.Height * ScaleFactor);
                configurationService.PropertyWindow.Width = Convert.ToInt32(this.Window.Size.Width * ScaleFactor);
                // The position is stored in screen pixels without DPI scaling.
                configurationService.PropertyWindow.XPos = this.Window.Location.X;
                configurationService.PropertyWindow.YPos = this.Window.Location.Y;
                // A user who closes the window is not shown it on the next start;
                // OnApplicationClosing sets this to true if the window is still open.
                configurationService.PropertyWindow.OpenOnStart = false;
            }
        }

        /// <summary>
        /// This method restores the window location from the configuration when the window loads
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            IConfigurationService configurator =
                (IConfigurationService)serviceProvider.GetService(typeof(IConfigurationService));
            if (configurator != null)
            {
                // The location is applied during Load, so the saved position overrides where
                // ShowForm first placed the window.
                this.Window.Location = new System.Drawing.Point(configurator.PropertyWindow.XPos, configurator.PropertyWindow.YPos);
            }
        }

        /// <summary>
        /// This method is called after the window is shown
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);
            ITreeSelectionService treeService =
                (ITreeSelectionService)serviceProvider.GetService(typeof(ITreeSelectionService));
            if (treeService != null)
            {
                // The grid is filled only when both the selection and property grid services
                // exist; the menu list may be null.
                IPropertyGridService propertyGrid = (IPropertyGridService)serviceProvider.GetService(typeof(IPropertyGridService));
                if (propertyGrid != null)
                {
                    propertyGrid.SetDisplayedObjects(treeService.GetSelectedComponents(), _menuList);
                }
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// This method is called when application closes
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnApplicationClosing(EventArgs e)
        {
            base.OnApplicationClosing(e);
            IConfigurationService configurationService =
                (IConfigurationService)serviceProvider.GetService(typeof(IConfigurationService));
            if (configurationService != null)
            {
                // The window is reopened on the next start only if it was still open at shutdown.
                configurationService.PropertyWindow.OpenOnStart = (Window == null) ? false : true;
            }
        }
        #endregion
    }
}
