/*
 * Reads a project from an XML file by parsing it into an XmlDocument, then letting
 * XmlProjectReader build the Project.
 */
using System.Xml;
using System;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
	public class FileProjectReader 
	{
		public Project Load(String fileName)
		{
			var doc = new XmlDocument();
			doc.Load(fileName);
			
			var xmlBuilder = new XmlProjectReader();
		    return xmlBuilder.Load(doc);
		}
	}
}
