using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.InfoPath;
using Zenleza.OC.Design.Interview.Business.XmlSchemaImport;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.ImportExport.ContentTypes
{
    /// <summary>
    /// Contains InfoPath template information within content items for the content explorer.
    /// </summary>
    public class InfoPathContentItem : ContentItemBase
    {
        private readonly string name;
        private string[] infoPathFiles;
        private byte[] infoPathTemplate;
        private XmlDocument manifestXmlDoc;

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoPathContentItem"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public InfoPathContentItem(ContentId id)
            : base(id)
        {
            this.name = id.Name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoPathContentItem"/> class.
        /// </summary>
        public InfoPathContentItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InfoPathContentItem"/> class
        /// with a name initialized to the passed in value.
        ///  Internal constructor for XmlSerializer
        /// </summary>
        /// <param name="name">The name of the InfoPath Form to create</param>
        /// <param name="infoPathFiles">the files that make up the InfoPath Form</param>
        /// <param name="infoPathTemplate">The template bytes as read from an .xsn file</param>
        /// <param name="manifestXmlDoc">The manifest xml doc</param>
        /// <param name="infoPathTemplateUrl">The URL of the InfoPath Form to create</param>
        internal InfoPathContentItem(string name, string[] infoPathFiles, byte[] infoPathTemplate, XmlDocument manifestXmlDoc, string infoPathTemplateUrl)
        {
            this.name = name;
            this.infoPathFiles = infoPathFiles;
            this.infoPathTemplate = infoPathTemplate;
            this.manifestXmlDoc = manifestXmlDoc;
            InfoPathTemplateUrl = infoPathTemplateUrl;
        }

        #endregion

        #region IContentItem Members

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the type id.
        /// </summary>
        /// <value>The type id.</value>
        public override ContentTypeId TypeId
        {
            get { return ContentTypeIds.InfoPath; }
        }

        /// <summary>
        /// Analyzes this instance.
        /// </summary>
        public override IEnumerable<ContentId> Analyze()
        {
            yield break;
        }

        /// <summary>
        /// Deserialize the ContentItem
        /// </summary>
        /// <param name="data">The data to deserialize.</param>
        public override void Deserialize(Stream data)
        {
            MemoryStream memoryStream = new MemoryStream();
            byte[] buffer = new byte[1024];
            int count = data.Read(buffer, 0, 1024);
            while (count != 0)
            {
                memoryStream.Write(buffer, 0, count);
                count = data.Read(buffer, 0, 1024);
            }
            // ToArray returns only the bytes written, so the template keeps its exact length.
            InfoPathTemplate = memoryStream.ToArray();
        }

        /// <summary>
        /// Serializes the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="rewind">if set to <c>true</c> [rewind].</param>
        protected override Stream Serialize(Stream stream, bool rewind)
        {
            // Writes the stored template bytes unchanged; no XML is produced here.
            stream.Write(InfoPathTemplate, 0, InfoPathTemplate.Length);
            if (rewind)
            {
                stream.Position = 0;
            }
            return stream;
        }

        #endregion

        /// <summary>
        /// Gets or sets the InfoPath template URL.
        /// </summary>
        /// <value>The InfoPath template URL.</value>
        public string InfoPathTemplateUrl { get; set; }

        /// <summary>
        /// Gets or sets the InfoPath template.
        /// </summary>
        /// <value>The InfoPath template.</value>
        protected byte[] InfoPathTemplate
        {
            get { return infoPathTemplate; }
            // A new template makes the unpacked file list and the manifest out of date, so both
            // are cleared and rebuilt on next use.
            set
            { 
                infoPathTemplate = value; 
                infoPathFiles = null;
                manifestXmlDoc = null;
            }
        }

        /// <summary>
        /// Gets the root node of a questionnaire generated from the InfoPath Form.
        /// </summary>
        /// <returns>A rootnode representing the InfoPath Form in Composer.</returns>
        public override IRootnode GetRootnode()
        {
            // With no template there is nothing to build, and the method returns null.
            if (InfoPathTemplate != null)
            {
                // The template is unpacked only once and the file list is reused until the
                // template changes.
                if (infoPathFiles == null)
                {
                    infoPathFiles = InfoPathFacade.GetFilesFromTemplate(InfoPathTemplate);
                }

                // Boolean values are shown as check boxes, and the instance count is set to 20.
                QuestionnaireGenerationSettings schemaSettings = new QuestionnaireGenerationSettings
                {
                    BooleanTypeLayout = BooleanLayoutOption.CheckBox,
                    DefaultInstanceCount =20
                };

                QuestionnaireInfo questionnaireInfo = new QuestionnaireInfo
                                                          {
                    FormIdentifier = "5012",
                    PageDescription = "sample description for start page.",
                    PageInternalId = "startPage1",
                    QuestionnaireDescription = "Test for SchemaToQuestionnaireGenerator functionality.",
                    QuestionnaireInternalId = "SchemaToQuest_5012",
                    QuestionnaireText = "Title for SchemaToQuestionnaireGenerator test."
                };

                // Throws when the manifest or its root schema entry cannot be found; this does not
                // give null.
                string rootSchemaName = GetRootSchemaName();
                string rootSchemaPath = null;

                foreach (var schemaPath in infoPathFiles)
                {
                    // Files are matched by file name only, ignoring case; the first match wins if
                    // names repeat across folders.
                    if (string.Equals(rootSchemaName, Path.GetFileName(schemaPath), StringComparison.InvariantCultureIgnoreCase))
                    {
                        rootSchemaPath = schemaPath;
                        break;
                    }
                }

                // If no unpacked file matches the root schema name, the method returns null
                // instead of throwing.
                if (!string.IsNullOrEmpty(rootSchemaPath))
                {
                    var generator = new SchemaQuestionnaireGenerator(rootSchemaPath, questionnaireInfo, schemaSettings);
                    return generator.GenerateQuestionnaire();
                }
                
            }

            return null;
        }

        /// <summary>
        /// Returns a list of content items that are embedded in this content item.
        /// should NOT return content items reference from this content item. 
        /// </summary>
        /// <param name="targetEnvironment"> environment to get content item for</param>
        /// <param name="versionProvider">interface to get version of content items from</param>
        public override List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
        {
            List<IContentItem> contentItems = base.GetEmbeddedContentItems(targetEnvironment, versionProvider);

            // Every unpacked file becomes a repository item under the runtime folder of this form;
            // a template that is not set adds nothing.
            if (InfoPathTemplate != null)
            {
                if (infoPathFiles == null)
                {
                    infoPathFiles = InfoPathFacade.GetFilesFromTemplate(InfoPathTemplate);
                }

                foreach (var file in infoPathFiles)
                {
                    // Reads the unpacked files from disk, so they have to still exist at the paths
                    // the facade returned.
                    byte[] data = File.ReadAllBytes(file);
                    string runtimeName = GetRuntimeNameOfInfoPathResource(file);
                    contentItems.Add(new FileRepositoryContentItem(new ContentId(runtimeName, ContentTypeIds.FileRepositoryFile), data));
                }
            }

            return contentItems;
        }
        
        /// <summary>
        /// Gets the name of the runtime base. GetRuntimeBaseName
        /// </summary>
        /// <returns></returns>
        public string GetRuntimeBaseName()
        {
            // Builds "private/InfoPath/<Name>/", adding a slash only where Name has none; for
            // example, Name "forms/a" gives "private/InfoPath/forms/a/".
            StringBuilder filePath = new StringBuilder();
            
            // Build path
            filePath.Append("private/InfoPath");

            // start with a slash
            if (!Name.StartsWith("/"))
            {
                filePath.Append('/');
                
            }
            filePath.Append(Name);

            // End with a slash
            if (!Name.EndsWith("/"))
            {
                filePath.Append('/');
            }

            return filePath.ToString();
        }

        /// <summary>
        /// Gets the runtime name of InfoPath resources.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns></returns>
        private string GetRuntimeNameOfInfoPathResource(string file)
        {
            // Same prefix as GetRuntimeBaseName plus the bare file name; for example,
            // "x/sub/view1.xsl" under Name "a" gives "private/InfoPath/a/view1.xsl".
            StringBuilder filePath = new StringBuilder();

            // Build path
            filePath.Append("private/InfoPath");

            // start with a slash
            if (!Name.StartsWith("/"))
            {
                filePath.Append('/');
                
            }
            filePath.Append(Name);

            // End with a slash
            if (!Name.EndsWith("/"))
            {
                filePath.Append('/');
            }
            
            // Append filename
            filePath.Append(Path.GetFileName(file));

            return filePath.ToString();
        }
            
        /// <summary>
        /// Gets the manifest xml document.
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetManifestXmlDoc()
        {
            // Needs infoPathFiles to be filled already; callers unpack the template before they
            // ask for the manifest.
            if (manifestXmlDoc == null)
            {
                // Find Manifest in InfoPath template list
                string foundFilename = infoPathFiles.FirstOrDefault( filename => string.Equals("manifest.xsf", Path.GetFileName(filename), StringComparison.CurrentCultureIgnoreCase));

                if (foundFilename == null)
                    throw new CouldNotFindManifestInXsnException(name);

                // Load manifest.xsf
                using (FileStream manifestStream = File.OpenRead(foundFilename))
                {
                    manifestXmlDoc = new XmlDocument();
                    // With a null XmlResolver, no external DTDs or entities are fetched while the
                    // manifest loads.
                    manifestXmlDoc.XmlResolver = null;
                    manifestXmlDoc.Load(manifestStream);
                }
            }

            return manifestXmlDoc;
        }

        /// <summary>
        /// Gets the style sheet id.
        /// </summary>
        /// <returns></returns>
        public ContentId GetStyleSheetId()
        {
            if (InfoPathTemplate != null)
            {
                if (infoPathFiles == null)
                {
                    infoPathFiles = InfoPathFacade.GetFilesFromTemplate(InfoPathTemplate);
                }

                XmlDocument maniFestFile = GetManifestXmlDoc();
 
                XmlNamespaceManager nameSpaceMgr = new XmlNamespaceManager(new NameTable());
                nameSpaceMgr.AddNamespace("xsf", "http://schemas.microsoft.com/office/infopath/2003/solutionDefinition");

                // Picks the transform file of the view whose name matches the default attribute on
                // the views element.
                XmlNode defaultViewXmlNode = maniFestFile.SelectSingleNode("xsf:xDocumentClass/xsf:views/xsf:view[@name=parent::node()/@default]/xsf:mainpane/@transform", nameSpaceMgr);

                if (defaultViewXmlNode == null)
                {
                    throw new InvalidInfoPathTemplateException("Invalid InfoPath Template", "Could not find default view in manifest");
                }

                string foundFilename = defaultViewXmlNode.Value;    
                // The transform is given by file name, so it maps to the same runtime path as the
                // embedded file of that name.
                return new ContentId( GetRuntimeNameOfInfoPathResource(foundFilename), ContentTypeIds.FileRepositoryFile);
            }

            return null;
        }

        /// <summary>
        /// Gets the schemas.
        /// </summary>
        /// <returns>List of schemas within the InfoPath Form.</returns>
        public IList<XmlSchema> GetSchemas()
        {
            List<XmlSchema> schemas = new List<XmlSchema>();

            if (InfoPathTemplate != null)
            {
                if (infoPathFiles == null)
                {
                    infoPathFiles = InfoPathFacade.GetFilesFromTemplate(InfoPathTemplate);
                }

                var xsdFiles = infoPathFiles.Where(file => string.Equals(Path.GetExtension(file), ".xsd", StringComparison.InvariantCultureIgnoreCase));

                foreach (var xsdFile in xsdFiles)
                {
                    // The reader is disposed by the using block; the FileStream passed into it has
                    // no using block of its own.
                    using (XmlReader reader = XmlReader.Create(new System.IO.FileStream(xsdFile, System.IO.FileMode.Open, System.IO.FileAccess.Read)))
                    {
                        // Errors in a schema go to Trace.Fail; a schema that can still be read is
                        // added anyway.
                        XmlSchema schema = XmlSchema.Read(reader, (sender, e) =>
                                                                       {
                                                                           if (e.Severity == XmlSeverityType.Error)
                                                                           {
                                                                               Trace.Fail("Invalid schema in InfoPath ", e.Message);
                                                                           }
                                                                       });
                        // SourceUri is set to the bare file name, so consumers can match schemas
                        // by name instead of by temporary path.
                        schema.SourceUri = Path.GetFileName(xsdFile);
                        schemas.Add(schema);
                    }
                }
            }

            return schemas;
        }

        /// <summary>
        /// Gets the root schema element name.
        /// </summary>
        /// <returns></returns>
        public XmlQualifiedName GetRootSchemaElementName()
        {
            if (InfoPathTemplate != null)
            {
                if (infoPathFiles == null)
                {
                    infoPathFiles = InfoPathFacade.GetFilesFromTemplate(InfoPathTemplate);
                }

                XmlNamespaceManager namespaceManager;
                XmlDocument manifest;
                string rootSchemaName = GetRootSchemaName(out namespaceManager, out manifest);

                // Looks up the file entry whose name matches the root schema, then reads its
                // namespace and root element properties.
                XmlNode fileProperties = manifest.SelectSingleNode("xsf:xDocumentClass/xsf:package/xsf:files/xsf:file[@name='" + rootSchemaName + "']/xsf:fileProperties", namespaceManager);
                XmlNode targetNamespace = fileProperties.SelectSingleNode("xsf:property[@name='namespace']/@value", namespaceManager);
                XmlNode rootElement = fileProperties.SelectSingleNode("xsf:property[@name='rootElement']/@value", namespaceManager);

                return new XmlQualifiedName(rootElement.Value, targetNamespace.Value);
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the root schema.
        /// </summary>
        /// <returns></returns>
        private string GetRootSchemaName()
        {
            XmlDocument manifest;
            return GetRootSchemaName(out manifest);
        }

        /// <summary>
        /// Gets the name of the root schema.
        /// </summary>
        /// <param name="manifest">The manifest.</param>
        /// <returns></returns>
        private string GetRootSchemaName(out XmlDocument manifest)
        {
            XmlNamespaceManager nsmgr;
            return GetRootSchemaName(out nsmgr, out manifest);
        }

        /// <summary>
        /// Gets the name of the root schema.
        /// </summary>
        /// <param name="nsmgr">The nsmgr.</param>
        /// <param name="manifest">The manifest.</param>
        /// <returns></returns>
        private string GetRootSchemaName(out XmlNamespaceManager nsmgr, out XmlDocument manifest )
        {
            manifest = GetManifestXmlDoc();

            nsmgr = new XmlNamespaceManager(new NameTable());
            nsmgr.AddNamespace("xsf", "http://schemas.microsoft.com/office/infopath/2003/solutionDefinition");

            // The root schema is the documentSchema marked rootSchema='yes'; its location
            // attribute holds the name.
            XmlNode defaultViewXmlNode = manifest.SelectSingleNode("xsf:xDocumentClass/xsf:documentSchemas/xsf:documentSchema[@rootSchema='yes']/@location", nsmgr);

            string rootSchemaName = defaultViewXmlNode != null ? defaultViewXmlNode.Value : null;

            if (rootSchemaName == null)
            {
                throw new CouldNotFindRootSchemaInManifestException(name);
            }

            // A location starting with "http" holds a namespace and a file name separated by
            // spaces; the last part is taken as the file name.
            if (rootSchemaName.StartsWith("http"))
            {
                rootSchemaName = rootSchemaName.Split(' ').Last();
            }
            return rootSchemaName;
        }
    }
}
