/*
 * Carries the outcome of an asynchronous CheckToken call to CheckTokenCompleted handlers. The
 * Security proxy builds it from the call's results, error, cancel flag and user state, and Result
 * unwraps the boolean reply.
 */
namespace Zenleza.OC.AdminServiceWrapper.SecurityServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CheckTokenCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckTokenCompletedEventArgs(object[] results, global::System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                // RaiseExceptionIfNecessary throws if the call failed or was cancelled, so results
                // is indexed only after a successful call.
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
