namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    /// <summary>
    /// WCF client of the OC admin transfer service (Transfer.asmx) over the TransferSoap contract.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal partial class TransferSoapClient : System.ServiceModel.ClientBase<TransferSoap>, TransferSoap {
        
        public TransferSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadResourceResponse TransferSoap.UploadResource(UploadResourceRequest request) {
            return base.Channel.UploadResource(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DownloadResourceResponse TransferSoap.DownloadResource(DownloadResourceRequest request) {
            return base.Channel.DownloadResource(request);
        }
        
        public System.Xml.Linq.XElement DownloadResource(string securityToken, ResourceRequestDescriptor[] requestedResources) {
            DownloadResourceRequest inValue = new DownloadResourceRequest();
            inValue.Body = new DownloadResourceRequestBody();
            inValue.Body.securityToken = securityToken;
            inValue.Body.requestedResources = requestedResources;
            DownloadResourceResponse retVal = ((TransferSoap)(this)).DownloadResource(inValue);
            return retVal.Body.DownloadResourceResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetSupportedTypesResponse TransferSoap.GetSupportedTypes(GetSupportedTypesRequest request) {
            return base.Channel.GetSupportedTypes(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetResourceListResponse TransferSoap.GetResourceList(GetResourceListRequest request) {
            return base.Channel.GetResourceList(request);
        }
        
        public ResourceDescriptor[] GetResourceList(string securityToken, string resourceType, string searchString) {
            GetResourceListRequest inValue = new GetResourceListRequest();
            inValue.Body = new GetResourceListRequestBody();
            inValue.Body.securityToken = securityToken;
            inValue.Body.resourceType = resourceType;
            inValue.Body.searchString = searchString;
            GetResourceListResponse retVal = ((TransferSoap)(this)).GetResourceList(inValue);
            return retVal.Body.GetResourceListResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetResourceListWithMetadata1 TransferSoap.GetResourceList1(GetResourceListWithMetadata request) {
            return base.Channel.GetResourceList1(request);
        }
        
        public ResourceDescriptor[] GetResourceList1(string securityToken, string resourceType, string searchString, ArrayOfString metadata) {
            GetResourceListWithMetadata inValue = new GetResourceListWithMetadata();
            inValue.Body = new GetResourceListWithMetadataBody();
            inValue.Body.securityToken = securityToken;
            inValue.Body.resourceType = resourceType;
            inValue.Body.searchString = searchString;
            inValue.Body.metadata = metadata;
            GetResourceListWithMetadata1 retVal = ((TransferSoap)(this)).GetResourceList1(inValue);
            return retVal.Body.GetResourceListWithMetadataResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetResourceListWithMetadataAndMetadataFilters1 TransferSoap.GetResourceList2(GetResourceListWithMetadataAndMetadataFilters request) {
            return base.Channel.GetResourceList2(request);
        }
        
        public ResourceDescriptor[] GetResourceList2(string securityToken, string resourceType, string searchString, ArrayOfString metadata, ArrayOfString metadataFilters) {
            GetResourceListWithMetadataAndMetadataFilters inValue = new GetResourceListWithMetadataAndMetadataFilters();
            inValue.Body = new GetResourceListWithMetadataAndMetadataFiltersBody();
            inValue.Body.securityToken = securityToken;
            inValue.Body.resourceType = resourceType;
            inValue.Body.searchString = searchString;
            inValue.Body.metadata = metadata;
            inValue.Body.metadataFilters = metadataFilters;
            GetResourceListWithMetadataAndMetadataFilters1 retVal = ((TransferSoap)(this)).GetResourceList2(inValue);
            return retVal.Body.GetResourceListWithMetadataAndMetadataFiltersResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetWebServiceDataResponse TransferSoap.GetWebServiceData(GetWebServiceDataRequest request) {
            return base.Channel.GetWebServiceData(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetDatasourceItemsAttributesResponse TransferSoap.GetDatasourceItemsAttributes(GetDatasourceItemsAttributesRequest request) {
            return base.Channel.GetDatasourceItemsAttributes(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetListOfDataSourceResponse TransferSoap.GetListOfDataSource(GetListOfDataSourceRequest request) {
            return base.Channel.GetListOfDataSource(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetListOfInputParamsFromDataSourcesResponse TransferSoap.GetListOfInputParamsFromDataSources(GetListOfInputParamsFromDataSourcesRequest request) {
            return base.Channel.GetListOfInputParamsFromDataSources(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetListOfDataSourceAndParamWithPrefixResponse TransferSoap.GetListOfDataSourceAndParamWithPrefix(GetListOfDataSourceAndParamWithPrefixRequest request) {
            return base.Channel.GetListOfDataSourceAndParamWithPrefix(request);
        }
    }
}
