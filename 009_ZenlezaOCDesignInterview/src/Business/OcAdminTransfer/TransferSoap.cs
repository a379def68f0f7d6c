namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    using System.ServiceModel;
    using System;
    using System.Xml.Serialization;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://zenleza.com/oc4/admin/transfer", ConfigurationName="OcAdminTransfer.TransferSoap")]
    internal interface TransferSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/UploadResource", ReplyAction="*")]
        UploadResourceResponse UploadResource(UploadResourceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/DownloadResource", ReplyAction="*")]
        DownloadResourceResponse DownloadResource(DownloadResourceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetSupportedTypes", ReplyAction="*")]
        GetSupportedTypesResponse GetSupportedTypes(GetSupportedTypesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetResourceList", ReplyAction="*")]
        GetResourceListResponse GetResourceList(GetResourceListRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetResourceListWithMetadata", ReplyAction="*")]
        GetResourceListWithMetadata1 GetResourceList1(GetResourceListWithMetadata request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetResourceListWithMetadataAndMetadataFilters", ReplyAction="*")]
        GetResourceListWithMetadataAndMetadataFilters1 GetResourceList2(GetResourceListWithMetadataAndMetadataFilters request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetWebServiceData", ReplyAction="*")]
        GetWebServiceDataResponse GetWebServiceData(GetWebServiceDataRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetDatasourceItemsAttributes", ReplyAction="*")]
        GetDatasourceItemsAttributesResponse GetDatasourceItemsAttributes(GetDatasourceItemsAttributesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetListOfDataSource", ReplyAction="*")]
        GetListOfDataSourceResponse GetListOfDataSource(GetListOfDataSourceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetListOfInputParamsFromDataSources", ReplyAction="*")]
        GetListOfInputParamsFromDataSourcesResponse GetListOfInputParamsFromDataSources(GetListOfInputParamsFromDataSourcesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://zenleza.com/oc4/admin/transfer/GetListOfDataSourceAndParamWithPrefix", ReplyAction="*")]
        GetListOfDataSourceAndParamWithPrefixResponse GetListOfDataSourceAndParamWithPrefix(GetListOfDataSourceAndParamWithPrefixRequest request);
    }
}
