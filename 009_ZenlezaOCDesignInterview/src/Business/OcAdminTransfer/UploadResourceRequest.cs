namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class UploadResourceRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UploadResource", Namespace="http://zenleza.com/oc4/admin/transfer", Order=0)]
        public UploadResourceRequestBody Body;
        
        public UploadResourceRequest() {
        }
        
        public UploadResourceRequest(UploadResourceRequestBody Body) {
            this.Body = Body;
        }
    }
}
