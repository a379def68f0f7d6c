/*
 * Exports a project to an Excel file in two stages. The builder first turns the project into an
 * XML element, which is also saved as data.xml in the settings location, and then applies an XSLT
 * stylesheet to that element to write the output. The stylesheet path comes from
 * ProjectBuilderConfig.xml in the same location. When that file or its XsltPath entry is missing,
 * a default pointing at Layouts\ExcelConverter.xslt beside the running assembly is written and
 * used.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Conversion.Exporter;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.OCMS.Plugins;

namespace Zenleza.OC.OCMS.ProjectBuilder.Commands
{
    internal class ExportToExcelCommand : ICommand
    {
        private const string ProjectRoot = "ProjectBuilderSetting";
        private const string SettingStr = "Settings";
        private const string PathStr = "XsltPath";
        private string _fileName;
        private readonly IProject _project;
        private readonly System.String _author = "Zenleza Process Designer";

        public ExportToExcelCommand(IProject project, String fileName)
        {
            _project = project;
            _fileName = fileName;
        }

        #region ICommand Members

        public bool ModifiesState
        {
            get { return false; }
        }

        /// <summary>
        /// Settable, so the file name can be read or changed after construction; the background
        /// export wrapper reads it to show the finished file.
        /// </summary>
        internal string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public void Execute()
        {
            var exportBuilder = new ExcelExportBuilder
                                    {
                                        ExportFileName = _fileName,
                                        Author = _author
                                    };

            var xElement = exportBuilder.BuildProject(_project);
            var xmlPath = LocationStaticClass.CombinePathForSetting("data.xml");
            xElement.Save(xmlPath);
            var fileTransformer = GetFileXsltFilePath();
            // The stylesheet is read with DTD processing prohibited and no resolver, so its markup
            // cannot pull in external entities; the reader is closed once the transform returns.
            using (XmlReader file = new XmlTextReader(fileTransformer) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
            {
                exportBuilder.TransformXsltExcel(xElement, file);
            }
        }

        #endregion

        /// <summary>
        /// The GetFileXsltFilePath() will return the XsltFilePath stored in the settings file.
        /// If the settings file or the path is not there, the default settings are written.
        /// </summary>
        /// <returns>String containing the XsltFilePath</returns>
        private string GetFileXsltFilePath()
        {
            var filePath = LocationStaticClass.CombinePathForSetting("ProjectBuilderConfig.xml");
            if (!File.Exists(filePath))
            {
                var directoryName = Path.GetDirectoryName(filePath);
                Directory.CreateDirectory(directoryName);
                var info = Assembly.GetExecutingAssembly().Location;
                if (info != null)
                {
                    return InitialiseXml(filePath);
                }
            }

            var doc = XElement.Load(filePath);
            var xElement = doc.Element(SettingStr).Element(PathStr);
            if (xElement != null)
            {
                return xElement.Value;
            }
            // Reached when the file exists but has no XsltPath under Settings; the whole file is
            // then overwritten with the default layout.
            return InitialiseXml(filePath);
        }

        private string InitialiseXml(string filePath)
        {
            var filePathOnly = Path.GetDirectoryName(filePath);
            Directory.CreateDirectory(filePathOnly);
            var location = Assembly.GetExecutingAssembly().Location;
            var fileLocation = new FileInfo(location);
            // For an assembly in folder D this yields D\Layouts\ExcelConverter.xslt, which is both
            // saved as the XsltPath value and returned.
            var layoutFilePath = Path.Combine(fileLocation.DirectoryName, "Layouts", "ExcelConverter.xslt");
            var layout = new XElement(ProjectRoot);
            var set = new XElement(SettingStr);
            layout.Add(set);
            var xsltPath = new XElement(PathStr);
            xsltPath.Value = layoutFilePath;
            set.Add(xsltPath);
            layout.Save(filePath);
            return layoutFilePath;
        }
    }
}
