using System;
using System.Text;
using Microsoft.Win32;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.OCMS.Plugins.Commands
{
    /// <summary>
    /// This class is used for executing runProject command
    /// </summary>
    public class RunProjectCommand : ICommand
    {
        #region Fields
        /// <summary>
        /// FullUrl
        /// </summary>
        private readonly string _fullUrl;
        #endregion

        #region Constructor
        /// <summary>
        /// This method creates instance of a class using url as parameter
        /// </summary>
        /// <param name="fullUrl">fullUrl</param>
        public RunProjectCommand(string fullUrl)
        {
            this._fullUrl = fullUrl;
        }

        /// <summary>
        ///  This method creates instance of a class using server name and project name as parameters
        /// </summary>
        /// <param name="serverName">Server name</param>
        /// <param name="projectName">Project name</param>
        public RunProjectCommand(string serverName, string projectName)
        {
            // The front-end path comes from the configuration service, and the URL is always built
            // with plain http.
            IConfigurationService configurationService = (IConfigurationService)OcmsFrameworkFacade.Instance.GetService(typeof(IConfigurationService));
            if (configurationService != null)
            {
                this._fullUrl = CreateUrl(configurationService.OcFrontendPath, projectName, serverName, "http://");
            }
            else
            {
                // Without the configuration service no URL can be built, so construction fails
                // instead of leaving the URL null.
                throw new ApplicationException("Configuration service missing");
            }
        }
        #endregion

        #region ICommand Members and Private/public methods
        /// <summary>
        /// This method executes the command (opens the url in the default browser)
        /// </summary>
        public void Execute()
        {
            // find the default browser and start it with the url; where the registry names none
            // (Mono on Linux), the desktop's URL opener is used
            RegistryKey browserKey = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command", false);
            if (browserKey == null)
            {
                new StartExternalProgramCommand("xdg-open", this._fullUrl).Execute();
                return;
            }
            string defaultBrowserPath = browserKey.GetValue(null).ToString();

            // The default browser command is cut down to its executable name; for example
            // "C:\Apps\browser.exe -url %1" gives "browser.exe".
            string[] tokens = defaultBrowserPath.Split('\\');
            string lastToken = tokens[tokens.Length - 1];
            // The +4 skips past ".exe" so that everything after the extension, such as arguments,
            // is removed.
            int indexOfExe = lastToken.IndexOf(".exe", StringComparison.CurrentCultureIgnoreCase) + 4;
            int numCharactersToRemove = lastToken.Length - indexOfExe;
            string executable = lastToken.Remove(indexOfExe, numCharactersToRemove);
            new StartExternalProgramCommand(executable, this._fullUrl).Execute();
        }

        /// <summary>
        ///  This method retrieves information whether command should cause modification of the application state
        /// </summary>
        public bool ModifiesState
        {
            get { return false; }
        }

        /// <summary>
        /// This method retrieves url based on url and project name passed
        /// </summary>
        /// <param name="url">Url</param>
        /// <param name="projectName">Project name</param>
        /// <returns>Full url as string</returns>
        public static string CreateUrl(string url, string projectName)
        {
            // An existing query string is extended with "&"; otherwise a new one is started with
            // "?". For example "x?a=1" and "P" give "x?a=1&id=P".
            if (url.Contains("?"))
            {
                return url + "&id=" + projectName;
            }

            return url + "?id=" + projectName;
        }

        /// <summary>
        /// This method retrieves url based on ocFrontEndPath, projectName, serverName and frontendTransport passed
        /// </summary>
        /// <param name="ocFrontEndPath">ocFrontEndPath</param>
        /// <param name="projectName">Project name</param>
        /// <param name="serverName">Server name</param>
        /// <param name="frontendTransport">frontendTransport</param>
        /// <returns>Full url</returns>
        public static string CreateUrl(string ocFrontEndPath, string projectName, string serverName, string frontendTransport)
        {
            string path = ocFrontEndPath;
            var sb = new StringBuilder(frontendTransport);
            sb.Append(serverName);
            if (path.Substring(0, 1) != "/")
            {
                sb.Append('/');
            }

            sb.Append(path);
            sb.Append("?id=");
            sb.Append(projectName);
            return sb.ToString();
        }
        #endregion
    }
}
