// Stands in for the OC admin ServerParameters web service (OC4/Admin/ServerParameters.asmx).
using System.IO;
using System.Web.Services;
using System.Xml;

namespace OcServer.Services
{
    /// <summary>
    /// Stands in for the OC admin ServerParameters web service: the parameters are kept in
    /// Parameters.xml of the data folder; the version is that of the engine the designer needs.
    /// </summary>
    [WebService(Namespace = "http://zenleza.com/oc4/admin/serverparameters")]
    public class ServerParameters : WebService
    {
        public const string FullVersion = "6.0.5400.0";

        private static string PathOf()
        {
            return Path.Combine(Data.Root, "Parameters.xml");
        }

        [WebMethod]
        public string GetFullVersion()
        {
            return FullVersion;
        }

        /// <summary>
        /// Null for a parameter that is not stored.
        /// </summary>
        [WebMethod]
        public OCServerParameter GetParameter(string securityToken, string name)
        {
            XmlElement parameter = Find(Load(), name);
            if (parameter == null)
            {
                return null;
            }
            return new OCServerParameter { Name = name, Value = parameter.GetAttribute("value"), Description = parameter.GetAttribute("description") };
        }

        [WebMethod]
        public void SetParameterWithDescription(string securityToken, string name, string value, string description)
        {
            lock (typeof(ServerParameters))
            {
                XmlDocument document = Load();
                XmlElement parameter = Find(document, name);
                if (parameter == null)
                {
                    parameter = document.CreateElement("Parameter");
                    parameter.SetAttribute("name", name);
                    document.DocumentElement.AppendChild(parameter);
                }
                parameter.SetAttribute("value", value);
                parameter.SetAttribute("description", description);
                document.Save(PathOf());
            }
        }

        private static XmlElement Find(XmlDocument document, string name)
        {
            foreach (XmlElement parameter in document.DocumentElement.SelectNodes("Parameter"))
            {
                if (parameter.GetAttribute("name") == name)
                {
                    return parameter;
                }
            }
            return null;
        }

        private static XmlDocument Load()
        {
            var document = new XmlDocument();
            if (File.Exists(PathOf()))
            {
                document.Load(PathOf());
            }
            else
            {
                document.AppendChild(document.CreateElement("Parameters"));
            }
            return document;
        }
    }
}
