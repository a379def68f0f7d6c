// Part of stubs/OcServer, the stand-in for the OC admin web services: the documents a new data folder starts with.
using System;
using System.IO;

namespace OcServer
{
    /// <summary>
    /// Writes the configuration documents that a new data folder starts with: the Environment that
    /// names the services of this server, and the namespace and project-type lists that the
    /// designer ships (copied beside the program at build).
    /// </summary>
    public static class Seed
    {
        private const string Environment =
@"<Environment previewUrl=""{0}/RmFrontEnd/Default.aspx"">
  <Services>
    <Service contentTypes=""Project,Questionnaire"">
      <Location type=""OcWs"">
        <LoginUrl>{0}/OC4/Admin/Security.asmx</LoginUrl>
        <ServiceUrl>{0}/OC4/Admin/Transfer.asmx</ServiceUrl>
      </Location>
    </Service>
    <Service contentTypes=""Script"">
      <Location type=""Ws"" url=""{0}/OC4/Scripts.asmx"" />
    </Service>
    <Service contentTypes=""Formdata"">
      <Location type=""Ws"" url=""{0}/ExportServer60/ExportServerAdminService.asmx"" />
    </Service>
    <Service contentTypes=""OcConfigXml"">
      <Location type=""Ws"" url=""{0}/OC4/AccessConfiguration/AccessConfiguration.asmx"" />
    </Service>
    <Service contentTypes=""File"">
      <Location type=""Ws"" url=""{0}/OC4/FileService.asmx"" />
    </Service>
    <Service contentTypes=""InfoPath"">
      <Location type=""InfoPathWs"">
        <ListsUrl>{0}/_vti_bin/Lists.asmx</ListsUrl>
      </Location>
    </Service>
  </Services>
</Environment>
";

        public static void Write(string root, int port)
        {
            string folder = Path.Combine(root, "Configuration");
            Directory.CreateDirectory(folder);
            string environment = Path.Combine(folder, "Environment.xml");
            if (!File.Exists(environment))
            {
                File.WriteAllText(environment, string.Format(Environment, "http://127.0.0.1:" + port));
            }
            foreach (string name in new[] { "Namespacelist", "ProjectTypes" })
            {
                string path = Path.Combine(folder, name + ".xml");
                if (!File.Exists(path))
                {
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Seed", name + ".xml"), path);
                }
            }
        }
    }
}
