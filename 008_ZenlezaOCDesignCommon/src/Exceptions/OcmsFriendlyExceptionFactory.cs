/*
 * Turns low-level exceptions into friendly exceptions through static CreateException overloads,
 * which the compiler picks from the argument's static type. Web errors are split by status and
 * HTTP code, and SOAP errors by matching their message text. File, path and security errors map to
 * fixed wrappers, and anything else becomes an unspecified friendly exception.
 */
using System.Net;
using System.Security;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;
using System.IO;
using System.ComponentModel;
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class OcmsFriendlyExceptionFactory
    {
        /// <summary>
        /// The private constructor prevents instances; callers use only the static overloads.
        /// </summary>
        private OcmsFriendlyExceptionFactory()
        {

        }

        public static OcmsFriendlyException CreateException(System.IO.FileNotFoundException e)
        {
            return new FileNotFoundException(e);
        }

        public static OcmsFriendlyException CreateException(WebException e)
        {
            // Name resolution failures and timeouts map directly; every other status falls through
            // to the response check.
            switch (e.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    return new ServerNotFoundException(e);
                case WebExceptionStatus.Timeout:
                    return new ServerTimeoutException(e);
                default:
                    // The cast yields null when there is no response or it is not HTTP. Only a 401
                    // becomes an unauthorized-access exception; everything else is a general
                    // network error.
                    HttpWebResponse response = e.Response as HttpWebResponse;
                    if (response != null)
                    {
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            return new UnauthorizedAccessException(e);
                        }
                    }
                    return new NetworkCommunicationException(e);
            }
        }

        public static OcmsFriendlyException CreateException(UriFormatException e)
        {
            return new ServerNotFoundException(e);
        }

        public static OcmsFriendlyException CreateException(SoapException e)
        {
            // The dots in the pattern are regex wildcards, and the groups are greedy. For example,
            // "Error loading questionnaire:Intake. Version: 2. No questionnaire data found." gives
            // name "Intake" and version "2".
            Regex QuestionnaireExceptionMatch = new Regex("Error loading questionnaire:(?<name>.+). Version: (?<version>.+). No questionnaire data found.");
            Match m = QuestionnaireExceptionMatch.Match(e.Message);
            if (m.Success)
            {
                string name = m.Groups["name"].Value;
                string version = m.Groups["version"].Value;
                return new QuestionnaireNotFoundException(name, version, e);
            }

            // This pattern is tried only after the questionnaire pattern fails. The name group
            // takes the rest of the line after the prefix, because . does not match a newline by
            // default.
            Regex ProjectNotFoundMatch = new Regex("Error loading project. Invalid project name: (?<name>.+)");
            Match m1 = ProjectNotFoundMatch.Match(e.Message);
            if (m1.Success)
            {
                string name = m1.Groups["name"].Value;
                return new ProjectNotFoundException(name, e);
            }

            return new UnspecifiedFriendlyException(e);
        }

        /// <summary>
        /// Overloads are chosen at compile time, so a DirectoryNotFoundException held in an
        /// IOException variable lands here instead of becoming InvalidPathException.
        /// </summary>
        public static OcmsFriendlyException CreateException(IOException e)
        {
            return new IoOperationFailed(e);
        }

        public static OcmsFriendlyException CreateException(DirectoryNotFoundException e)
        {
            return new InvalidPathException(e);
        }

        public static OcmsFriendlyException CreateException(System.Security.SecurityException e)
        {
            return new Exceptions.SecurityException(e);
        }

        public static OcmsFriendlyException CreateException(System.UnauthorizedAccessException e)
        {
            return new Exceptions.SecurityException(e);
        }

        public static OcmsFriendlyException CreateException(PathTooLongException e)
        {
            return new InvalidPathException(e);
        }
        public static OcmsFriendlyException CreateException(Win32Exception e)
        {
            //whenever this is encountered, we assume that it deals with errors in forms services.
            return new TooManyFormsException (e);
        }

        public static OcmsFriendlyException CreateException(Exception e)
        {
            return new UnspecifiedFriendlyException(e);
        }
    }
}
