// Part of the SharePoint stand-in (Lists, Webs and the template files): what its services share.
using System.IO;

namespace OcServer.Services
{
    /// <summary>
    /// The SOAP namespace of SharePoint's services and the folder of InfoPath templates they answer from.
    /// </summary>
    public static class SharePoint
    {
        public const string Namespace = "http://schemas.microsoft.com/sharepoint/soap/";

        public static string Folder
        {
            get { return Directory.CreateDirectory(Path.Combine(Data.Root, "SharePoint")).FullName; }
        }
    }
}
