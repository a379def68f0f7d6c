namespace Zenleza.OC.OCMS.InterviewEditor.OcDataSource
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the OC admin Transfer web service, as far as the questionnaire editor calls it:
    /// the data sources of a server and their parameters. The editor sets Url per server.
    /// </summary>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="TransferSoap", Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class Transfer : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetListOfDataSource", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSourceAndDataItemsName[] GetListOfDataSource()
        {
            object[] results = Invoke("GetListOfDataSource", new object[0]);
            return (DataSourceAndDataItemsName[])results[0];
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetListOfInputParamsFromDataSources", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSourceAndDataItemsName[] GetListOfInputParamsFromDataSources()
        {
            object[] results = Invoke("GetListOfInputParamsFromDataSources", new object[0]);
            return (DataSourceAndDataItemsName[])results[0];
        }

        /// <remarks/>
        [SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetListOfDataSourceAndParamWithPrefix", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public DataSourceAndDataItemsName[] GetListOfDataSourceAndParamWithPrefix(string attributePrefix, string inputParamPrefix)
        {
            object[] results = Invoke("GetListOfDataSourceAndParamWithPrefix", new object[] { attributePrefix, inputParamPrefix });
            return (DataSourceAndDataItemsName[])results[0];
        }
    }
}
