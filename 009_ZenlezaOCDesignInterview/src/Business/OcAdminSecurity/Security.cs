namespace Zenleza.OC.Design.Interview.Business.OcAdminSecurity {
    
    /// <summary>
    /// Client of the OC admin login service (Security.asmx); the caller sets Url.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SecuritySoap", Namespace="http://zenleza.com/oc4/admin/security")]
    public class Security : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/security/Login", RequestNamespace="http://zenleza.com/oc4/admin/security", ResponseNamespace="http://zenleza.com/oc4/admin/security", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Login(string userName, string password, out int errorCode) {
            object[] results = this.Invoke("Login", new object[] {
                        userName,
                        password});
            errorCode = ((int)(results[1]));
            return ((string)(results[0]));
        }
    }
}
