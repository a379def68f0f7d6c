namespace Zenleza.OC.Design.Interview.Business.OcScriptService {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://Zenleza.com/OC/ScriptService")]
    public class QueryFilter {
        
        private QueryFilterMatchType matchTypeField;
        
        private bool negativeMatchTypeField;
        
        private string matchExpressionField;
        
        /// <remarks/>
        public QueryFilterMatchType MatchType {
            get {
                return this.matchTypeField;
            }
            set {
                this.matchTypeField = value;
            }
        }
        
        /// <remarks/>
        public bool NegativeMatchType {
            get {
                return this.negativeMatchTypeField;
            }
            set {
                this.negativeMatchTypeField = value;
            }
        }
        
        /// <remarks/>
        public string MatchExpression {
            get {
                return this.matchExpressionField;
            }
            set {
                this.matchExpressionField = value;
            }
        }
    }
}
