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
    public class GetDatasourceItemsAttributesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] _results;

        internal GetDatasourceItemsAttributesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _results = results;
        }

        /// <remarks/>
        public DataSourceDisplayItem[] Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return (DataSourceDisplayItem[])_results[0];
            }
        }
    }
}
