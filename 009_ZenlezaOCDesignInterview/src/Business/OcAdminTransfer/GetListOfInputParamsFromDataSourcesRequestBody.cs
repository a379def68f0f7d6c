namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    internal partial class GetListOfInputParamsFromDataSourcesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string datasource;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string prefixInput;
        
        public GetListOfInputParamsFromDataSourcesRequestBody() {
        }
        
        public GetListOfInputParamsFromDataSourcesRequestBody(string datasource, string prefixInput) {
            this.datasource = datasource;
            this.prefixInput = prefixInput;
        }
    }
}
