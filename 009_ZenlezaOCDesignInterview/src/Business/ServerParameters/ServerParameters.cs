#pragma warning disable 1591

namespace Zenleza.OC.Design.Interview.Business.ServerParameters {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetParametersCompletedEventHandler(object sender, GetParametersCompletedEventArgs e);
}

#pragma warning restore 1591
