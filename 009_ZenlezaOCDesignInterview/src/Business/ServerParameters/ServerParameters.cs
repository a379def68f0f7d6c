#pragma warning disable 1591

namespace Zenleza.OC.Design.Interview.Business.ServerParameters {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetParametersCompletedEventHandler(object sender, GetParametersCompletedEventArgs e);
}

#pragma warning restore 1591

namespace Zenleza.OC.Design.Interview.Business.ServerParameters {
    
    /// <summary>
    /// Client of the server's system parameter service (ServerParameters.asmx).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServerParametersSoap", Namespace="http://zenleza.com/oc4/admin/serverparameters")]
    public class ServerParameters : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ServerParameters() {
            this.Url = global::Zenleza.OC.Design.Interview.Business.Properties.Settings.Default.Zenleza_OC_Design_Interview_Business_ServerParameters_ServerParameters;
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
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/serverparameters/GetFullVersion", RequestNamespace="http://zenleza.com/oc4/admin/serverparameters", ResponseNamespace="http://zenleza.com/oc4/admin/serverparameters", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetFullVersion() {
            object[] results = this.Invoke("GetFullVersion", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/serverparameters/GetParameter", RequestNamespace="http://zenleza.com/oc4/admin/serverparameters", ResponseNamespace="http://zenleza.com/oc4/admin/serverparameters", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OCServerParameter GetParameter(string securityToken, string name) {
            object[] results = this.Invoke("GetParameter", new object[] {
                        securityToken,
                        name});
            return ((OCServerParameter)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/serverparameters/SetParameterWithDescription", RequestNamespace="http://zenleza.com/oc4/admin/serverparameters", ResponseNamespace="http://zenleza.com/oc4/admin/serverparameters", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetParameterWithDescription(string securityToken, string name, string value, string description) {
            this.Invoke("SetParameterWithDescription", new object[] {
                        securityToken,
                        name,
                        value,
                        description});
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
