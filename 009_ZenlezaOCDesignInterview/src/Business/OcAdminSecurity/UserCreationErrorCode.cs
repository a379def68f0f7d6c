namespace Zenleza.OC.Design.Interview.Business.OcAdminSecurity {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/security")]
    public enum UserCreationErrorCode {
        Success,
        UsernameExist,
        SecurityTokenInvalid,
        InsufficientRights,
    }
}
