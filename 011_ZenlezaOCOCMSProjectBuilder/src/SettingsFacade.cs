/*
 * Keeps the project builder's XSLT template path in an XML settings file. The shared instance's
 * constructor finds the file and reads the stored path from it. If the file does not exist, the
 * constructor creates it with a default path beside the executing assembly. Callers change
 * XsltTemplateLocation and call SaveSettings to write it back.
 */
using System.Reflection;
using System.Xml.Linq;
using Zenleza.OC.OCMS.Plugins;


namespace Zenleza.OC.OCMS.ProjectBuilder
{
    internal class SettingsFacade 
    {
        public static readonly SettingsFacade Instance = new SettingsFacade();
     
        private readonly string _projectbuilderSetting;

        
        private readonly string ProjectRoot = "ProjectBuilderSetting";
        private readonly string SettingStr = "Settings";
        private readonly string PathStr = "XsltPath";
       
          
        public SettingsFacade()
        {
            _projectbuilderSetting = LocationStaticClass.CombinePathForSetting("ProjectBuilderConfig.xml");

            // On first run the file is missing, so defaults are written; otherwise the stored
            // value is read.
            if (!System.IO.File.Exists(_projectbuilderSetting))
               InitialiseXml(_projectbuilderSetting);
            else
            LoadSetting();
        }

        private void LoadSetting()
        {
            XElement root = XElement.Load(_projectbuilderSetting);
            var settings = root.Element(SettingStr);

            XElement pathElement = settings.Element(PathStr);

            // Without an XsltPath element the location stays null.
            if (pathElement != null)
                XsltTemplateLocation = pathElement.Value;
        }

        public string XsltTemplateLocation { get; set; }


        internal void SaveSettings()
        {
            // The whole file is rebuilt as ProjectBuilderSetting/Settings/XsltPath, overwriting
            // any earlier content.
            XElement root = new XElement(ProjectRoot);
            XElement settings = new XElement(SettingStr);
            root.Add(settings);

            XElement xsltTemplatePath = new XElement(PathStr);
            xsltTemplatePath.Value = XsltTemplateLocation;
            settings.Add(xsltTemplatePath);


            root.Save(_projectbuilderSetting);

        }

        private void InitialiseXml(string filePath)
        {
            string directoryName = System.IO.Path.GetDirectoryName(filePath);
            // Creates the settings folder if it is absent, so the save below can write the file.
            System.IO.Directory.CreateDirectory(directoryName);

            string assemblyPath = Assembly.GetExecutingAssembly().Location;
           
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(assemblyPath);
            // The default is Layouts\ExcelConverter.xslt under the folder containing the executing
            // assembly.
            XsltTemplateLocation = System.IO.Path.Combine(fileInfo.DirectoryName, "Layouts", "ExcelConverter.xslt");
            SaveSettings();
        }

    }

    }
