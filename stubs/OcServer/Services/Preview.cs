// Stands in for the OC runtime front end's preview page (RmFrontEnd/Default.aspx): a plain page naming what was uploaded.
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;

namespace OcServer.Services
{
    /// <summary>
    /// Stands in for the OC runtime front end at the preview address: a plain page naming the
    /// stored project (query "id") and the questionnaires its activities plan, as uploaded.
    /// </summary>
    public class Preview : IHttpHandler
    {
        private const string PlanningPrefix = "Questionnaire: ";

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string name = context.Request.QueryString["id"] ?? string.Empty;
            XmlElement project;
            try
            {
                project = ResourceStore.Load("project", name);
            }
            catch (SoapException ex)
            {
                context.Response.StatusCode = 404;
                context.Response.Write(HttpUtility.HtmlEncode(ex.Message));
                return;
            }
            context.Response.ContentType = "text/html";
            context.Response.Write("<html><body><h1>" + HttpUtility.HtmlEncode(Attribute(project.SelectSingleNode("Project"), "Text")) + "</h1>");
            context.Response.Write("<p>Project: " + HttpUtility.HtmlEncode(name) + "</p><ul>");
            foreach (XmlNode planning in project.SelectNodes("//Attribute[@Name='PlanningRef']"))
            {
                if (!planning.InnerText.StartsWith(PlanningPrefix))
                {
                    continue;
                }
                string questionnaireName = planning.InnerText.Substring(PlanningPrefix.Length);
                string text;
                try
                {
                    XmlNode questionnaireText = ResourceStore.Load("questionnaire", questionnaireName).SelectSingleNode("*/*[local-name()='QuestionnaireText']");
                    text = questionnaireText == null ? string.Empty : questionnaireText.InnerText;
                }
                catch (SoapException ex)
                {
                    text = ex.Message;
                }
                context.Response.Write("<li>Questionnaire: " + HttpUtility.HtmlEncode(questionnaireName) + " - " + HttpUtility.HtmlEncode(text) + "</li>");
            }
            context.Response.Write("</ul></body></html>");
        }

        private static string Attribute(XmlNode item, string name)
        {
            XmlNode attribute = item == null ? null : item.SelectSingleNode("Attributes/Attribute[@Name='" + name + "']");
            return attribute == null ? string.Empty : attribute.InnerText;
        }
    }
}
