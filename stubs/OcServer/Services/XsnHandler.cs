// Part of the SharePoint stand-in: serves the InfoPath templates under <data>/SharePoint by plain GET at their
// path below the site, as SharePoint serves a library's Forms/template.xsn.
using System.IO;
using System.Web;

namespace OcServer.Services
{
    /// <summary>
    /// Answers GET of *.xsn with the file's bytes, or 404 when there is none.
    /// </summary>
    public class XsnHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string path = Path.Combine(SharePoint.Folder, context.Request.Path.TrimStart('/'));
            if (!File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "application/vnd.ms-infopath";
            context.Response.BinaryWrite(File.ReadAllBytes(path));
        }
    }
}
