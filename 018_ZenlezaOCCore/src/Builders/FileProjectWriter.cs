/*
 * Writes a project to an XML file: XmlProjectWriter turns it into an XmlDocument, which is then
 * saved to the path.
 */
using System;
using System.Xml;
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core.Builders
{
	public class FileProjectWriter
	{
		public void Save(Project project, String fileName)
		{
			var projectWriter = new XmlProjectWriter();
			XmlDocument doc = projectWriter.Save(project);
			doc.Save(fileName);
		}
	}
}
