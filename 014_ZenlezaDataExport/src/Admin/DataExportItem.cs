namespace Zenleza.DataExport.Admin
{
    /// <summary>
    /// A DataExportItems holds the name and type of an existing export
    /// </summary>
    public class DataExportItem
    {
        #region Variables

        /// <summary>
        /// The name of the export
        /// </summary>
        private string export_name = string.Empty;

        /// <summary>
        /// The type of the export
        /// </summary>
        private string export_type = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DataExportItem class.
        /// </summary>
        public DataExportItem(string export_name, string export_type, string questionnaireUID)
        {
            this.export_name = export_name;
            this.export_type = export_type;
            this.QuestionnaireUID = questionnaireUID;
        }
        
        /// <summary>
        /// Initializes a new instance of the DataExportItem class.
        /// </summary>
        public DataExportItem()
        {
        }

        #endregion 

        #region Properties

        /// <summary>
        /// Gets or sets the name of the Export.
        /// </summary>
        public string Name
        {
            get { return this.export_name;}
            set { this.export_name = value;}
        }
        
        /// <summary>
        /// Gets or sets the type of the Export.
        /// </summary>
        public string Type
        {
            get { return this.export_type; }
            set { this.export_type = value; }
        }

        /// <summary>
        /// Null when the export has no questionnaire.
        /// </summary>
        public string QuestionnaireUID { get; set; }

        #endregion
    }
}
