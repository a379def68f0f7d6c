using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.OCMS.Plugins.Services.Impl;

namespace Zenleza.OC.OCMS.Plugins
{
    /// <summary>
    /// Singleton through which the plug-ins reach the host: the services it offers, its main
    /// window, the window list and the properties window.
    /// </summary>
    public sealed class OcmsFrameworkFacade
        : IServiceProvider
    {
        public static readonly OcmsFrameworkFacade Instance = new OcmsFrameworkFacade();

        /// <summary>
        /// The running host; set by the host when it is created.
        /// </summary>
        internal OcmsApplication _ocmsApplication;

        private IIconService _iconService;

        /// <summary>
        /// Raised once when the main window closes, before the plug-ins are unloaded and the
        /// configuration is saved.
        /// </summary>
        public event EventHandler ApplicationShutdown;

        private OcmsFrameworkFacade()
        {
        }

        /// <summary>
        /// The host's main window, or null while no host runs.
        /// </summary>
        public Form MainForm
        {
            get { return _ocmsApplication != null ? _ocmsApplication.GetMainForm() : null; }
        }

        /// <summary>
        /// On in developer mode only (app setting "DevMode" set to true); the Options dialog then
        /// offers the window layout.
        /// </summary>
        public bool IsDevMode
        {
            get
            {
                bool devMode;
                return Boolean.TryParse(ConfigurationManager.AppSettings["DevMode"], out devMode) && devMode;
            }
        }

        /// <summary>
        /// Serves the configuration service, the icon service (icons in the configured icon
        /// folder; null while that folder is missing) and the properties window; null for any
        /// other type.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IConfigurationService))
            {
                return ConfigurationService.Instance;
            }

            if (serviceType == typeof(IIconService))
            {
                if (_iconService == null && Directory.Exists(ConfigurationService.Instance.IconFolder))
                {
                    _iconService = new FolderIconService(ConfigurationService.Instance.IconFolder);
                }

                return _iconService;
            }

            if (serviceType == typeof(IPropertyViewerService))
            {
                return PropertyViewerService.Instance;
            }

            return null;
        }

        /// <summary>
        /// Shows a form in the host's window list, the same way as FormCollection.Add.
        /// </summary>
        public void ShowForm(Form form, object creator, bool disposeOnClose)
        {
            _ocmsApplication.Forms.Add(form, creator, disposeOnClose);
        }

        /// <summary>
        /// Shows the selection (one object or a collection of them) and the menus in the
        /// properties window, when it is open.
        /// </summary>
        public void ShowProperties(object selection, IList<MultipleItemContainer<string, ToolStripItem[]>> menuList)
        {
            PropertyViewerControl propertyViewer = PropertyViewerService.Instance.PropertyViewer;

            if (propertyViewer != null)
            {
                ICollection objects = selection as ICollection;

                if (objects == null)
                {
                    objects = selection != null ? new object[] { selection } : new object[0];
                }

                propertyViewer.SetDisplayedObjects(objects, menuList);
            }
        }

        /// <summary>
        /// Empties the properties window, when it is open.
        /// </summary>
        public void ClearProperties()
        {
            PropertyViewerControl propertyViewer = PropertyViewerService.Instance.PropertyViewer;

            if (propertyViewer != null)
            {
                propertyViewer.SetDisplayedObjects(null, null);
            }
        }

        internal void OnApplicationShutdown(EventArgs e)
        {
            if (ApplicationShutdown != null)
            {
                ApplicationShutdown(this, e);
            }
        }
    }
}
