namespace Zenleza.OC.Design.Interview.Business.ExportServerAdmin {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.zenleza.com/ExportServer/Admin")]
    public class DataExportDefinition {
        
        private int _idField;
        
        private byte[] _stampField;
        
        private string nameField;
        
        private string typeField;
        
        private string dataField;
        
        private string questionnaireUidField;
        
        /// <remarks/>
        public int _id {
            get {
                return this._idField;
            }
            set {
                this._idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] _stamp {
            get {
                return this._stampField;
            }
            set {
                this._stampField = value;
            }
        }
        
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
        public string Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
        
        /// <remarks/>
        public string QuestionnaireUid {
            get {
                return this.questionnaireUidField;
            }
            set {
                this.questionnaireUidField = value;
            }
        }
    }
}
