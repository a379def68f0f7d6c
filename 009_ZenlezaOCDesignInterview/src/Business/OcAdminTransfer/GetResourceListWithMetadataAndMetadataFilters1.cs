namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    internal partial class GetResourceListWithMetadataAndMetadataFilters1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetResourceListWithMetadataAndMetadataFiltersResponse", Namespace="http://zenleza.com/oc4/admin/transfer", Order=0)]
        public GetResourceListWithMetadataAndMetadataFilters1Body Body;
        
        public GetResourceListWithMetadataAndMetadataFilters1() {
        }
        
        public GetResourceListWithMetadataAndMetadataFilters1(GetResourceListWithMetadataAndMetadataFilters1Body Body) {
            this.Body = Body;
        }
    }
}
