using System.Net;
using System.Web.Services.Protocols;

namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// How the designer signs in to the admin web services: with Windows authentication the
    /// request carries the current Windows user or the given account; otherwise the user name and
    /// password only go to the Login call.
    /// </summary>
    public class WebServiceCredentials
    {
        private readonly string _userName;
        private readonly string _password;
        private readonly string _domain;
        private readonly bool _useWindowsAuthentication;
        private readonly bool _useCurrentWindowsUser;

        public WebServiceCredentials(string userName, string password, string domain, bool useWindowsAuthentication, bool useCurrentWindowsUser)
        {
            _userName = userName;
            _password = password;
            _domain = domain;
            _useWindowsAuthentication = useWindowsAuthentication;
            _useCurrentWindowsUser = useCurrentWindowsUser;
        }

        public string UserName
        {
            get { return _userName; }
        }

        public string Password
        {
            get { return _password; }
        }

        public string Domain
        {
            get { return _domain; }
        }

        public bool UseWindowsAuthentication
        {
            get { return _useWindowsAuthentication; }
        }

        public bool UseCurrentWindowsUser
        {
            get { return _useCurrentWindowsUser; }
        }

        /// <summary>
        /// Sets the transport credentials of a proxy; without Windows authentication it is left
        /// unchanged.
        /// </summary>
        internal void ApplyTo(SoapHttpClientProtocol service)
        {
            if (!_useWindowsAuthentication)
            {
                return;
            }
            if (_useCurrentWindowsUser)
            {
                service.UseDefaultCredentials = true;
            }
            else
            {
                service.Credentials = new NetworkCredential(_userName, _password, _domain);
            }
        }
    }
}
