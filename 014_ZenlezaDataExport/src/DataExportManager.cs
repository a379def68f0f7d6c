/*
 * Runs a named export definition through a plug-in and returns the files it produces. The first
 * three overloads lead into the IPlugInContext overload. The XML string of project variables
 * becomes a dictionary with case-insensitive keys, then a ProjectData carrying the project id,
 * then an ExportServerContext holding project variables, user variables and the id. The core
 * overload gets the type and XML definition from the loader and asks the factory for a plug-in of
 * that type. It writes URLs from app settings into the processing-data element, hands that XML to
 * the plug-in, and rewinds the returned streams before returning them.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using Zenleza.DataExport.Diagnostics;
using Zenleza.OC.Shared.Util;
using System.Linq;

namespace Zenleza.DataExport
{
    /// <summary>
    /// Data export
    /// </summary>
    public class DataExportManager
    {
        public static File[] Export(string name, string projectVariables, IDataLoader loader, AbstractExportFactory factory, int projectId)
        {
            // Keys are compared ignoring case, so variables named "Title" and "TITLE" resolve to
            // the same entry.
            var stringVariables = new Dictionary<string, string>(XmlDictionaryConvert.ToDictionary(projectVariables), StringComparer.CurrentCultureIgnoreCase);
            return Export(name, stringVariables, loader, factory, projectId);
        }

        public static File[] Export(string name, IDictionary<string, string> projectVariables, IDataLoader loader, AbstractExportFactory factory, int projectId)
        {
            var projectData = new ProjectData(projectVariables);
            projectData.ProjectId = projectId;

            return Export(name, projectData, loader, factory);
        }

        public static File[] Export(string name, ProjectData projectData, IDataLoader loader, AbstractExportFactory factory)
        {
            // User variables and the project id come from projectData, so whatever it holds
            // reaches the plug-in context unchanged.
            return Export(name, new ExportServerContext(projectData.ProjectVariables, projectData.UserVariables, projectData.ProjectId), loader, factory);
        }

        /// <summary>
        /// Exports a document based on an export definition.
        /// Throws an exception if the definition cannot be found.
        /// </summary>
        /// <param name="name">The name of the export definition</param>
        /// <param name="context">The context in which the export should be performed.</param>
        /// <param name="loader">An object that is responsible for loading the document to export from some kind of data store, based on the export name</param>
        /// <param name="factory">An object that is responsible for creating the export object</param>
        /// <returns>The export object with the exported data</returns>
        public static File[] Export(string name, IPlugInContext context, IDataLoader loader, AbstractExportFactory factory)
        {
            if (loader == null)
            {
                throw new ArgumentNullException("loader");
            }

            Tracing.Source.TraceInformation("Getting export data for name {0}", name);
            string type;
            string exportData;
            // The loader fills both out values, and type must come back non-null because it is
            // upper-cased below. DatabaseDataLoader throws ExportDefinitionNotFoundException for
            // an unknown name, while MemoryDataLoader returns null for both values.
            loader.Load(name, out type, out exportData);
            Tracing.Source.TraceData(TraceEventType.Information, 0, exportData);
            AbstractExport export = factory.CreateExport(type, loader);

            string templateFolder = ConfigurationSettings.AppSettings["TemplateFolder"];
            string imageFolderURL = ConfigurationSettings.AppSettings["ImageFolderURL"];
            string authorityLogoURL = ConfigurationSettings.AppSettings["AuthorityLogoURL"];
            string processingUrl = "";

            // Upper-casing makes the match case-insensitive, so "pdf" and "Pdf" both select
            // PdfServer. Any other type leaves processingUrl empty, and that empty value is still
            // written as the processingServerURL attribute.
            switch (type.ToUpper())
            {
                case "PDF":
                    processingUrl = ConfigurationSettings.AppSettings["PdfServer"];
                    break;
                case "REPORT":
                    processingUrl = ConfigurationSettings.AppSettings["ReportServer"];
                    break;
                case "DYNAMICREPORT":
                    processingUrl = ConfigurationSettings.AppSettings["DynReportServer"];
                    break;
                case "DYNAMICPDF":
                    processingUrl = ConfigurationSettings.AppSettings["DynPDFServer"];
                    break;
            }

            XmlDocument dom = new XmlDocument();
            // LoadXml throws on null or malformed export data, before the plug-in is ever called.
            dom.LoadXml(exportData);
            string processingData = "";
            XmlElement processingDataNode;
            try
            {
                // A PDF definition keeps its processing data in a PDFProcessingData element, and
                // every other type uses ProcessingData.
                if (type.ToUpper() == "PDF")
                    processingData = "PDFProcessingData";
                else
                    processingData = "ProcessingData";

                // The path is relative to the document node, so it matches only a root element
                // with that name and no namespace. A non-element result fails the cast and is
                // rethrown below as a generic exception.
                processingDataNode = (XmlElement)dom.SelectSingleNode(processingData);
            }
            catch
            {
                throw new Exception("XML Error: Could not find " + processingData + " node element");
            }
            // When the element is found, it is sent with its four injected attributes. Otherwise
            // the root element is sent unchanged. Either way the plug-in receives element XML
            // without any XML declaration.
            if (processingDataNode != null)
            {
                processingDataNode.SetAttribute("templateURL", templateFolder);
                processingDataNode.SetAttribute("imageURL", imageFolderURL);
                processingDataNode.SetAttribute("authorityLogoURL", authorityLogoURL);
                processingDataNode.SetAttribute("processingServerURL", processingUrl);

                exportData = processingDataNode.OuterXml;
            }
            else
            {
                exportData = dom.DocumentElement.OuterXml;
            }
            File[] retval = null;

            if (Globals.ApplicationTraceSwitch.TraceInfo)
            {
                string text = "Before calling the plugin: " + export.GetType().Name + " with export definition name: " + name;
                Trace.WriteLine(Globals.FormatTraceMessage(TraceLevel.Info, text));
            }

            Tracing.Source.TraceInformation("Calling plug-in: {0}", type);
            retval = export.Export(context, exportData);
            Tracing.Source.TraceInformation("Done calling plug-in: {0}", type);

            if (Globals.ApplicationTraceSwitch.TraceInfo)
            {
                string text = "After calling the plugin.";
                Trace.WriteLine(Globals.FormatTraceMessage(TraceLevel.Info, text));
            }

            // Plug-ins leave their streams positioned at the end after writing, so seekable ones
            // are rewound to let callers read from the start.
            foreach (File file in retval)
            {
                if (file.Stream.CanSeek)
                {
                    file.Stream.Seek(0, System.IO.SeekOrigin.Begin);
                }
            }
            return retval;
        }
    }
}
