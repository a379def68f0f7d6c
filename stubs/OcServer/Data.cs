// Part of stubs/OcServer, the stand-in for the OC admin web services and the other servers the designer calls: its data folder.
using System;

namespace OcServer
{
    /// <summary>
    /// The data folder that the services store in and read from. The program sets it in an
    /// environment variable before it creates the web application's domain.
    /// </summary>
    public static class Data
    {
        public const string RootVariable = "OCSERVER_DATA";

        public static string Root
        {
            get { return Environment.GetEnvironmentVariable(RootVariable); }
        }
    }
}
