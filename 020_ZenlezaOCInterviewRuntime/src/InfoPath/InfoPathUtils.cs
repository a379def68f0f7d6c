/*
 * Reads an InfoPath template (.xsn) as a cabinet archive. The template bytes are saved to a new
 * temp folder, and schemas, manifest.xsf and template.xml are extracted next to the saved file.
 * From these files the class derives the compiled schema set and the form's root element name.
 * Each reader opens the cabinet again and extracts only the files it needs. InfoPathSession calls
 * SaveInfoPathTemplateToDisc first and passes the returned path to the other methods; missing
 * files raise the exceptions of this namespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using CabinetFile;
using Zenleza.OC.SchemaFunctionality.SchemaTransformations;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Interview.Runtime.InfoPath
{
    class InfoPathUtils
	{
		/// <summary>
		/// Reads every path in the map as a schema and then compiles the set, so schema errors
		/// surface here.
		/// </summary>
		internal static XmlSchemaSet GetXmlSchemaSet(IDictionary<string, string> schemas)
		{
			var schemaset = new XmlSchemaSet();
			
			foreach(var uri in schemas.Keys)
			{
				XmlSchema schema;
				using (var fileStream = File.OpenRead(schemas[uri]))
				{
					schema                = XmlSchema.Read(fileStream, null);
				}
				schemaset.Add(schema);
			}

			schemaset.Compile();
			return schemaset;
		}

	    /// <summary>
	    /// Path: manifest → root schema file name → that schema's target namespace → the manifest's
	    /// file entry with the same name → the value of its rootElement property. An empty target
	    /// namespace yields an unqualified name.
	    /// </summary>
	    internal static XmlQualifiedName GetStartElementXmlQualifiedName(string infoPathTemplatePath, IDictionary<string, string> schemas, string formName)
	    {
	        var manifest = GetManifestXmlDoc(infoPathTemplatePath, formName);

	        var rootSchemaName = GetRootSchemaName(manifest, formName);

	        // The manifest names the root schema, but only extracted .xsd files are in the map, so
	        // a name with no matching file ends here.
	        if (!schemas.ContainsKey(rootSchemaName) || schemas[rootSchemaName] == null)
	        {
	            throw new CouldNotFindSchemaInXsnException(formName, rootSchemaName);
	        }

	        var rootSchemaPath = schemas[rootSchemaName];

	        var targetNamespace = SchemaUtilities.ExtractTargetNamespace(rootSchemaPath);

	        XmlNodeList nodes = manifest.SelectNodes("//*[local-name() = 'files']/*[local-name() = 'file']");
	        XmlNode fileNode = null;

	        if (nodes != null)
	        {
	            foreach (XmlNode file in nodes)
	            {
	                // File names are compared case-sensitively, and the first match wins.
	                if (file.Attributes["name"].Value == rootSchemaName)
	                {
	                    fileNode = file;
	                    break;
	                }
	            }
	        }

	        if (fileNode == null)
	        {
	            throw new CouldNotFindRootElementInManifestException(formName);
	        }

	        nodes = fileNode.SelectNodes(".//*[local-name() = 'fileProperties']/*[local-name() = 'property']");
	        XmlNode rootElementNode = null;
	        if (nodes != null)
	        {
	            foreach (XmlNode property in nodes)
	            {
	                if (property.Attributes["name"].Value == "rootElement")
	                {
	                    rootElementNode = property;
	                    break;
	                }
	            }
	        }

	        if (rootElementNode == null)
	        {
	            throw new CouldNotFindRootElementInManifestException(formName);
	        }

	        var startElementName = rootElementNode.Attributes["value"].Value;

	        if (targetNamespace != string.Empty)
	        {
	            return new XmlQualifiedName(startElementName, targetNamespace);
	        }

	        return new XmlQualifiedName(startElementName);
	    }

	    internal static string SaveInfoPathTemplateToDisc(byte[] infoPathTemplate)
	    {
	        if (infoPathTemplate == null) throw new ArgumentNullException("infoPathTemplate");

	        // Example: a temp file "C:\Temp\tmp1A.tmp" gives the folder "C:\Temp\tmp1A" and the
	        // template "C:\Temp\tmp1A\tmp1A.xsn". GetTempFileName makes a new name on each call,
	        // so each saved template gets its own folder.
	        var tempFileName = Path.GetTempFileName();
	        var directory = Path.Combine(Path.GetDirectoryName(tempFileName), Path.GetFileNameWithoutExtension(tempFileName));
	        Directory.CreateDirectory(directory);
	        var fullPath = Path.Combine(directory, Path.ChangeExtension(Path.GetFileName(tempFileName), ".xsn"));
	        using (var fileStream = File.Create(fullPath))
	        {
	            fileStream.Write(infoPathTemplate, 0, infoPathTemplate.Length);
	        }

	        return fullPath;
	    }

	    /// <summary>
	    /// Keys are bare file names and values are their extracted paths. The extension check is
	    /// case-sensitive, so ".XSD" entries are skipped, and two entries with the same name would
	    /// make Add throw.
	    /// </summary>
	    internal static IDictionary<string, string> ExtractSchemas(string infoPathTemplatePath, string formName)
	    {
	        var cabinetFile = new TCabinetFile
	        {
	            Name = infoPathTemplatePath,
	            OutputDirectory = Path.GetDirectoryName(infoPathTemplatePath)
	        };

	        var schemas = new Dictionary<string, string>();

	        foreach (TFile file in cabinetFile)
	        {
	            if (Path.GetExtension(file.Name) == ".xsd")
	            {
	                cabinetFile.Extract(file.FullName);
	                schemas.Add(file.Name, Path.Combine(cabinetFile.OutputDirectory, file.Name));
	            }
	        }

	        if (schemas.Count < 1)
	        {
	            throw new CouldNotFindSchemaInXsnException(formName, @"(any schema)");
	        }

	        return schemas;
	    }

	    /// <summary>
	    /// Extracts and loads only the first entry named exactly template.xml.
	    /// </summary>
	    internal static XmlDocument GetTemplateXmlDoc(string infoPathTemplatePath, string formName)
	    {
	        var cabinetFile = new TCabinetFile
	        {
	            Name = infoPathTemplatePath,
	            OutputDirectory = Path.GetDirectoryName(infoPathTemplatePath)
	        };

	        string templateXmlPath = null;

	        foreach (TFile file in cabinetFile)
	        {
	            if (file.Name == "template.xml")
	            {
	                cabinetFile.Extract(file.FullName);
	                templateXmlPath = Path.Combine(cabinetFile.OutputDirectory, file.Name);
	                break;
	            }
	        }

	        if (templateXmlPath == null)
	        {
	            throw new CouldNotFindTemplateXMLInXsnException(formName);
	        }

            using (var fileStream = File.OpenRead(templateXmlPath))
            {
                var doc = new XmlDocument();
                doc.Load(fileStream);
                return doc;
            }
	    }

	    private static XmlDocument GetManifestXmlDoc(string infoPathTemplatePath, string formName)
	    {
	        var cabinetFile = new TCabinetFile
	        {
	            Name = infoPathTemplatePath,
	            OutputDirectory = Path.GetDirectoryName(infoPathTemplatePath)
	        };

	        string manifestPath = null;

	        foreach (TFile file in cabinetFile)
	        {
	            if (file.Name == "manifest.xsf")
	            {
	                cabinetFile.Extract(file.FullName);
	                manifestPath = Path.Combine(cabinetFile.OutputDirectory, file.Name);
	                break;
	            }
	        }

	        if (manifestPath == null)
	        {
	            throw new CouldNotFindManifestInXsnException(formName);
	        }

            using (var fileStream = File.OpenRead(manifestPath))
            {
                var doc = new XmlDocument();
                doc.Load(fileStream);
                return doc;
            }
	    }

	    /// <summary>
	    /// The [1] steps select only the first documentSchema of the first documentSchemas, so at
	    /// most one node is checked; if it is not marked rootSchema="yes", the lookup fails.
	    /// </summary>
	    private static string GetRootSchemaName(XmlNode manifest, string formName)
	    {
	        XmlNodeList nodes = manifest.SelectNodes(
	            "/*[local-name()='xDocumentClass']/*[local-name()='documentSchemas'][1]/*[local-name()='documentSchema'][1]");
	        string rootSchemaName = null;

	        if (nodes != null)
	        {
	            foreach (XmlNode node in nodes)
	            {
	                if (node.Attributes["rootSchema"].Value == "yes")
	                {
	                    rootSchemaName = node.Attributes["location"].Value;
	                    break;
	                }
	            }
	        }

	        if (rootSchemaName == null)
	        {
	            throw new CouldNotFindRootSchemaNameInManifestException(formName);
	        }

	        // A location starting with "http" is treated as a space-separated list and its last
	        // token is kept, such as "root.xsd" after a namespace; other locations are used as
	        // they are.
	        if (rootSchemaName.StartsWith("http"))
	        {
	            var nameParts = rootSchemaName.Split(' ');
	            rootSchemaName = nameParts[nameParts.Length - 1];
	        }

	        return rootSchemaName;
	    }
	}
}
