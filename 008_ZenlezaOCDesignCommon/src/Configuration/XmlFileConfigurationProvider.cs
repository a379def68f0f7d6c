/*
 * Reads and writes configuration sections from one XML file. loadReload must run before Sections
 * or Commit, because it creates the section collection. It parses each top-level element into a
 * section tree, and any unreadable or missing file leaves the collection empty. Commit rebuilds a
 * "root" document from the sections and overwrites the file. Sections marked IsUseXElement are
 * copied back as the elements they were loaded from, and all others are regenerated from their
 * settings.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Zenleza.OC.Design.Common.LegacyFramework;
namespace Zenleza.OC.Design.Common.Configuration
{
	public class XmlFileConfigurationProvider : IConfigurationProvider
	{
		public XmlFileConfigurationProvider(string file)
		{
			if (file == null)
			{
				throw new ArgumentNullException("file");
			}

			_file = file;
		}

		public void Commit()
		{
			XElement newRootElement = new XElement("root");

			foreach (ConfigurationSection section in _sections)
			{
				if(section.IsUseXElement)
				{
					newRootElement.Add(section.XmlElementRoot);
				}
				else
				{
					ConvertToXml(section, newRootElement);
					
				}
			}

			// Any missing folder is created first so that Save does not fail on a path that does
			// not exist yet.
			string dir = Path.GetDirectoryName(_file);
			if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}


			newRootElement.Save(_file);
		}

		public void loadReload()
		{
			_sections = new ConfigurationSectionCollection();

			if (File.Exists(_file))
			{
				XElement doc = null;

				try
				{
					// DTDs are ignored and no resolver is set, so external entities are never
					// fetched while loading.
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Ignore;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(_file, settings))
					{
						doc = XElement.Load(reader);
					}
				}
				catch (XmlException)
				{
					// file cannot be open
				}
				catch (FileNotFoundException)
				{
					// file does not exist
				}
				catch (DirectoryNotFoundException)
				{
					// file does not exist
				}

				if (doc != null)
				{
					foreach (XElement node in doc.Elements())
					{
						var configurationSection = FillFromXml(null, node);

						if(configurationSection != null)
						{
							// The source element is kept so Commit can write it back unchanged if
							// parsing marked this section IsUseXElement.
							configurationSection.XmlElementRoot = node;
							_sections.Add(configurationSection);
						}
					}
				}
			}
		}

		public void LoadFrom(IConfigurationProvider provider)
		{
			throw new NotSupportedException();
		}

		public ConfigurationSectionCollection Sections
		{
			get { return _sections; }
		}

		private static ConfigurationSection FillFromXml(IConfigurationSection parent, XElement node)
		{
			ConfigurationSection section = new ConfigurationSection(parent, node.Name.LocalName);

			// Top-level elements without children are skipped, so that subsections
			// are not broken when the xml file is written back.
			if(parent == null && node.HasElements == false)
			{
				return null;
			}

			// Attributes become settings. Commit always writes settings back as child elements, so
			// a file edited this way changes shape once it is saved.
			if (node.HasAttributes)
			{
				foreach (XAttribute a in node.Attributes())
				{
					section.Settings.Add(a.Name.LocalName, a.Value);
				}

				if (node.HasElements)
				{
					foreach (XElement subNode in node.Elements())
					{
						section.Children.Add(FillFromXml(section, subNode));
					}
				}
			}
			else
			{
				foreach (XElement subNode in node.Elements())
				{
					// A repeated child name, such as two LastFile elements, cannot be held in
					// settings. The top-most ancestor is therefore marked to be saved as its
					// original XML, and parsing of this element stops.
					if(!string.IsNullOrEmpty(section.Settings[subNode.Name.LocalName]))
					{
						// this is kludge to get around the subsection being overwritten
						SettoUseXElement(parent ?? section);
						return section;
					}
					else
					{
						section.Settings.Add(subNode.Name.LocalName, subNode.Value);
					}

					if (subNode.HasElements)
					{
						section.Children.Add(FillFromXml(section, subNode));
					}
				}
			}

			return section;
		}

		private static void SettoUseXElement(IConfigurationSection node)
		{
			ConfigurationSection parent;

			parent = node as ConfigurationSection;

			// Walks up Parent links to the root, so the whole top-level section is saved raw.
			while (parent != null && parent.Parent != null)
			{
				parent = parent.Parent as ConfigurationSection;
			}

			if (parent != null)
			{
				parent.IsUseXElement = true;
			}
		}


		/// <summary>
		/// Each setting becomes a child element holding its value as text, and then child sections
		/// are nested recursively under it.
		/// </summary>
		private static void ConvertToXml(IConfigurationSection section, XContainer parent)
		{
			XElement element = new XElement(section.SectionName);

			foreach (string key in section.Settings.AllKeys)
			{
				element.Add(new XElement(key, section.Settings[key]));
			}

			parent.Add(element);

			foreach (ConfigurationSection child in section.Children)
			{
				ConvertToXml(child, element);
			}
		}

		private readonly string _file;
		private ConfigurationSectionCollection _sections;


	} //class XmlFileConfigurationProvider
}
