namespace Zenleza.DataExport.Admin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    
    /// <summary>
    /// A DataExportDefinitionExporter is for exporting Exports configured with 
    /// Zenleza DataExport into xml files.
    /// </summary>
    public class DataExportDefinitionExporter
    {
        /// <summary>
        /// Gets the DataExportDefinitions for the specified names
        /// </summary>
        /// <param name="names">the names of the exports</param>
        /// <param name="includeReferencedDefinitions">specifies if referenced export files should be included</param>
        /// <param name="dbHandler">a DataExportDefinitionDatabaseHandler</param>
        /// <returns>Returns a list of DataExportDefinitions</returns>
        public List<DataExportDefinition> GetDefinitions(string[] names, bool includeReferencedDefinitions, DataExportDefinitionDatabaseHandler dbHandler)
        {
            // The definitions and names lists are kept in step. The names list lets the reference
            // walk skip definitions that were already gathered.
            var definitions = new List<DataExportDefinition>();
            var definitionNames = new List<string>();

            foreach (string name in names)
            {
                definitionNames.Add(name);
                // A missing name throws RecordNotFoundException, and the whole call fails.
                definitions.Add(dbHandler.GetDataExportDefinition(name));
            }

            if (includeReferencedDefinitions)
            {
                // Referenced definitions are appended after the requested ones.
                definitions.AddRange(GetReferencedDefinitions(definitions, dbHandler, definitionNames));
            }

            return definitions;
        }

        /// <summary>
        /// Gets the referenced DataExportDefinitions
        /// </summary>
        /// <param name="definitions">a list of existing DataExportDefinitions</param>
        /// <param name="dbHandler">a DataExportDefinitionDatabaseHandler</param>
        /// <param name="definitionNames">the names of existing DataExportDefinitions</param>
        /// <returns>Returns a list of referenced DataExportDefinitions</returns>
        public List<DataExportDefinition> GetReferencedDefinitions(IEnumerable<DataExportDefinition> definitions, DataExportDefinitionDatabaseHandler dbHandler, List<string> definitionNames)
        {
            var referencedExports = new List<string>();

            foreach (DataExportDefinition definition in definitions)
            {
                if (!definitionNames.Contains(definition.Name))
                {
                    definitionNames.Add(definition.Name);
                }
                
                XDocument doc = XDocument.Parse(definition.Data);
                IEnumerable<string> refs = from element in doc.Descendants()
                                   where ((element.Name.LocalName == "Document") &&
                                        (element.Attribute("type") != null) &&
                                        (element.Attribute("type").Value.ToLower() == "export"))
                                   select element.Value;
                
                // The three reference forms are tried in order, and a later form is used only when
                // the earlier ones found nothing. For example, a definition with both Document
                // type="export" and AfterburnerExportName elements yields only the Document
                // values.
                if (refs.Count() < 1)
                {
                    refs = from element in doc.Descendants()
                                     where ((element.Name.LocalName == "Export") &&
                                            (element.Attribute("heading") != null) &&
                                            (element.Attribute("heading").Value != "Attachments"))
                                     select element.Value;    
                }
                
                if (refs.Count() < 1)
                {
                    refs = from element in doc.Descendants()
                                     where (element.Name.LocalName == "AfterburnerExportName")
                                     select element.Value;
                }
                
                referencedExports.AddRange(refs);
            } 
            
            var referencedDefinitions = new List<DataExportDefinition>();
            foreach (string referencedExport in referencedExports)
            {
                // Names are added to definitionNames as they are fetched, so a name
                // referenced twice in this pass is fetched once.
                if (!definitionNames.Contains(referencedExport))
                {
                    definitionNames.Add(referencedExport);
                    referencedDefinitions.Add(dbHandler.GetDataExportDefinition(referencedExport));
                }
            }

            if (referencedDefinitions.Count > 0)
            {
                // Recursion stops once a pass finds no new names.
                referencedDefinitions.AddRange(GetReferencedDefinitions(referencedDefinitions, dbHandler, definitionNames));
            }
            
            return referencedDefinitions;
        }
    }
}
