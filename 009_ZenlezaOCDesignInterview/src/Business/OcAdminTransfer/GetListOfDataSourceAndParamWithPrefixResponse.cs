namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetListOfDataSourceAndParamWithPrefixResponse", WrapperNamespace="http://zenleza.com/oc4/admin/transfer", IsWrapped=true)]
    internal partial class GetListOfDataSourceAndParamWithPrefixResponse {
        
        public GetListOfDataSourceAndParamWithPrefixResponse() {
        }
    }
}
