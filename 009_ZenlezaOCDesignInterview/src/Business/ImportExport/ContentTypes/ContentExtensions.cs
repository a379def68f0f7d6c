/*
 * Derives the location of the server-parameters web service from an OC web-service location. It
 * keeps the server, port and transport of the transfer-service location and swaps only the last
 * segment of its resource path.
 */
using System.Text.RegularExpressions;
using Zenleza.OC.Design.Interview.Business.ImportExport.Locations;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    public static class ContentExtensions
    {
        public static WsContentLocation GetServerParametersLocation(this OcWsContentLocation ocWsContentLocation)
        {
            var transferServiceLocation = ocWsContentLocation.GetTransferServiceLocation();

            return new WsContentLocation(
                transferServiceLocation.GetServerName(),
                GetServerParametersResourceFromTransferServiceResource(transferServiceLocation.Resource),
                transferServiceLocation.Port,
                transferServiceLocation.Transport);
        }

        private static string GetServerParametersResourceFromTransferServiceResource(string transferServiceResource)
        {
            // Replaces the text after the last slash. For example, "Services/Transfer.asmx"
            // becomes "Services/ServerParameters.asmx", "Services/" gains "ServerParameters.asmx"
            // at its end, and a resource with no slash is replaced whole.
            return FinalPartOfResourcePattern.Replace(transferServiceResource, "ServerParameters.asmx", 1);
        }

        static readonly Regex FinalPartOfResourcePattern = new Regex("[^/]*$");
    }
}
