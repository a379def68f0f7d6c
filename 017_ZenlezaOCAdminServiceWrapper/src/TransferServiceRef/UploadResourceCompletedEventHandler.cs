namespace Zenleza.OC.AdminServiceWrapper.TransferServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void UploadResourceCompletedEventHandler(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e);
}
