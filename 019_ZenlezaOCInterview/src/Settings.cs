/*
 * Exposes values from the application's appSettings section as static read-only string properties,
 * each reading one fixed key at every get, with no state kept in the class. Three properties
 * describe the import/export service, three the security service, and four name questionnaire and
 * tree interview import and export files.
 */
using System.Configuration;

namespace Zenleza.OC.Interview
{
	internal class Settings
	{
        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private Settings() { }

        public static string ImportExportProtocol
        {
            get
            {
                // The AppSettings indexer returns null when the key is absent, so callers must
                // handle a missing setting.
                return ConfigurationSettings.AppSettings["Zenleza.OC.Interview.ImportExportServiceProtocol"];
            }
        }

        public static string ImportExportServer
        {
            get
            {
                return ConfigurationSettings.AppSettings["Zenleza.OC.Interview.ImportExportServiceServer"];
            }
        }

        public static string ImportExportRessource
        {
            get
            {
                return ConfigurationSettings.AppSettings["Zenleza.OC.Interview.ImportExportServiceRessource"];
            }
        }

        public static string SecurityProtocol
        {
            get
            {
                return ConfigurationSettings.AppSettings["Zenleza.OC.Interview.SecurityProtocol"];
            }
        }

        public static string SecurityServer
        {
            get
            {
                return ConfigurationSettings.AppSettings["Zenleza.OC.Interview.SecurityServer"];
            }
        }

        public static string SecurityRessource
        {
            get
            {
                return ConfigurationSettings.AppSettings["Zenleza.OC.Interview.SecurityRessource"];
            }
        }

        public static string QuestionnaireImportFile
        {
            get
            {
                // These four file keys have no namespace prefix, unlike the six service keys
                // above, so the config file must use these bare names.
                return ConfigurationSettings.AppSettings["QuestionnaireImportFile"];
            }
        }

        public static string QuestionnaireExportFile
        {
            get
            {
                return ConfigurationSettings.AppSettings["QuestionnaireExportFile"];
            }
        }

        public static string TreeInterviewImportFile
        {
            get
            {
                return ConfigurationSettings.AppSettings["TreeInterviewImportFile"];
            }
        }

        public static string TreeInterviewExportFile
        {
            get
            {
                return ConfigurationSettings.AppSettings["TreeInterviewExportFile"];
            }
        }

	}
}
