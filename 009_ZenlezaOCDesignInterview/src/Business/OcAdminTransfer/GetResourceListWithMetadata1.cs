namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class GetResourceListWithMetadata1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetResourceListWithMetadataResponse", Namespace="http://zenleza.com/oc4/admin/transfer", Order=0)]
        public GetResourceListWithMetadata1Body Body;
        
        public GetResourceListWithMetadata1() {
        }
        
        public GetResourceListWithMetadata1(GetResourceListWithMetadata1Body Body) {
            this.Body = Body;
        }
    }
}
