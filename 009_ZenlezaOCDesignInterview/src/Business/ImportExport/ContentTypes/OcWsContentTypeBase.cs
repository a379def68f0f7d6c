/*
 * Base for content types reached through the OC web services. CreateOcFacade copies the transfer
 * and login endpoints from the location into a new OcFacade, attaches the credentials and calls
 * Login against the transfer server name. The resulting token is returned through an out parameter
 * or dropped by the shorter overload.
 */
using System;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;
using Zenleza.OC.Design.Interview.Business.Services;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    public abstract class OcWsContentTypeBase : ContentTypeBase<OcWsContentLocation>
    {
        /// <summary>
        /// Credentials are checked before location. Each endpoint's resource, transport and port
        /// are copied separately, and the login itself happens inside this method before the facade
        /// is returned.
        /// </summary>
        internal static OcFacade CreateOcFacade(OcWsContentLocation location, Credentials credentials, out string securityToken)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            var ocFacade = new OcFacade();
            ocFacade.OcTransferResource = location.GetTransferServiceLocation().Resource;
            ocFacade.OcTransferTransport = location.GetTransferServiceLocation().Transport;
            ocFacade.OcTransferPort = location.GetTransferServiceLocation().Port;
            ocFacade.Credentials = credentials;

            ocFacade.OcLoginResource = location.GetLoginServiceLocation().Resource;
            ocFacade.OcLoginTransport = location.GetLoginServiceLocation().Transport;
            ocFacade.OcLoginPort = location.GetLoginServiceLocation().Port;

            securityToken = ocFacade.Login(location.GetTransferServiceLocation().ServerName, credentials);

            return ocFacade;
        }

        internal static OcFacade CreateOcFacade(OcWsContentLocation location, Credentials credentials)
        {
            string token;
            // For callers that need the configured facade but not the security token.
            return CreateOcFacade(location, credentials, out token);
        }

        protected OcWsContentTypeBase()
        {
        }
    }
}
