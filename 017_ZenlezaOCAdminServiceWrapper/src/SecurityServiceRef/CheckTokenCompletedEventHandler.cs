namespace Zenleza.OC.AdminServiceWrapper.SecurityServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void CheckTokenCompletedEventHandler(object sender, CheckTokenCompletedEventArgs e);
}
