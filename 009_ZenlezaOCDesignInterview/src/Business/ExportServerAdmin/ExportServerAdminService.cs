namespace Zenleza.OC.Design.Interview.Business.ExportServerAdmin {
    
    /// <summary>
    /// Client of the export server's admin service (ExportServerAdminService.asmx).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ExportServerAdminServiceSoap", Namespace="http://www.zenleza.com/ExportServer/Admin")]
    public class ExportServerAdminService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ExportServerAdminService() {
            this.Url = global::Zenleza.OC.Design.Interview.Business.Properties.Settings.Default.Zenleza_OC_Design_Interview_Business_ExportServerAdminService_Export;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenleza.com/ExportServer/Admin/GetDefinition", RequestNamespace="http://www.zenleza.com/ExportServer/Admin", ResponseNamespace="http://www.zenleza.com/ExportServer/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataExportDefinition GetDefinition(string name) {
            object[] results = this.Invoke("GetDefinition", new object[] {
                        name});
            return ((DataExportDefinition)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenleza.com/ExportServer/Admin/GetDefinitions", RequestNamespace="http://www.zenleza.com/ExportServer/Admin", ResponseNamespace="http://www.zenleza.com/ExportServer/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataExportDefinition[] GetDefinitions(string[] names, bool includeReferenced) {
            object[] results = this.Invoke("GetDefinitions", new object[] {
                        names,
                        includeReferenced});
            return ((DataExportDefinition[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenleza.com/ExportServer/Admin/Save", RequestNamespace="http://www.zenleza.com/ExportServer/Admin", ResponseNamespace="http://www.zenleza.com/ExportServer/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataExportDefinition Save(DataExportDefinition def) {
            object[] results = this.Invoke("Save", new object[] {
                        def});
            return ((DataExportDefinition)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenleza.com/ExportServer/Admin/GetNamesWithExportTypeFilter", RequestNamespace="http://www.zenleza.com/ExportServer/Admin", ResponseNamespace="http://www.zenleza.com/ExportServer/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetNamesWithExportTypeFilter(string exportType, string searchString) {
            object[] results = this.Invoke("GetNamesWithExportTypeFilter", new object[] {
                        exportType,
                        searchString});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.zenleza.com/ExportServer/Admin/GetExportNamesLike", RequestNamespace="http://www.zenleza.com/ExportServer/Admin", ResponseNamespace="http://www.zenleza.com/ExportServer/Admin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DataExportItem[] GetExportNamesLike(string matchString) {
            object[] results = this.Invoke("GetExportNamesLike", new object[] {
                        matchString});
            return ((DataExportItem[])(results[0]));
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
