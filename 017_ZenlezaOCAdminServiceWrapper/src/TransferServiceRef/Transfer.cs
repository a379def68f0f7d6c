/*
 * Client proxy that calls the transfer SOAP service over HTTP. It passes each operation's
 * arguments to the SoapHttpClientProtocol base in their declared order and casts the first reply
 * value back to the declared type. Every operation has three calling styles: a blocking call
 * through Invoke, a Begin/End pair sharing an IAsyncResult, and an event style. In the event
 * style, a lazily cached SendOrPostCallback turns InvokeCompletedEventArgs into a typed
 * completed-event args object. The Url and UseDefaultCredentials shadows share one flag, so moving
 * from a local endpoint to a remote one turns default credentials off unless the caller chose
 * them. ResourceDescriptor and the completed-event args classes carry the replies.
 */
namespace Zenleza.OC.AdminServiceWrapper.TransferServiceRef {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="TransferSoap", Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class Transfer : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Completion callbacks for the event-style calls. Each ...Async method creates its
        /// callback on first use and reuses it on every later call of that operation. Each callback
        /// routes to the matching On...OperationCompleted method.
        /// </summary>
        private System.Threading.SendOrPostCallback UploadResourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback DownloadResourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSupportedTypesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetResourceListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetResourceList1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetResourceList2OperationCompleted;
        
        /// <summary>
        /// True once the caller has assigned UseDefaultCredentials, or when the constructor's URL
        /// is not local. While it stays false, the Url setter may switch default credentials off by
        /// itself.
        /// </summary>
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Transfer() {
            // Assigns through the shadowing Url property, so the setter's credential check runs
            // against the current base.Url. Unless base.Url is already a local address, that check
            // fails and only the address is stored.
            this.Url = "http://app-server.example:81/oc4/Admin/Transfer.asmx";
            // A local endpoint turns default credentials on. The flag is cleared on the next line
            // because the UseDefaultCredentials setter has just set it to true. Swapping these two
            // lines would leave the flag true and stop the Url setter from undoing this default
            // later.
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                // A non-local starting URL marks the credentials as settled, so later Url changes
                // never alter UseDefaultCredentials on their own.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <summary>
        /// Shadows the base Url so that changing the address can undo the default credentials the
        /// constructor switched on for a local endpoint.
        /// </summary>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                // All three conditions must hold: the old address is local, the caller never set
                // credentials, and the new address is not local. Example: moving from localhost on
                // port 8080 to a remote host turns default credentials off, while moving between
                // two localhost ports of 1024 or more changes nothing. The test reads base.Url, so
                // it must run before the assignment below.
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    // Writes the base property directly so the explicit flag stays false. Going
                    // through this class's own setter would mark the value as chosen by the
                    // caller.
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <summary>
        /// Shadows the base property so that any assignment, true or false, is recorded as
        /// explicit. From then on the Url setter never overrides it.
        /// </summary>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                // Set after the base assignment. The constructor depends on this and clears the
                // flag again right after its own automatic assignment.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event UploadResourceCompletedEventHandler UploadResourceCompleted;
        
        /// <remarks/>
        public event DownloadResourceCompletedEventHandler DownloadResourceCompleted;
        
        /// <remarks/>
        public event GetSupportedTypesCompletedEventHandler GetSupportedTypesCompleted;
        
        /// <remarks/>
        public event GetResourceListCompletedEventHandler GetResourceListCompleted;
        
        /// <remarks/>
        public event GetResourceList1CompletedEventHandler GetResourceList1Completed;
        
        /// <remarks/>
        public event GetResourceList2CompletedEventHandler GetResourceList2Completed;
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/UploadResource", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UploadResource(string securityToken, System.Xml.XmlNode resourceData) {
            // The operation name selects this method's SOAP metadata, and the array must list
            // arguments in parameter order. No reply value is read because the operation returns
            // nothing.
            this.Invoke("UploadResource", new object[] {
                        securityToken,
                        resourceData});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUploadResource(string securityToken, System.Xml.XmlNode resourceData, System.AsyncCallback callback, object asyncState) {
            // Returns at once. The same IAsyncResult must later go to EndUploadResource, which
            // waits for the reply and throws any failure of the call.
            return this.BeginInvoke("UploadResource", new object[] {
                        securityToken,
                        resourceData}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndUploadResource(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void UploadResourceAsync(string securityToken, System.Xml.XmlNode resourceData) {
            // Passes a null userState, so the completed event reports null in UserState.
            this.UploadResourceAsync(securityToken, resourceData, null);
        }
        
        /// <remarks/>
        public void UploadResourceAsync(string securityToken, System.Xml.XmlNode resourceData, object userState) {
            // The delegate is built on the first event-style upload and kept in the field, so
            // later calls do not allocate a new one.
            if ((this.UploadResourceOperationCompleted == null)) {
                this.UploadResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUploadResourceOperationCompleted);
            }
            // InvokeAsync returns at once. When the reply or failure arrives, the cached callback
            // is run with an InvokeCompletedEventArgs as its argument.
            this.InvokeAsync("UploadResource", new object[] {
                        securityToken,
                        resourceData}, this.UploadResourceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raises UploadResourceCompleted only when a handler is attached; with none, the outcome,
        /// including any error, is dropped. The operation has no reply values, so plain
        /// AsyncCompletedEventArgs carries only the error, the cancellation flag and the user
        /// state.
        /// </summary>
        private void OnUploadResourceOperationCompleted(object arg) {
            if ((this.UploadResourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UploadResourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/DownloadResource", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode DownloadResource(string securityToken, [global::System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)] ResourceRequestDescriptor[] requestedResources) {
            // Sends the token and then the descriptor array. Invoke returns the reply values with
            // the operation's return value at index 0.
            object[] results = this.Invoke("DownloadResource", new object[] {
                        securityToken,
                        requestedResources});
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDownloadResource(string securityToken, ResourceRequestDescriptor[] requestedResources, System.AsyncCallback callback, object asyncState) {
            // Pair this call with EndDownloadResource on the returned IAsyncResult. The optional
            // callback runs when the reply is ready and may call End itself.
            return this.BeginInvoke("DownloadResource", new object[] {
                        securityToken,
                        requestedResources}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Xml.XmlNode EndDownloadResource(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the reply has not arrived yet and throws the call's exception.
            // Otherwise index 0 holds the returned XmlNode.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }
        
        /// <remarks/>
        public void DownloadResourceAsync(string securityToken, ResourceRequestDescriptor[] requestedResources) {
            this.DownloadResourceAsync(securityToken, requestedResources, null);
        }
        
        /// <remarks/>
        public void DownloadResourceAsync(string securityToken, ResourceRequestDescriptor[] requestedResources, object userState) {
            if ((this.DownloadResourceOperationCompleted == null)) {
                // Created once per proxy instance, like the upload callback, and shared by every
                // later event-style download.
                this.DownloadResourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDownloadResourceOperationCompleted);
            }
            this.InvokeAsync("DownloadResource", new object[] {
                        securityToken,
                        requestedResources}, this.DownloadResourceOperationCompleted, userState);
        }
        
        private void OnDownloadResourceOperationCompleted(object arg) {
            if ((this.DownloadResourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Copies Results, Error, Cancelled and UserState into the typed args. Handlers
                // read the reply only through Result, which throws instead of returning when the
                // call failed or was cancelled.
                this.DownloadResourceCompleted(this, new DownloadResourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetSupportedTypes", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetSupportedTypes() {
            // The operation takes no arguments, so an empty array is sent. The reply's string
            // array is at index 0.
            object[] results = this.Invoke("GetSupportedTypes", new object[0]);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSupportedTypes(System.AsyncCallback callback, object asyncState) {
            // The empty argument array matches the synchronous form. The strings come back from
            // EndGetSupportedTypes.
            return this.BeginInvoke("GetSupportedTypes", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string[] EndGetSupportedTypes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        public void GetSupportedTypesAsync() {
            this.GetSupportedTypesAsync(null);
        }
        
        /// <remarks/>
        public void GetSupportedTypesAsync(object userState) {
            if ((this.GetSupportedTypesOperationCompleted == null)) {
                this.GetSupportedTypesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSupportedTypesOperationCompleted);
            }
            // Same pattern as the other event-style calls: the callback is cached, then the
            // request is started without blocking.
            this.InvokeAsync("GetSupportedTypes", new object[0], this.GetSupportedTypesOperationCompleted, userState);
        }
        
        private void OnGetSupportedTypesOperationCompleted(object arg) {
            if ((this.GetSupportedTypesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // A handler attached after the reply has been handled here does not receive it;
                // attach before calling GetSupportedTypesAsync.
                this.GetSupportedTypesCompleted(this, new GetSupportedTypesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetResourceList", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ResourceDescriptor[] GetResourceList(string securityToken, string resourceType, string searchString) {
            // The three strings travel in this order: token, resource type, search string. The
            // reply is cast to ResourceDescriptor[] from index 0.
            object[] results = this.Invoke("GetResourceList", new object[] {
                        securityToken,
                        resourceType,
                        searchString});
            return ((ResourceDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetResourceList(string securityToken, string resourceType, string searchString, System.AsyncCallback callback, object asyncState) {
            // Uses the plain "GetResourceList" message, so it matches only the three-argument
            // overload.
            return this.BeginInvoke("GetResourceList", new object[] {
                        securityToken,
                        resourceType,
                        searchString}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResourceDescriptor[] EndGetResourceList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResourceDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public void GetResourceListAsync(string securityToken, string resourceType, string searchString) {
            this.GetResourceListAsync(securityToken, resourceType, searchString, null);
        }
        
        /// <remarks/>
        public void GetResourceListAsync(string securityToken, string resourceType, string searchString, object userState) {
            if ((this.GetResourceListOperationCompleted == null)) {
                this.GetResourceListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetResourceListOperationCompleted);
            }
            this.InvokeAsync("GetResourceList", new object[] {
                        securityToken,
                        resourceType,
                        searchString}, this.GetResourceListOperationCompleted, userState);
        }
        
        private void OnGetResourceListOperationCompleted(object arg) {
            if ((this.GetResourceListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the reply in GetResourceListCompletedEventArgs, whose Result does the
                // ResourceDescriptor[] cast after checking for failure.
                this.GetResourceListCompleted(this, new GetResourceListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.WebMethodAttribute(MessageName="GetResourceList1")]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetResourceListWithMetadata", RequestElementName="GetResourceListWithMetadata", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseElementName="GetResourceListWithMetadataResponse", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlArrayAttribute("GetResourceListWithMetadataResult")]
        public ResourceDescriptor[] GetResourceList(string securityToken, string resourceType, string searchString, string[] metadata) {
            // The GetResourceList overloads share one C# name, so each is invoked by its
            // MessageName, here "GetResourceList1". The SOAP action and request element use the
            // ...WithMetadata names from the attribute. Changing the MessageName without changing
            // this string breaks the lookup.
            object[] results = this.Invoke("GetResourceList1", new object[] {
                        securityToken,
                        resourceType,
                        searchString,
                        metadata});
            return ((ResourceDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetResourceList1(string securityToken, string resourceType, string searchString, string[] metadata, System.AsyncCallback callback, object asyncState) {
            // Sends the same four arguments in the same order as the synchronous overload with
            // metadata, under the "GetResourceList1" message.
            return this.BeginInvoke("GetResourceList1", new object[] {
                        securityToken,
                        resourceType,
                        searchString,
                        metadata}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResourceDescriptor[] EndGetResourceList1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The return attribute on the synchronous overload names the result array element, and
            // the cast here yields the same ResourceDescriptor[].
            return ((ResourceDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public void GetResourceList1Async(string securityToken, string resourceType, string searchString, string[] metadata) {
            this.GetResourceList1Async(securityToken, resourceType, searchString, metadata, null);
        }
        
        /// <remarks/>
        public void GetResourceList1Async(string securityToken, string resourceType, string searchString, string[] metadata, object userState) {
            // Uses its own cached callback field, so completions of this overload raise
            // GetResourceList1Completed and never GetResourceListCompleted.
            if ((this.GetResourceList1OperationCompleted == null)) {
                this.GetResourceList1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetResourceList1OperationCompleted);
            }
            this.InvokeAsync("GetResourceList1", new object[] {
                        securityToken,
                        resourceType,
                        searchString,
                        metadata}, this.GetResourceList1OperationCompleted, userState);
        }
        
        private void OnGetResourceList1OperationCompleted(object arg) {
            if ((this.GetResourceList1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds GetResourceList1CompletedEventArgs from the same four values as the other
                // handlers.
                this.GetResourceList1Completed(this, new GetResourceList1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [global::System.Web.Services.WebMethodAttribute(MessageName="GetResourceList2")]
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://zenleza.com/oc4/admin/transfer/GetResourceListWithMetadataAndMetadataF" +
            "ilters", RequestElementName="GetResourceListWithMetadataAndMetadataFilters", RequestNamespace="http://zenleza.com/oc4/admin/transfer", ResponseElementName="GetResourceListWithMetadataAndMetadataFiltersResponse", ResponseNamespace="http://zenleza.com/oc4/admin/transfer", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: global::System.Xml.Serialization.XmlArrayAttribute("GetResourceListWithMetadataAndMetadataFiltersResult")]
        public ResourceDescriptor[] GetResourceList(string securityToken, string resourceType, string searchString, string[] metadata, string[] metadataFilters) {
            // Adds metadataFilters as the fifth argument and sends it under the "GetResourceList2"
            // message. The serializer maps the arguments to request child elements by their
            // declared order.
            object[] results = this.Invoke("GetResourceList2", new object[] {
                        securityToken,
                        resourceType,
                        searchString,
                        metadata,
                        metadataFilters});
            return ((ResourceDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetResourceList2(string securityToken, string resourceType, string searchString, string[] metadata, string[] metadataFilters, System.AsyncCallback callback, object asyncState) {
            // Must list the five arguments in the same order as the synchronous overload with
            // filters, or the values land in the wrong request elements.
            return this.BeginInvoke("GetResourceList2", new object[] {
                        securityToken,
                        resourceType,
                        searchString,
                        metadata,
                        metadataFilters}, callback, asyncState);
        }
        
        /// <remarks/>
        public ResourceDescriptor[] EndGetResourceList2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ResourceDescriptor[])(results[0]));
        }
        
        /// <remarks/>
        public void GetResourceList2Async(string securityToken, string resourceType, string searchString, string[] metadata, string[] metadataFilters) {
            // Forwards with a null userState, like the other short ...Async forms.
            this.GetResourceList2Async(securityToken, resourceType, searchString, metadata, metadataFilters, null);
        }
        
        /// <remarks/>
        public void GetResourceList2Async(string securityToken, string resourceType, string searchString, string[] metadata, string[] metadataFilters, object userState) {
            if ((this.GetResourceList2OperationCompleted == null)) {
                this.GetResourceList2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetResourceList2OperationCompleted);
            }
            // Started through InvokeAsync with its own cached callback, so its completion raises
            // GetResourceList2Completed.
            this.InvokeAsync("GetResourceList2", new object[] {
                        securityToken,
                        resourceType,
                        searchString,
                        metadata,
                        metadataFilters}, this.GetResourceList2OperationCompleted, userState);
        }
        
        private void OnGetResourceList2OperationCompleted(object arg) {
            if ((this.GetResourceList2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Builds GetResourceList2CompletedEventArgs; its Result throws for a failed or
                // cancelled call instead of returning a list.
                this.GetResourceList2Completed(this, new GetResourceList2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        /// <summary>
        /// Cancels the asynchronous operation associated with the specified userState.
        /// </summary>
        public new void CancelAsync(object userState) {
            // Forwards to the base class, which cancels the pending event-style call started with
            // the same userState. It has no effect on blocking or Begin/End calls.
            base.CancelAsync(userState);
        }
        
        /// <summary>
        /// An address counts as local only when its host is "localhost" in any letter case and its
        /// port is 1024 or higher. Examples: localhost on port 8080 gives true; localhost with no
        /// port uses the http default of 80 and gives false; a loopback address written as digits
        /// gives false, because only the host name is compared.
        /// </summary>
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                // Null or empty counts as not local, which lets the Url setter test base.Url
                // before any address has been stored.
                return false;
            }
            // System.Uri throws UriFormatException for a relative or malformed string. When the
            // setter's first two checks pass, such a new URL makes the setter throw before the
            // address is stored.
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class ResourceDescriptor {
        
        /// <summary>
        /// Reply item of the GetResourceList calls. XmlSerializer fills each public string property
        /// from the matching child element, and any element missing from the reply leaves its
        /// property null.
        /// </summary>
        private string nameField;
        
        private string textField;
        
        private string descriptionField;
        
        /// <summary>
        /// Arrives as a single string, not split per requested metadata name; any parsing is left
        /// to the caller.
        /// </summary>
        private string metadataField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string Metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DownloadResourceCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Reply values taken from InvokeCompletedEventArgs.Results; the operation's return value
        /// is at index 0.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only the proxy's completion handler builds it.
        /// </summary>
        internal DownloadResourceCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public global::System.Xml.XmlNode Result {
            get {
                // Throws TargetInvocationException wrapping Error when the call failed, and
                // InvalidOperationException when it was cancelled. As a result, results is read
                // only after a successful reply.
                this.RaiseExceptionIfNecessary();
                return ((global::System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetSupportedTypesCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetSupportedTypesCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Stores the array as given. On a failed call it is not read, because Result throws
            // first.
            this.results = results;
        }
        
        /// <remarks/>
        public string[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The service's string array from index 0, read only after the failure check
                // above.
                return ((string[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetResourceListCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetResourceListCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Same shape as the download args, but typed for the three-argument list call.
            this.results = results;
        }
        
        /// <remarks/>
        public ResourceDescriptor[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResourceDescriptor[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetResourceList1CompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetResourceList1CompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Kept apart from the other list args so that each overload's event has its own type.
            this.results = results;
        }
        
        /// <remarks/>
        public ResourceDescriptor[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ResourceDescriptor[])(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetResourceList2CompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetResourceList2CompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ResourceDescriptor[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Casts index 0 to ResourceDescriptor[] after the failure check, exactly as the
                // two other list args do.
                return ((ResourceDescriptor[])(this.results[0]));
            }
        }
    }
}
