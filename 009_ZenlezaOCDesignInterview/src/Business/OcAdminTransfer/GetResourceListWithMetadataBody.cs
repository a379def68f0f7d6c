namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    internal partial class GetResourceListWithMetadataBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string securityToken;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string resourceType;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string searchString;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public ArrayOfString metadata;
        
        public GetResourceListWithMetadataBody() {
        }
        
        public GetResourceListWithMetadataBody(string securityToken, string resourceType, string searchString, ArrayOfString metadata) {
            this.securityToken = securityToken;
            this.resourceType = resourceType;
            this.searchString = searchString;
            this.metadata = metadata;
        }
    }
}
