namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    internal partial class GetResourceListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public ResourceDescriptor[] GetResourceListResult;
        
        public GetResourceListResponseBody() {
        }
        
        public GetResourceListResponseBody(ResourceDescriptor[] GetResourceListResult) {
            this.GetResourceListResult = GetResourceListResult;
        }
    }
}
