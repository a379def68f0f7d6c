namespace Zenleza.OC.OCMS.InterviewEditor.OcDataSource
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class GetResourceListCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetResourceListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        /// <remarks/>
        public ResourceDescriptor[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (ResourceDescriptor[])_results[0];
            }
        }
    }
}
