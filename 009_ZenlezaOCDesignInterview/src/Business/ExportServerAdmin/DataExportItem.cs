namespace Zenleza.OC.Design.Interview.Business.ExportServerAdmin {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zenleza.com/ExportServer/Admin")]
    public class DataExportItem {
        
        private string nameField;
        
        private string typeField;
        
        private string questionnaireUIDField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public string QuestionnaireUID {
            get {
                return this.questionnaireUIDField;
            }
            set {
                this.questionnaireUIDField = value;
            }
        }
    }
}
