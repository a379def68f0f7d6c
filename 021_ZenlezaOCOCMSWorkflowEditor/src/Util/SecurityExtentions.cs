/*
 * Adds an extension that copies the user name, password, domain and the two Windows authentication
 * flags from Credentials into a new WebServiceCredentials. A null input returns null.
 */
using Zenleza.OC.AdminServiceWrapper;
using Zenleza.OC.Design.Common;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
    public static class SecurityExtentions
    {
        public static WebServiceCredentials ToWebServiceCredentials(this Credentials credentials)
        {
            if (credentials == null) {return null;}

            return new WebServiceCredentials(credentials.UserName,
                                             credentials.Password,
                                             credentials.Domain,
                                             credentials.UseWindowsAuthentication,
                                             credentials.UseCurrentWindowsUser);
        }
    }
}
