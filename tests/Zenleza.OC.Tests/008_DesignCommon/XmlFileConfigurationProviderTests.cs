/*
 * Checks XmlFileConfigurationProvider. Sections with settings and nested child sections must
 * survive Commit and a reload by a new provider on the same file. A top-level element with
 * repeated children must survive a load-then-commit unchanged. Remove must take a section out.
 * Each test uses a new random folder under the temp path.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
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
            // The random folder does not exist yet, so loadReload must cope with a missing file
            // and Commit must create the folder.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Ocms.xml");
            try
            {
                XmlFileConfigurationProvider provider = new XmlFileConfigurationProvider(file);
                provider.loadReload();
                // A null parent makes this a top-level section.
                ConfigurationSection section = new ConfigurationSection(null, "ResourceDialogs");
                section.Settings["LastServer"] = "server1";
                // Naming the parent in the constructor does not attach the child; it is also added
                // to Children explicitly.
                ConfigurationSection child = new ConfigurationSection(section, "Project");
                child.Settings["LastFile"] = "a.xml";
                section.Children.Add(child);
                provider.Sections.Add(section);
                provider.Commit();

                // A second provider reads only what Commit wrote, so the values cannot come from
                // the first provider's memory.
                XmlFileConfigurationProvider reloaded = new XmlFileConfigurationProvider(file);
                reloaded.loadReload();
                IConfigurationSection restored = reloaded.Sections["ResourceDialogs"];
                Assert.Equal("server1", restored.Settings["LastServer"]);
                Assert.Equal("a.xml", restored.Children["Project"].Settings["LastFile"]);
            }
            finally
            {
                // The folder exists only if Commit created it, so the delete is guarded.
                if (Directory.Exists(Path.GetDirectoryName(file)))
                {
                    Directory.Delete(Path.GetDirectoryName(file), true);
                }
            }
        }

        [Fact]
        public void Commit_KeepsATopLevelSectionWithRepeatedElements()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string file = Path.Combine(dir, "Ocms.xml");
            try
            {
                Directory.CreateDirectory(dir);
                // Two Server elements with the same name under one section; the test expects both
                // still in the file after a commit that changes nothing.
                File.WriteAllText(file, "<root><Recent><Server>a</Server><Server>b</Server></Recent></root>");
                XmlFileConfigurationProvider provider = new XmlFileConfigurationProvider(file);
                provider.loadReload();
                provider.Commit();
                Assert.Equal(2, XDocument.Load(file).Root.Element("Recent").Elements("Server").Count());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Sections_Remove_TakesTheSectionOut()
        {
            // Nothing is committed here, so the random folder is never created and needs no
            // cleanup.
            XmlFileConfigurationProvider provider = new XmlFileConfigurationProvider(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Ocms.xml"));
            provider.loadReload();
            ConfigurationSection section = new ConfigurationSection(null, "ResourceDialogs");
            provider.Sections.Add(section);
            provider.Sections.Remove(section);
            // A name that is no longer present gives null from the indexer rather than an
            // exception.
            Assert.Null(provider.Sections["ResourceDialogs"]);
        }
    }
}
