namespace Zenleza.OC.Design.Interview.Business.OcAdminTransfer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResourceRequestDescriptor", Namespace="http://zenleza.com/oc4/admin/transfer")]
    [System.SerializableAttribute()]
    internal partial class ResourceRequestDescriptor {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResourceTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ResourceNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IncludeNestedResourcesField;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string ResourceType {
            get {
                return this.ResourceTypeField;
            }
            set {
                this.ResourceTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string ResourceName {
            get {
                return this.ResourceNameField;
            }
            set {
                this.ResourceNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true, Order=2)]
        public bool IncludeNestedResources {
            get {
                return this.IncludeNestedResourcesField;
            }
            set {
                this.IncludeNestedResourcesField = value;
            }
        }
    }
}
