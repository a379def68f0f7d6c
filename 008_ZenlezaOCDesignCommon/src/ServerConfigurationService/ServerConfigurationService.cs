namespace Zenleza.OC.Design.Common.ServerConfigurationService {
	using System.Diagnostics;
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System;
	using System.Xml.Serialization;


	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="AccessConfigurationSoap", Namespace="http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService")]
	public partial class AccessConfiguration : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		private System.Threading.SendOrPostCallback SetConfigurationOperationCompleted;
		
		private bool useDefaultCredentialsSetExplicitly;
		
		private System.Threading.SendOrPostCallback GetConfigurationOperationCompleted;
		
		/// <remarks/>
		public AccessConfiguration() {
			this.Url = "http://config-server.example/OC4/AccessConfiguration/AccessConfiguration.asmx";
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
		public event SetConfigurationCompletedEventHandler SetConfigurationCompleted;
		
		/// <remarks/>
		public event GetConfigurationCompletedEventHandler GetConfigurationCompleted;
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService/SetConfi" +
			"guration", RequestNamespace="http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService", ResponseNamespace="http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void SetConfiguration(string configurationName, System.Xml.XmlNode configuration) {
			this.Invoke("SetConfiguration", new object[] {
						configurationName,
						configuration});
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginSetConfiguration(string configurationName, System.Xml.XmlNode configuration, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("SetConfiguration", new object[] {
						configurationName,
						configuration}, callback, asyncState);
		}
		
		/// <remarks/>
		public void EndSetConfiguration(System.IAsyncResult asyncResult) {
			this.EndInvoke(asyncResult);
		}
		
		/// <remarks/>
		public void SetConfigurationAsync(string configurationName, System.Xml.XmlNode configuration) {
			this.SetConfigurationAsync(configurationName, configuration, null);
		}
		
		/// <remarks/>
		public void SetConfigurationAsync(string configurationName, System.Xml.XmlNode configuration, object userState) {
			if ((this.SetConfigurationOperationCompleted == null)) {
				this.SetConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetConfigurationOperationCompleted);
			}
			this.InvokeAsync("SetConfiguration", new object[] {
						configurationName,
						configuration}, this.SetConfigurationOperationCompleted, userState);
		}
		
		private void OnSetConfigurationOperationCompleted(object arg) {
			if ((this.SetConfigurationCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.SetConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService/GetConfi" +
			"guration", RequestNamespace="http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService", ResponseNamespace="http://Zenleza.com/OC/AccessConfiguration/AccessConfigurationService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.Xml.XmlNode GetConfiguration(string configurationName) {
			object[] results = this.Invoke("GetConfiguration", new object[] {
						configurationName});
			return ((System.Xml.XmlNode)(results[0]));
		}
		
		/// <remarks/>
		public System.IAsyncResult BeginGetConfiguration(string configurationName, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetConfiguration", new object[] {
						configurationName}, callback, asyncState);
		}
		
		/// <remarks/>
		public System.Xml.XmlNode EndGetConfiguration(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((System.Xml.XmlNode)(results[0]));
		}
		
		/// <remarks/>
		public void GetConfigurationAsync(string configurationName) {
			this.GetConfigurationAsync(configurationName, null);
		}
		
		/// <remarks/>
		public void GetConfigurationAsync(string configurationName, object userState) {
			if ((this.GetConfigurationOperationCompleted == null)) {
				this.GetConfigurationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConfigurationOperationCompleted);
			}
			this.InvokeAsync("GetConfiguration", new object[] {
						configurationName}, this.GetConfigurationOperationCompleted, userState);
		}
		
		private void OnGetConfigurationOperationCompleted(object arg) {
			if ((this.GetConfigurationCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetConfigurationCompleted(this, new GetConfigurationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public partial class GetConfigurationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
		
		private object[] results;

		internal GetConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState) {
			this.results = results;
		}
		
		/// <remarks/>
		public System.Xml.XmlNode Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((System.Xml.XmlNode)(this.results[0]));
			}
		}
	}
}
