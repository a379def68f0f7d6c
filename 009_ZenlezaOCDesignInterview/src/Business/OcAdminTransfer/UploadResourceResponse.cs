namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class UploadResourceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UploadResourceResponse", Namespace="http://zenleza.com/oc4/admin/transfer", Order=0)]
        public UploadResourceResponseBody Body;
        
        public UploadResourceResponse() {
        }
        
        public UploadResourceResponse(UploadResourceResponseBody Body) {
            this.Body = Body;
        }
    }
}
