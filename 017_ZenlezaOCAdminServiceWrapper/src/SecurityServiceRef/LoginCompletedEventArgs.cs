/*
 * Carries the outcome of an asynchronous Login call to LoginCompleted handlers. The Security proxy
 * builds it from the call's results, error, cancel flag and user state. Result and errorCode
 * unwrap the two reply values.
 */
namespace Zenleza.OC.AdminServiceWrapper.SecurityServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LoginCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal LoginCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                // Both getters throw first if the call failed or was cancelled, so results is only
                // indexed after success.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        /// <remarks/>
        public int errorCode {
            get {
                this.RaiseExceptionIfNecessary();
                // Index 1 holds the Login out parameter, after the returned string at index 0.
                return ((int)(this.results[1]));
            }
        }
    }
}
