namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    internal partial class GetResourceListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string securityToken;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string resourceType;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string searchString;
        
        public GetResourceListRequestBody() {
        }
        
        public GetResourceListRequestBody(string securityToken, string resourceType, string searchString) {
            this.securityToken = securityToken;
            this.resourceType = resourceType;
            this.searchString = searchString;
        }
    }
}
