namespace Zenleza.OC.AdminServiceWrapper.SecurityServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/security")]
    public enum UserCreationErrorCode {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        UsernameExist,
        
        /// <remarks/>
        SecurityTokenInvalid,
        
        /// <remarks/>
        InsufficientRights,
    }
}
