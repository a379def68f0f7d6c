namespace Zenleza.OC.AdminServiceWrapper.TransferServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetSupportedTypesCompletedEventHandler(object sender, GetSupportedTypesCompletedEventArgs e);
}
