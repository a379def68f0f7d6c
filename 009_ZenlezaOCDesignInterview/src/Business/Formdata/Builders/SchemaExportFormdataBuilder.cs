/*
 * Builds the schema-export formdata definition for a data-collection activity. When generation
 * applies, Build asks the activity for the XML schemas of its attached form and turns them into
 * the documents of a SchemaFormData. If that schema set is empty, it uses default documents
 * instead. It then serializes the result to an XML string and stamps it with the questionnaire
 * version. Otherwise Build returns the schema string already stored on the activity.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Zenleza.DataExport;
using Zenleza.DataExport.XmlSchema;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    class SchemaExportFormdataBuilder<TActivityType> : SchemaExportFormDataBuilder
        where TActivityType : IDataCollectionActivity
    {
        private readonly IContentVersionProvider _versionProvider;
        /// <summary>
        /// When true, Build always regenerates, whatever the activity's AutoGenerateFormXmlSchema
        /// flag says, and leaves the stored FormXmlSchema as it is.
        /// </summary>
        private bool _forceAuto = false;

        public SchemaExportFormdataBuilder(TActivityType activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider)
            : this(activity, targetEnvironment, versionProvider, false)
        {
        }

        public SchemaExportFormdataBuilder(TActivityType activity, IContentEnvironment<IContentItem> targetEnvironment, IContentVersionProvider versionProvider, bool forceAuto)
            : base(targetEnvironment)
        {
            this._forceAuto = forceAuto;
            this._versionProvider = versionProvider;            
            this.Activity = activity;
        }

        public override string Name { get { return Activity.FormXmlExportName; } }

        public TActivityType Activity { get; set; }

        /// <summary>
        /// Defaults to false and governs indentation of both the fixed documents and the final
        /// serialized output.
        /// </summary>
        public Boolean IndentOutput { get; set; }

        #region FormdataBuilder Members

        public override FormdataDefinition Build()
        {
            var contentId = new ContentId(Name, ContentTypeIds.Formdata);
            // Generate new schema if enabled
            if (!_forceAuto && Activity.AutoGenerateFormXmlSchema || _forceAuto)
            {
                var activity = Activity;
                // Unless generation is forced, the stored schema is cleared before regeneration, so
                // it stays null if generation throws part way.
                if (!_forceAuto)
                {
                    activity.FormXmlSchema = null;
                }

                SchemaFormData data = new SchemaFormData()
                {
                    ExpectRootElementInProjectVariables = Activity.GetIncludeRootElementInProjectVariables(),
                    DefaultFileName = Name
                };

                var schemaSet = new XmlSchemaSet();

                // Fills schemaSet and returns the root element name; when the name is null, data
                // gets no documents and no root name but is still serialized below.
                var rootElementName = Activity.GetXmlSchemaForAttachedForm(TargetEnvironment, schemaSet);

                if (rootElementName != null)
                {
                    // UTF-8 without a byte-order mark, throwing on invalid bytes instead of
                    // substituting characters.
                    var encoding = new UTF8Encoding(false, true);

                    // A non-null root name with an empty set selects the default documents and the
                    // fixed root name FormBody in place of the returned name.
                    var isDefaultCollection = schemaSet.Count == 0;
                    
                    var sources = !isDefaultCollection
                        ? GetFixedDocumentsFromSchemaSet(schemaSet, encoding, IndentOutput)
                        : GetDefaultFixedDocuments(encoding, IndentOutput);
                    
                    data.RootElementName = !isDefaultCollection ? rootElementName : new XmlQualifiedName("FormBody");

                    foreach (var source in sources)
                    {
                        data.Documents.Add(source);
                    }
                }

                var builder = new StringBuilder();
                using (var writer = new SchemaFormDataWriter(XmlWriter.Create(builder, new XmlWriterSettings() { Indent = IndentOutput })))
                {
                    writer.Write(data);
                }

                // The builder is read only after the using block has disposed the writer.
                var generated = builder.ToString();

                var formData = new FormdataDefinition(Name, FormdataTypeNames.SchemaExport, generated, contentId);

                // Without a version provider, QuestionnaireUid is left unset on the returned
                // definition.
                if (_versionProvider != null)
                {
                    formData.QuestionnaireUid = _versionProvider.GetVersion(Activity.InterviewId);
                }

                return formData;
            }
            else
            {
                // Return cached XML
                return string.IsNullOrEmpty(Activity.FormXmlSchema)
                           ? null
                           : new FormdataDefinition(Name, FormdataTypeNames.SchemaExport, Activity.FormXmlSchema, contentId);
            }
        }

        #endregion
    }
}
