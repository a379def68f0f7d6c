namespace Zenleza.DataExport.Admin
{
    using System;
    
    /// <summary>
    /// A DataExportDefinition holds all info about an Export
    /// </summary>
    public class DataExportDefinition
    {
        /// <summary>
        /// Gets or sets the exports internal id
        /// </summary>
        /// <value>An int id</value>
        public int _id { get; set; }
        
        /// <summary>
        /// Gets or sets the Export Definition concurrency token
        /// </summary>
        /// <value>A  byte[] token</value>
        public byte[] _stamp { get; set; }
        
        /// <summary>
        /// Gets or sets the Export Definition name
        /// </summary>
        /// <value>The Export Name</value>
        public String Name { get; set; }
        
        /// <summary>
        /// Gets or sets the Export Definition type
        /// </summary>
        /// <value>the Export type</value>
        public String Type { get; set; }
        
        /// <summary>
        /// Gets or sets the Export Definition data
        /// </summary>
        /// <value>An Xml string holding the export definition</value>
        public String Data { get; set; }
        
        /// <summary>
        /// Gets or sets the Questionnaire UID
        /// </summary>
        /// <value>A string holding the questionnaire UID</value>
        public String QuestionnaireUid { get; set; }
    }
}
