namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal interface TransferSoapChannel : TransferSoap, System.ServiceModel.IClientChannel {
    }
}
