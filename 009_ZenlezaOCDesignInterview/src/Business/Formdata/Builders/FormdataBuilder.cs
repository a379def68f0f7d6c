/*
 * Produces form data definitions describing the XML schema of data submitted from a workflow node.
 * FormdataBuilder holds the target environment and offers lookups for questionnaires and
 * namespaces. SchemaExportFormDataBuilder turns schemas into FixedDocument byte payloads, either a
 * fixed minimal FormBody schema or one document per schema in a set.
 * SingleSchemaExportFormdataBuilderBase.Build runs only when the node asks for a single schema. It
 * resolves the namespace and root element name, then collects schemas for the activities the
 * subclass supplies. Finally it serializes a SchemaFormData into the definition's string.
 * TargetEnvironment must be set before Build or any helper that reads it.
 */
using System.Collections.Generic;
using System.Text;
using Zenleza.DataExport;
using Zenleza.DataExport.XmlSchema;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Formdata.Schema;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Providers;
using System;
using System.Xml.Linq;
using System.Xml;
using XmlSchema = System.Xml.Schema.XmlSchema;
using XmlSchemaSet = System.Xml.Schema.XmlSchemaSet;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    abstract class FormdataBuilder
    {
        /// <summary>
        /// Gets the name of the formdata to build.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Builds and executes (if needed) the formdata.
        /// </summary>
        public abstract FormdataDefinition Build();

        /// <summary>
        /// Gets or sets the environment to look for any targeted interviews in.
        /// </summary>
        public IContentEnvironment<IContentItem> TargetEnvironment { get; set; }

        /// <summary>
        /// Leaves TargetEnvironment null; it has to be assigned before GetNamespaceInfo or Build
        /// touches it.
        /// </summary>
        protected FormdataBuilder()
        {
        }

        protected FormdataBuilder(IContentEnvironment<IContentItem> targetEnvironment)
        {
            TargetEnvironment = targetEnvironment;
        }

        /// <summary>
        /// A null InterviewId yields null without touching the environment. Otherwise the interview
        /// is exported, a missing item raises AttachedExternalResourceNotFoundException naming the
        /// activity, and the root node is cast to IQuestionnaire.
        /// </summary>
        protected static IQuestionnaire GetQuestionnaire(IDataCollectionActivity activity, IContentEnvironment<IContentItem> targetEnvironment)
        {
            if (activity.InterviewId != null)
            {
                IContentItem contentItem = targetEnvironment.Export(new ContentId(activity.InterviewId));
                if (contentItem == null)
                {
                    throw new AttachedExternalResourceNotFoundException(activity.InterviewId.Name, activity.InterviewId.TypeId.ContentTypeName, activity.Id);
                }

                return (IQuestionnaire)contentItem.GetRootnode();
            }

            return null;
        }

        /// <summary>
        /// Falls back to the provider's default namespace when the prefix is unknown, so callers
        /// get the default instead of null for an unmatched prefix.
        /// </summary>
        protected NamespaceInfo GetNamespaceInfo(string namespacePrefix)
        {
            INamespaceProvider namespaceProvider = (INamespaceProvider)TargetEnvironment.GetService(typeof(INamespaceProvider));
            NamespaceInfo ns = namespaceProvider.GetNamespace(namespacePrefix);
            if (ns == null)
            {
                ns = namespaceProvider.GetDefaultNamespace();
            }
            return ns;
        }
    }

    internal abstract class SchemaExportFormDataBuilder : FormdataBuilder
    {
        protected SchemaExportFormDataBuilder(IContentEnvironment<IContentItem> targetEnvironment) :
            base(targetEnvironment)
        {
        }

        /// <summary>
        /// An iterator, so the schema is only built when the result is enumerated. It declares a
        /// global FormBody element of an empty complex type FormBodyType with no target namespace,
        /// stored under the relative URI NoNamespace.xml.
        /// </summary>
        protected static IEnumerable<FixedDocument> GetDefaultFixedDocuments(Encoding encoding, bool indentOutput)
        {
            XNamespace xs = @"http://www.w3.org/2001/XMLSchema";
            XElement schemaElement = new XElement(xs + "schema",
            new XAttribute(XNamespace.Xmlns + "xs", xs),
            new XAttribute("attributeFormDefault", "unqualified"),
            new XAttribute("elementFormDefault", "qualified"),
            new XElement(xs + "element",
            new XAttribute("name", "FormBody"),
            new XAttribute("type", "FormBodyType")),
            new XElement(xs + "complexType",
            new XAttribute("name", "FormBodyType")));

            // XElement.ToString writes no XML declaration, and the bytes come from the caller's
            // encoding; indentOutput false disables formatting.
            var fixedDocument = new FixedDocument(new Uri("NoNamespace.xml", UriKind.Relative), encoding.GetBytes(schemaElement.ToString(indentOutput ? SaveOptions.None : SaveOptions.DisableFormatting)));
            yield return fixedDocument;
        }

        /// <summary>
        /// Yields one document per schema in the set, each named by the schema's SourceUri as a
        /// relative URI. One StringBuilder is reused across all of them.
        /// </summary>
        protected static IEnumerable<FixedDocument> GetFixedDocumentsFromSchemaSet(XmlSchemaSet schemaSet, Encoding encoding, bool indentOutput)
        {
            StringBuilder schemaSet2StringBuilder = new StringBuilder();
            // Text goes into a StringBuilder, so the byte encoding of each document comes from the
            // encoding argument in GetBytes, not from this setting.
            XmlWriterSettings schemaSet2StringWriterSettings = new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = true,
                Indent = indentOutput
            };
            
            // Instantiate a write for each schema in the schemaSet and write them to the schemaSet2StringBuilder
            foreach (XmlSchema schema in schemaSet.Schemas())
            {
                using (XmlWriter schemaSet2XmlWriter = XmlWriter.Create(schemaSet2StringBuilder, schemaSet2StringWriterSettings))
                {
                    schema.Write(schemaSet2XmlWriter);
                    schemaSet2XmlWriter.Flush();
                    var fixedDocument = new FixedDocument(new Uri(schema.SourceUri, UriKind.Relative), encoding.GetBytes(schemaSet2StringBuilder.ToString()));
                    yield return fixedDocument;
                }
                // Clears the shared builder so the next schema starts empty; otherwise each
                // document would also contain every earlier schema. This runs only when the
                // consumer asks for the next item, because the yield sits inside the loop.
                schemaSet2StringBuilder.Length = 0;
            }
        }
    }

    abstract class SingleSchemaExportFormdataBuilderBase<NodeType> : SchemaExportFormDataBuilder
        where NodeType : IDataSubmittionWorkflowNode
    {
        protected SingleSchemaExportFormdataBuilderBase(NodeType node, IContentEnvironment<IContentItem> targetEnvironment) :
            base(targetEnvironment)
        {
            this.SubmitNode = node;
        }

        public bool IndentOutput { get; set; }

        public NodeType SubmitNode { get; private set; }

        /// <summary>
        /// Subclasses decide which activities' questionnaires feed the schema.
        /// </summary>
        protected internal abstract IEnumerable<IDataCollectionActivity> GetDataCollectionActivities();
        
        public override string Name
        {
            get { return SubmitNode.TransactionXmlExportName; }
        }

        /// <summary>
        /// Returns null when the node does not request a single schema, so callers must handle a
        /// missing definition.
        /// </summary>
        public override FormdataDefinition Build()
        {
            if (SubmitNode.GenerateSingleSchema)
            {
                var namespaceProvider = NamespaceProviderFactory.Instance.Get(TargetEnvironment);

                // SubmitNode.Namespace becomes the local name and NameSpaceUri the namespace. Only
                // that namespace is reused for the root, so NameSpaceUri "urn:a" gives
                // {urn:a}FormBody, while the default-schema case gives an unqualified FormBody to
                // match the fixed document.
                var rootSchemaElementName = new XmlQualifiedName(SubmitNode.Namespace, SubmitNode.NameSpaceUri);
                var schemaRepository = new SchemaNamespaceRepository(namespaceProvider, rootSchemaElementName);
                var rootSchemaName = this.ShouldUseDefaultSchema() ? new XmlQualifiedName("FormBody") : new XmlQualifiedName("FormBody", rootSchemaElementName.Namespace);

                var formdata = this.CreateSchemaFormdata(rootSchemaName);
                // The schema set is generated here even in the default-schema case; which
                // documents are kept is decided inside PopulateSchemaFormdata.
                this.PopulateSchemaFormdata(this.GetSchemaSet(schemaRepository, rootSchemaName), formdata);

                var stringBuilder = new StringBuilder();
                // Disposing the writer flushes its output into stringBuilder, which is why
                // ToString is read only after the using block.
                using (var writer = new SchemaFormDataWriter(XmlWriter.Create(stringBuilder, new XmlWriterSettings() { Indent = IndentOutput })))
                {
                    writer.Write(formdata);
                }

                var formdataString = stringBuilder.ToString();
                // The definition's name and its content id both come from the node's export name.
                return new FormdataDefinition(this.Name, "SchemaExport", formdataString, new ContentId(this.Name, ContentTypeIds.Formdata));
            }
            return null;
        }

        private SchemaFormData CreateSchemaFormdata(XmlQualifiedName rootSchemaElementName)
        {
            return new SchemaFormData()
                               {
                                   RootElementName = rootSchemaElementName,
                                   DefaultFileName = this.Name
                               };
        }

        /// <summary>
        /// Builds a SchemaSet for one particular workflow instance.
        /// </summary>
        /// <param name="rootSchemaElementName">The name of the root Schema element to use.</param>
        /// <param name="schemaNamespaceRepository">The repository to fetch the questionnaire schemas.</param>
        /// <param name="dataCollectionActivities">The data collection activities to build schemas for.</param>
        /// <param name="formId">The workflow instance id.</param>
        /// <returns>A schema set containing all items and their types.</returns>
        protected internal XmlSchemaSet GenerateSchemaSet(XmlQualifiedName rootSchemaElementName, SchemaNamespaceRepository schemaNamespaceRepository, IEnumerable<IDataCollectionActivity> dataCollectionActivities, string formId)
        {
            // Each qualifying questionnaire adds to the same schema set through the same
            // repository and parent name, so types accumulate across activities. Activities with
            // no interview or a template id are skipped, and an empty sequence returns an empty
            // set.
            var schemaSet = new XmlSchemaSet();
            foreach (IDataCollectionActivity activity in dataCollectionActivities)
            {
                if (activity.InterviewId != null && !activity.InterviewId.IsTemplateId)
                {
                    IContentItem questionnaireContent = TargetEnvironment.Export(new ContentId(activity.InterviewId));
                    if (questionnaireContent == null)
                    {
                        // formId here is the submit node's FormId text, passed in by GetSchemaSet.
                        throw new AttachedQuestionnaireNotFoundException(activity.InterviewId.Name, formId);
                    }

                    IQuestionnaire questionnaire = (IQuestionnaire)questionnaireContent.GetRootnode();

                    var schemaGenerationArgs = new SchemaGenerationData
                    {
                        SchemaSet = schemaSet,
                        NamespaceRepository = schemaNamespaceRepository,
                        ParentElementName = rootSchemaElementName
                    };
                    SchemaGeneration.GenerateSchema(questionnaire, schemaGenerationArgs);
                }
            }

            return schemaSet;
        }

        private void PopulateSchemaFormdata(XmlSchemaSet schemaSet, FormData formdata)
        {
            // No byte order mark is emitted. The second argument makes GetBytes throw on invalid
            // characters rather than substitute them.
            var utf8EncodingWithoutBom = new UTF8Encoding(false, true);

            XmlWriterSettings schemaSetWriterSettings = new XmlWriterSettings
            {
                Encoding = utf8EncodingWithoutBom,
                OmitXmlDeclaration = true,
                Indent = this.IndentOutput
            };

            var fixedDocuments = this.ShouldUseDefaultSchema() ?
                GetDefaultFixedDocuments(schemaSetWriterSettings.Encoding, schemaSetWriterSettings.Indent) :
                GetFixedDocumentsFromSchemaSet(schemaSet, schemaSetWriterSettings.Encoding, schemaSetWriterSettings.Indent);

            // Enumerating here runs the lazy iterators and adds each document in the order
            // produced.
            foreach (var document in fixedDocuments)
            {
                formdata.Documents.Add(document);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply the schema set another way. The default builds it from
        /// GetDataCollectionActivities.
        /// </summary>
        protected internal virtual XmlSchemaSet GetSchemaSet(SchemaNamespaceRepository schemaRepository, XmlQualifiedName rootSchemaName)
        {
            return this.GenerateSchemaSet(rootSchemaName, schemaRepository, this.GetDataCollectionActivities(), this.SubmitNode.FormId.ToString());
        }
        /// <summary>
        /// When true, Build emits the fixed FormBody schema and an unqualified root instead of the
        /// generated schemas.
        /// </summary>
        protected internal abstract bool ShouldUseDefaultSchema();
    }
}
