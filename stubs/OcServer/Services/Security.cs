// Stands in for the OC admin sign-in service (OC4/Admin/Security.asmx): a plain stand-in that lets every user in.
using System;
using System.Web.Services;

namespace OcServer.Services
{
    /// <summary>
    /// Plain stand-in for the OC admin sign-in service: every user is let in with a fresh token.
    /// </summary>
    [WebService(Namespace = "http://zenleza.com/oc4/admin/security")]
    public class Security : WebService
    {
        [WebMethod]
        public string Login(string userName, string password, out int errorCode)
        {
            errorCode = 0;
            return userName + ":" + Guid.NewGuid().ToString("N");
        }
    }
}
