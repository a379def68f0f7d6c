namespace Zenleza.OC.AdminServiceWrapper
{
    /// <summary>
    /// Signs in to the admin Security service of a server and hands back the security token.
    /// </summary>
    public class SecurityService
    {
        public const string DefaultResource = "OC4/Admin/Security.asmx";

        private readonly string _server;

        public SecurityService(string server)
        {
            _server = server;
        }

        /// <summary>
        /// When true the request carries Windows credentials, the WebServiceCredentials' account
        /// or else the current Windows user, so a server that delegates to Windows knows the user.
        /// </summary>
        public bool UseDelegationForRequests { get; set; }

        public WebServiceCredentials WebServiceCredentials { get; set; }

        /// <summary>
        /// The token is only valid when errorCode is 0.
        /// </summary>
        public string Login(string userName, string password, out int errorCode)
        {
            var service = new SecurityServiceRef.Security();
            service.Url = ServiceUrl.Create(_server, DefaultResource);
            if (UseDelegationForRequests)
            {
                if (WebServiceCredentials != null && WebServiceCredentials.UseWindowsAuthentication)
                {
                    WebServiceCredentials.ApplyTo(service);
                }
                else
                {
                    service.UseDefaultCredentials = true;
                }
            }
            return service.Login(userName, password, out errorCode);
        }
    }
}
