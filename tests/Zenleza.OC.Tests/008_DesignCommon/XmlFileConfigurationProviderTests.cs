using System.IO;
using Xunit;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Tests.DesignCommon
{
    public class XmlFileConfigurationProviderTests
    {
        [Fact]
        public void Commit_ThenLoadReload_RestoresSectionsSettingsAndChildren()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Ocms.xml");
            try
            {
                XmlFileConfigurationProvider provider = new XmlFileConfigurationProvider(file);
                provider.loadReload();
                ConfigurationSection section = new ConfigurationSection(null, "ResourceDialogs");
                section.Settings["LastServer"] = "server1";
                ConfigurationSection child = new ConfigurationSection(section, "Project");
                child.Settings["LastFile"] = "a.xml";
                section.Children.Add(child);
                provider.Sections.Add(section);
                provider.Commit();

                XmlFileConfigurationProvider reloaded = new XmlFileConfigurationProvider(file);
                reloaded.loadReload();
                IConfigurationSection restored = reloaded.Sections["ResourceDialogs"];
                Assert.Equal("server1", restored.Settings["LastServer"]);
                Assert.Equal("a.xml", restored.Children["Project"].Settings["LastFile"]);
            }
            finally
            {
                if (Directory.Exists(Path.GetDirectoryName(file)))
                {
                    Directory.Delete(Path.GetDirectoryName(file), true);
                }
            }
        }
    }
}
