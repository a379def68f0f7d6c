/*
 * Builds SharePoint web-service URLs from a base URI, an optional site path and a service kind,
 * and recovers the base URI from a service URL. For example, base "root", site "/sites/a" and
 * Lists give "root/sites/a/_vti_bin/Lists.asmx", and GetBaseUri on that result gives
 * "root/sites/a/".
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    internal static class SharepointServiceUriBuilder
    {
        public static string GetServiceUri(string baseUri, SharepointServices services)
        {
            return GetServiceUri(baseUri, string.Empty, services);
        }

        public static string GetServiceUri(string baseUri, string site, SharepointServices services)
        {
            if (baseUri == null)
            {
                throw new ArgumentNullException("baseUri");
            }

            string servicePath;

            // Only Lists, Authentication and Webs have paths; any other value throws
            // NotSupportedException.
            switch (services)
            {
                case SharepointServices.Lists:
                    servicePath = "_vti_bin/Lists.asmx";
                    break;
                case SharepointServices.Authentication:
                    servicePath = "_vti_bin/Authentication.asmx";
                    break;
                case SharepointServices.Webs:
                    servicePath = "_vti_bin/Webs.asmx";
                    break;
                default:
                    throw new NotSupportedException();
            }

            var sb = new StringBuilder(baseUri);

            // Slash handling keeps exactly one separator: a missing slash after the base is added,
            // and a leading slash on the site is dropped.
            if (sb[sb.Length - 1] != '/')
            {
                sb.Append('/');
            }

            if (site.StartsWith("/"))
            {
                sb.Append(site.Substring(1));
            }
            else
            {
                sb.Append(site);
            }

            // With an empty site the builder already ends in '/', so "root" becomes
            // "root/_vti_bin/Webs.asmx" with no doubled slash.
            if (sb[sb.Length - 1] != '/')
            {
                sb.Append('/');
            }


            sb.Append(servicePath);
            return sb.ToString();
        }

        public static string GetBaseUri(string serviceUri)
        {
            Match match = Regex.Match(serviceUri, @"(?<baseUri>.*/)_vti_bin/([^/]*)",
                                      RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new ApplicationException("Could not parse base uri from service uri: " + serviceUri);
            }

            return match.Groups["baseUri"].Value;
        }
    }
}
