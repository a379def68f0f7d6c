namespace Zenleza.OC.Design.Interview.Business.FileService {
    
    /// <summary>
    /// Client of the server's file repository service (FileService.asmx); the caller sets Url.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FileServiceSoap", Namespace="http://Zenleza/FileRepository")]
    public class FileService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza/FileRepository/Download", RequestNamespace="http://Zenleza/FileRepository", ResponseNamespace="http://Zenleza/FileRepository", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Download(string fileName) {
            object[] results = this.Invoke("Download", new object[] {
                        fileName});
            return ((byte[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza/FileRepository/Upload", RequestNamespace="http://Zenleza/FileRepository", ResponseNamespace="http://Zenleza/FileRepository", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Warning Upload(string fileName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            object[] results = this.Invoke("Upload", new object[] {
                        fileName,
                        data});
            return ((Warning)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza/FileRepository/Exists", RequestNamespace="http://Zenleza/FileRepository", ResponseNamespace="http://Zenleza/FileRepository", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Exists(string fileName) {
            object[] results = this.Invoke("Exists", new object[] {
                        fileName});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://Zenleza/FileRepository/FileSearch", RequestNamespace="http://Zenleza/FileRepository", ResponseNamespace="http://Zenleza/FileRepository", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileProperties[] FileSearch(string path, string searchPattern, SearchOption searchOption) {
            object[] results = this.Invoke("FileSearch", new object[] {
                        path,
                        searchPattern,
                        searchOption});
            return ((FileProperties[])(results[0]));
        }
    }
}
