using System.Diagnostics;
using System.Xml;
using Zenleza.DataExport.Diagnostics;

namespace Zenleza.DataExport
{
        /// <summary>
        /// Base class for form export plugins.
        /// This class provides the common pieces required in order to construct
        /// a form export plug-in: it allows you to specify which parser and validator
        /// to use when loading form data, and which file type the plug-in emits (PDF or report)
        /// </summary>
        /// <typeparam name="TValidatorType">The type of validator to use when loading form data</typeparam>
        /// <typeparam name="TParserType">The type of parser to use when loading form data</typeparam>
        /// <typeparam name="TFormDataType">The type that the parser geneates.</typeparam>
        public abstract class ExportPlugInBase<TValidatorType, TParserType, TFormDataType> : AbstractExport
            where TValidatorType : FormDataValidator, new()
            where TParserType : FormDataParserBase<TFormDataType>
            where TFormDataType : FormData, new()
        {
        /// <summary>
        /// Exports the specified form data to a <see cref="Zenleza.DataExport.File">file</see>.
        /// </summary>
        /// <param name="formData">The form data to export</param>
        /// <param name="context">A data export context.</param>
        /// <returns>The exported data.</returns>
        protected abstract File Export(TFormDataType formData, IPlugInContext context);

        /// <summary>
        /// Creates the parser instance used to load form data.
        /// </summary>
        /// <param name="context">The context in which the data export is about to take place</param>
        /// <returns>The form data parser that will be used to parse the xml contained in the export document</returns>
        protected internal abstract TParserType CreateParser(IPlugInContext context);

        /// <summary>
        /// Validates form data as it is loaded into the plug-in.
        /// </summary>
        /// <param name="dom">The form data document</param>
        protected internal virtual void ValidateFormData(XmlDocument dom)
        {
            // TValidatorType must have a parameterless constructor, so the validator itself
            // supplies its schema and resolver.
            TValidatorType schemaValidator = new TValidatorType();
            schemaValidator.Validate(dom.DocumentElement);
        }

        /// <summary>
        /// Loads the form data, validates it, parses it and exports it.
        /// </summary>
        /// <param name="context">A data export context.</param>
        /// <param name="exportData">The form data xml.</param>
        /// <returns>The exported file.</returns>
        public override File[] Export(IPlugInContext context, string exportData)
        {
            XmlDocument dom = new XmlDocument();
            dom.LoadXml(exportData);
            Tracing.TraceXml(TraceEventType.Verbose, 0, dom);
            ValidateFormData(dom);
            TFormDataType formData = CreateParser(context).Parse(dom.DocumentElement);
            return new[] { Export(formData, context) };
        }
        /// <summary>
        /// Exports the specified form data to a <see cref="Zenleza.DataExport.File">file</see>.
        /// </summary>
        /// <param name="projectData">Contains project variables and the project id</param>
        /// <param name="exportData">The form data to export</param>
        /// <param name="projectId">projectId used to get linked document etc.</param>
        /// <returns>The exported data.</returns>
        public File[] Export(ProjectData projectData, string exportData, int projectId)           
        {
            // The context built here has no user variables, unlike DataExportManager.Export.
            ExportServerContext context = new ExportServerContext(projectData.ProjectVariables, projectId);
            return Export(context, exportData);
        }
    }
}
