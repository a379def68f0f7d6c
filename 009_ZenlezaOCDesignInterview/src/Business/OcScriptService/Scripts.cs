namespace Zenleza.OC.Design.Interview.Business.OcScriptService {
    [System.Web.Services.WebServiceBinding(Name="ScriptsSoap", Namespace="http://Zenleza.com/OC/ScriptService")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Scripts : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CompileAllOperationCompleted;
        
        private System.Threading.SendOrPostCallback CompileOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetScriptStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetScriptsOperationCompleted;
        
        private System.Threading.SendOrPostCallback PutScriptsOperationCompleted;
        
        private System.Threading.SendOrPostCallback PutScripts1OperationCompleted;
        
        private System.Threading.SendOrPostCallback DeleteScriptsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetList1OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetList2OperationCompleted;
        
        private System.Threading.SendOrPostCallback GetList3OperationCompleted;
        
        private System.Threading.SendOrPostCallback Compile1OperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Scripts() {
            this.Url = global::Zenleza.OC.Design.Interview.Business.Properties.Settings.Default.Zenleza_OC_Design_Interview_Business_OcScriptService_Scripts;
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
        public event CompileAllCompletedEventHandler CompileAllCompleted;
        
        /// <remarks/>
        public event CompileCompletedEventHandler CompileCompleted;
        
        /// <remarks/>
        public event GetScriptStatusCompletedEventHandler GetScriptStatusCompleted;
        
        /// <remarks/>
        public event GetScriptsCompletedEventHandler GetScriptsCompleted;
        
        /// <remarks/>
        public event PutScriptsCompletedEventHandler PutScriptsCompleted;
        
        /// <remarks/>
        public event PutScripts1CompletedEventHandler PutScripts1Completed;
        
        /// <remarks/>
        public event DeleteScriptsCompletedEventHandler DeleteScriptsCompleted;
        
        /// <remarks/>
        public event GetListCompletedEventHandler GetListCompleted;
        
        /// <remarks/>
        public event GetList1CompletedEventHandler GetList1Completed;
        
        /// <remarks/>
        public event GetList2CompletedEventHandler GetList2Completed;
        
        /// <remarks/>
        public event GetList3CompletedEventHandler GetList3Completed;
        
        /// <remarks/>
        public event Compile1CompletedEventHandler Compile1Completed;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/CompileAll", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CompileResult[] CompileAll() {
            object[] results = this.Invoke("CompileAll", new object[0]);
            return ((CompileResult[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCompileAll(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CompileAll", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public CompileResult[] EndCompileAll(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompileResult[])(results[0]));
        }
        
        /// <remarks/>
        public void CompileAllAsync() {
            this.CompileAllAsync(null);
        }
        
        /// <remarks/>
        public void CompileAllAsync(object userState) {
            if ((this.CompileAllOperationCompleted == null)) {
                this.CompileAllOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCompileAllOperationCompleted);
            }
            this.InvokeAsync("CompileAll", new object[0], this.CompileAllOperationCompleted, userState);
        }
        
        private void OnCompileAllOperationCompleted(object arg) {
            if ((this.CompileAllCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CompileAllCompleted(this, new CompileAllCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/Compile", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CompileResult[] Compile(ScriptIdentifier[] scripts) {
            object[] results = this.Invoke("Compile", new object[] {
                        scripts});
            return ((CompileResult[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCompile(ScriptIdentifier[] scripts, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Compile", new object[] {
                        scripts}, callback, asyncState);
        }
        
        /// <remarks/>
        public CompileResult[] EndCompile(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompileResult[])(results[0]));
        }
        
        /// <remarks/>
        public void CompileAsync(ScriptIdentifier[] scripts) {
            this.CompileAsync(scripts, null);
        }
        
        /// <remarks/>
        public void CompileAsync(ScriptIdentifier[] scripts, object userState) {
            if ((this.CompileOperationCompleted == null)) {
                this.CompileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCompileOperationCompleted);
            }
            this.InvokeAsync("Compile", new object[] {
                        scripts}, this.CompileOperationCompleted, userState);
        }
        
        private void OnCompileOperationCompleted(object arg) {
            if ((this.CompileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CompileCompleted(this, new CompileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/GetScriptStatus", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ScriptStatus[] GetScriptStatus() {
            object[] results = this.Invoke("GetScriptStatus", new object[0]);
            return ((ScriptStatus[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetScriptStatus(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScriptStatus", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public ScriptStatus[] EndGetScriptStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScriptStatus[])(results[0]));
        }
        
        /// <remarks/>
        public void GetScriptStatusAsync() {
            this.GetScriptStatusAsync(null);
        }
        
        /// <remarks/>
        public void GetScriptStatusAsync(object userState) {
            if ((this.GetScriptStatusOperationCompleted == null)) {
                this.GetScriptStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetScriptStatusOperationCompleted);
            }
            this.InvokeAsync("GetScriptStatus", new object[0], this.GetScriptStatusOperationCompleted, userState);
        }
        
        private void OnGetScriptStatusOperationCompleted(object arg) {
            if ((this.GetScriptStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetScriptStatusCompleted(this, new GetScriptStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/GetScripts", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ScriptData[] GetScripts(ScriptIdentifier[] scripts) {
            object[] results = this.Invoke("GetScripts", new object[] {
                        scripts});
            return ((ScriptData[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetScripts(ScriptIdentifier[] scripts, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetScripts", new object[] {
                        scripts}, callback, asyncState);
        }
        
        /// <remarks/>
        public ScriptData[] EndGetScripts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScriptData[])(results[0]));
        }
        
        /// <remarks/>
        public void GetScriptsAsync(ScriptIdentifier[] scripts) {
            this.GetScriptsAsync(scripts, null);
        }
        
        /// <remarks/>
        public void GetScriptsAsync(ScriptIdentifier[] scripts, object userState) {
            if ((this.GetScriptsOperationCompleted == null)) {
                this.GetScriptsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetScriptsOperationCompleted);
            }
            this.InvokeAsync("GetScripts", new object[] {
                        scripts}, this.GetScriptsOperationCompleted, userState);
        }
        
        private void OnGetScriptsOperationCompleted(object arg) {
            if ((this.GetScriptsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetScriptsCompleted(this, new GetScriptsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/PutScripts", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void PutScripts(ScriptData[] data) {
            this.Invoke("PutScripts", new object[] {
                        data});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPutScripts(ScriptData[] data, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PutScripts", new object[] {
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndPutScripts(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void PutScriptsAsync(ScriptData[] data) {
            this.PutScriptsAsync(data, null);
        }
        
        /// <remarks/>
        public void PutScriptsAsync(ScriptData[] data, object userState) {
            if ((this.PutScriptsOperationCompleted == null)) {
                this.PutScriptsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPutScriptsOperationCompleted);
            }
            this.InvokeAsync("PutScripts", new object[] {
                        data}, this.PutScriptsOperationCompleted, userState);
        }
        
        private void OnPutScriptsOperationCompleted(object arg) {
            if ((this.PutScriptsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PutScriptsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/PutScriptsWithCompileOption", RequestElementName="PutScriptsWithCompileOption", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseElementName="PutScriptsWithCompileOptionResponse", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="PutScripts1")]
        [return: System.Xml.Serialization.XmlArrayAttribute("PutScriptsWithCompileOptionResult")]
        public CompileResult[] PutScripts(ScriptData[] data, bool compile) {
            object[] results = this.Invoke("PutScripts1", new object[] {
                        data,
                        compile});
            return ((CompileResult[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPutScripts1(ScriptData[] data, bool compile, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PutScripts1", new object[] {
                        data,
                        compile}, callback, asyncState);
        }
        
        /// <remarks/>
        public CompileResult[] EndPutScripts1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompileResult[])(results[0]));
        }
        
        /// <remarks/>
        public void PutScripts1Async(ScriptData[] data, bool compile) {
            this.PutScripts1Async(data, compile, null);
        }
        
        /// <remarks/>
        public void PutScripts1Async(ScriptData[] data, bool compile, object userState) {
            if ((this.PutScripts1OperationCompleted == null)) {
                this.PutScripts1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPutScripts1OperationCompleted);
            }
            this.InvokeAsync("PutScripts1", new object[] {
                        data,
                        compile}, this.PutScripts1OperationCompleted, userState);
        }
        
        private void OnPutScripts1OperationCompleted(object arg) {
            if ((this.PutScripts1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PutScripts1Completed(this, new PutScripts1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/DeleteScripts", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteScripts(ScriptIdentifier[] scripts) {
            this.Invoke("DeleteScripts", new object[] {
                        scripts});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDeleteScripts(ScriptIdentifier[] scripts, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteScripts", new object[] {
                        scripts}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDeleteScripts(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void DeleteScriptsAsync(ScriptIdentifier[] scripts) {
            this.DeleteScriptsAsync(scripts, null);
        }
        
        /// <remarks/>
        public void DeleteScriptsAsync(ScriptIdentifier[] scripts, object userState) {
            if ((this.DeleteScriptsOperationCompleted == null)) {
                this.DeleteScriptsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteScriptsOperationCompleted);
            }
            this.InvokeAsync("DeleteScripts", new object[] {
                        scripts}, this.DeleteScriptsOperationCompleted, userState);
        }
        
        private void OnDeleteScriptsOperationCompleted(object arg) {
            if ((this.DeleteScriptsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteScriptsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/GetList", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ScriptListItem[] GetList() {
            object[] results = this.Invoke("GetList", new object[0]);
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetList", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public ScriptListItem[] EndGetList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetListAsync() {
            this.GetListAsync(null);
        }
        
        /// <remarks/>
        public void GetListAsync(object userState) {
            if ((this.GetListOperationCompleted == null)) {
                this.GetListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetListOperationCompleted);
            }
            this.InvokeAsync("GetList", new object[0], this.GetListOperationCompleted, userState);
        }
        
        private void OnGetListOperationCompleted(object arg) {
            if ((this.GetListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetListCompleted(this, new GetListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/GetListWithGetAllVersionsParameter", RequestElementName="GetListWithGetAllVersionsParameter", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseElementName="GetListWithGetAllVersionsParameterResponse", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetList1")]
        [return: System.Xml.Serialization.XmlArrayAttribute("GetListWithGetAllVersionsParameterResult")]
        public ScriptListItem[] GetList(bool getAllVersions) {
            object[] results = this.Invoke("GetList1", new object[] {
                        getAllVersions});
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetList1(bool getAllVersions, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetList1", new object[] {
                        getAllVersions}, callback, asyncState);
        }
        
        /// <remarks/>
        public ScriptListItem[] EndGetList1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetList1Async(bool getAllVersions) {
            this.GetList1Async(getAllVersions, null);
        }
        
        /// <remarks/>
        public void GetList1Async(bool getAllVersions, object userState) {
            if ((this.GetList1OperationCompleted == null)) {
                this.GetList1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetList1OperationCompleted);
            }
            this.InvokeAsync("GetList1", new object[] {
                        getAllVersions}, this.GetList1OperationCompleted, userState);
        }
        
        private void OnGetList1OperationCompleted(object arg) {
            if ((this.GetList1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetList1Completed(this, new GetList1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="GetList2")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/GetListFiltered", RequestElementName="GetListFiltered", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseElementName="GetListFilteredResponse", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("GetListFilteredResult")]
        public ScriptListItem[] GetList(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter) {
            object[] results = this.Invoke("GetList2", new object[] {
                        scriptNameFilter,
                        codeFilter,
                        languageFilter});
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetList2(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetList2", new object[] {
                        scriptNameFilter,
                        codeFilter,
                        languageFilter}, callback, asyncState);
        }
        
        /// <remarks/>
        public ScriptListItem[] EndGetList2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetList2Async(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter) {
            this.GetList2Async(scriptNameFilter, codeFilter, languageFilter, null);
        }
        
        /// <remarks/>
        public void GetList2Async(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, object userState) {
            if ((this.GetList2OperationCompleted == null)) {
                this.GetList2OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetList2OperationCompleted);
            }
            this.InvokeAsync("GetList2", new object[] {
                        scriptNameFilter,
                        codeFilter,
                        languageFilter}, this.GetList2OperationCompleted, userState);
        }
        
        private void OnGetList2OperationCompleted(object arg) {
            if ((this.GetList2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetList2Completed(this, new GetList2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/GetListFilteredWithGetAllVersionsParameter", RequestElementName="GetListFilteredWithGetAllVersionsParameter", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseElementName="GetListFilteredWithGetAllVersionsParameterResponse", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.WebMethodAttribute(MessageName="GetList3")]
        [return: System.Xml.Serialization.XmlArrayAttribute("GetListFilteredWithGetAllVersionsParameterResult")]
        public ScriptListItem[] GetList(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, bool getAllVersions) {
            object[] results = this.Invoke("GetList3", new object[] {
                        scriptNameFilter,
                        codeFilter,
                        languageFilter,
                        getAllVersions});
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetList3(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, bool getAllVersions, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetList3", new object[] {
                        scriptNameFilter,
                        codeFilter,
                        languageFilter,
                        getAllVersions}, callback, asyncState);
        }
        
        /// <remarks/>
        public ScriptListItem[] EndGetList3(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ScriptListItem[])(results[0]));
        }
        
        /// <remarks/>
        public void GetList3Async(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, bool getAllVersions) {
            this.GetList3Async(scriptNameFilter, codeFilter, languageFilter, getAllVersions, null);
        }
        
        /// <remarks/>
        public void GetList3Async(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, bool getAllVersions, object userState) {
            if ((this.GetList3OperationCompleted == null)) {
                this.GetList3OperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetList3OperationCompleted);
            }
            this.InvokeAsync("GetList3", new object[] {
                        scriptNameFilter,
                        codeFilter,
                        languageFilter,
                        getAllVersions}, this.GetList3OperationCompleted, userState);
        }
        
        private void OnGetList3OperationCompleted(object arg) {
            if ((this.GetList3Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetList3Completed(this, new GetList3CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.WebMethodAttribute(MessageName="Compile1")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/ScriptService/CompileScriptByName", RequestElementName="CompileScriptByName", RequestNamespace="http://Zenleza.com/OC/ScriptService", ResponseElementName="CompileScriptByNameResponse", ResponseNamespace="http://Zenleza.com/OC/ScriptService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("CompileScriptByNameResult")]
        public CompileResult Compile(string scriptName) {
            object[] results = this.Invoke("Compile1", new object[] {
                        scriptName});
            return ((CompileResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCompile1(string scriptName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Compile1", new object[] {
                        scriptName}, callback, asyncState);
        }
        
        /// <remarks/>
        public CompileResult EndCompile1(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CompileResult)(results[0]));
        }
        
        /// <remarks/>
        public void Compile1Async(string scriptName) {
            this.Compile1Async(scriptName, null);
        }
        
        /// <remarks/>
        public void Compile1Async(string scriptName, object userState) {
            if ((this.Compile1OperationCompleted == null)) {
                this.Compile1OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCompile1OperationCompleted);
            }
            this.InvokeAsync("Compile1", new object[] {
                        scriptName}, this.Compile1OperationCompleted, userState);
        }
        
        private void OnCompile1OperationCompleted(object arg) {
            if ((this.Compile1Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Compile1Completed(this, new Compile1CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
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
