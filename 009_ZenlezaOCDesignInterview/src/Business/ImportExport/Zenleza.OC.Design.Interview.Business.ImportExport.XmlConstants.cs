/*
 * Internal names for the environment XML. They include a type id attribute, a Webservice element
 * with uri, username and password attributes, a Database element with a connection string, and the
 * Environments and Environment element names.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.ImportExport
{
    internal static class XmlConstants
    {
        internal const string TypeIdAttribute = "typeid";

        internal const string WebserviceElement = "Webservice";
        internal const string UriAttribute = "uri";
        internal const string UsernameAttribute = "username";
        internal const string PasswordAttribute = "password";

        internal const string DatabaseElement = "Database";
        internal const string ConnectionStringAttribute = "connectionstring";

        internal const string EnvironmentsElement = "Environments";
        internal const string EnvironmentElement = "Environment";
    }
}
