/*
 * Client proxy for the SOAP security service, offering Login, CreateUser and CheckToken in three
 * forms each: a blocking call through Invoke, a Begin/End pair, and an Async method that reports
 * through a completed event. Every form sends its arguments positionally and reads back an object
 * array whose first item is the return value and whose second item, if any, is the out parameter.
 * The Url and UseDefaultCredentials overrides share one flag. Default credentials that were
 * switched on automatically for a localhost address are switched off again when the address moves
 * elsewhere, unless the caller chose them.
 */
namespace Zenleza.OC.AdminServiceWrapper.SecurityServiceRef {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="SecuritySoap", Namespace="http://zenleza.com/oc4/admin/security")]
    public class Security : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Each of these three callbacks is created on the first matching Async call and reused
        /// afterwards; it hands the finished call to the matching completion method.
        /// </summary>
        private System.Threading.SendOrPostCallback LoginOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckTokenOperationCompleted;
        
        /// <summary>
        /// False only while the constructor's automatic choice for a localhost address stands; set
        /// true by the caller's assignment or when the constructor sees a non-local address.
        /// </summary>
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Security() {
            // Assigning through the overriding Url property runs its setter before the flag is
            // decided; the built-in address is not a localhost one, so only the else branch
            // applies to it.
            this.Url = "http://app-server.example:81/oc4/Admin/Security.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                // For a localhost address on port 1024 or above, default credentials are switched
                // on automatically, and the flag records that the caller did not choose them.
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
                // Default credentials are dropped only when all three hold: the old address is
                // local, they were switched on automatically, and the new address is not local.
                // Example: moving from localhost:8080 to another host turns them off, and writing
                // to base leaves the flag unchanged.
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
                // Any assignment by the caller, even of the current value, marks the choice as
                // explicit, so later Url changes leave it alone.
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event LoginCompletedEventHandler LoginCompleted;
        
        /// <remarks/>
        public event CreateUserCompletedEventHandler CreateUserCompleted;
        
        /// <remarks/>
        public event CheckTokenCompletedEventHandler CheckTokenCompleted;
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/security/Login", RequestNamespace="http://zenleza.com/oc4/admin/security", ResponseNamespace="http://zenleza.com/oc4/admin/security", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Login(string userName, string password, out int errorCode) {
            // The argument array is positional and must follow the Login parameter order, as
            // BeginLogin and LoginAsync also do.
            object[] results = this.Invoke("Login", new object[] {
                        userName,
                        password});
            // results[0] is the return value, the out parameter follows it.
            errorCode = ((int)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLogin(string userName, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Login", new object[] {
                        userName,
                        password}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndLogin(System.IAsyncResult asyncResult, out int errorCode) {
            // EndInvoke gives the same array layout as Invoke, so the out value is again at index
            // 1.
            object[] results = this.EndInvoke(asyncResult);
            errorCode = ((int)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void LoginAsync(string userName, string password) {
            this.LoginAsync(userName, password, null);
        }
        
        /// <remarks/>
        public void LoginAsync(string userName, string password, object userState) {
            // The cached callback means repeated calls share one delegate; userState lets handlers
            // tell concurrent calls apart and is what CancelAsync matches on.
            if ((this.LoginOperationCompleted == null)) {
                this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
            }
            this.InvokeAsync("Login", new object[] {
                        userName,
                        password}, this.LoginOperationCompleted, userState);
        }
        
        private void OnLoginOperationCompleted(object arg) {
            // Without subscribers the result is dropped; otherwise the framework's
            // InvokeCompletedEventArgs is repackaged so handlers get typed Result and errorCode
            // properties.
            if ((this.LoginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/security/CreateUser", RequestNamespace="http://zenleza.com/oc4/admin/security", ResponseNamespace="http://zenleza.com/oc4/admin/security", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CreateUser(string securityToken, string username, string password, string[] serverRoles, out UserCreationErrorCode errorCode) {
            // The reply carries the returned string first and the UserCreationErrorCode second;
            // the casts throw if the reply holds other types.
            object[] results = this.Invoke("CreateUser", new object[] {
                        securityToken,
                        username,
                        password,
                        serverRoles});
            errorCode = ((UserCreationErrorCode)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateUser(string securityToken, string username, string password, string[] serverRoles, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateUser", new object[] {
                        securityToken,
                        username,
                        password,
                        serverRoles}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndCreateUser(System.IAsyncResult asyncResult, out UserCreationErrorCode errorCode) {
            object[] results = this.EndInvoke(asyncResult);
            errorCode = ((UserCreationErrorCode)(results[1]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void CreateUserAsync(string securityToken, string username, string password, string[] serverRoles) {
            this.CreateUserAsync(securityToken, username, password, serverRoles, null);
        }
        
        /// <remarks/>
        public void CreateUserAsync(string securityToken, string username, string password, string[] serverRoles, object userState) {
            if ((this.CreateUserOperationCompleted == null)) {
                this.CreateUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateUserOperationCompleted);
            }
            this.InvokeAsync("CreateUser", new object[] {
                        securityToken,
                        username,
                        password,
                        serverRoles}, this.CreateUserOperationCompleted, userState);
        }
        
        private void OnCreateUserOperationCompleted(object arg) {
            if ((this.CreateUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateUserCompleted(this, new CreateUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/security/CheckToken", RequestNamespace="http://zenleza.com/oc4/admin/security", ResponseNamespace="http://zenleza.com/oc4/admin/security", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckToken(string securityToken) {
            // CheckToken has no out parameter, so only the first reply item, the boolean, is read.
            object[] results = this.Invoke("CheckToken", new object[] {
                        securityToken});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckToken(string securityToken, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckToken", new object[] {
                        securityToken}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndCheckToken(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void CheckTokenAsync(string securityToken) {
            this.CheckTokenAsync(securityToken, null);
        }
        
        /// <remarks/>
        public void CheckTokenAsync(string securityToken, object userState) {
            if ((this.CheckTokenOperationCompleted == null)) {
                this.CheckTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckTokenOperationCompleted);
            }
            this.InvokeAsync("CheckToken", new object[] {
                        securityToken}, this.CheckTokenOperationCompleted, userState);
        }
        
        private void OnCheckTokenOperationCompleted(object arg) {
            if ((this.CheckTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckTokenCompleted(this, new CheckTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            // Exposes the base CancelAsync publicly; it cancels the pending Async call started
            // with the same userState, whose completed event then reports Cancelled.
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            // Null or empty was handled above; any other string that is not an absolute URI makes
            // the Uri constructor throw.
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
