/*
 * Holds the address of the export server's admin service. The parameterless constructor uses the
 * relative resource path constant. The other constructor requires a non-empty address.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Represents settings for talking to Zenleza.DataExport.Server.
    /// </summary>
    public class ExportServerConfig
    {
        public const string ExportServerAdminServiceResource = "/ExportServer60/ExportServerAdminService.asmx";

        #region Fields

        private string _exportServerAdminService;

        #endregion

        #region Constructor

        public ExportServerConfig(string exportServerAdminService)
        {
            // Empty strings are rejected too, but with ArgumentNullException. The property setter
            // does no such check.
            if (string.IsNullOrEmpty(exportServerAdminService))
                throw new ArgumentNullException("exportServerAdminService");
            _exportServerAdminService = exportServerAdminService;
        }
        
        public ExportServerConfig()
        {
            _exportServerAdminService = ExportServerAdminServiceResource;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates the URL of ExportServerAdminService.
        /// </summary>
        public string ExportServerAdminService
        {
            get { return _exportServerAdminService; }
            set { _exportServerAdminService = value; }
        }
        
        #endregion
    }
}
