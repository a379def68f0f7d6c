/*
 * Holds one entry of the requestedResources array sent by the transfer proxy's DownloadResource
 * call. XmlSerializer writes it in the transfer namespace as a type name, a resource name and a
 * nested-resources flag. Each property simply reads or writes its backing field.
 */
namespace Zenleza.OC.AdminServiceWrapper.TransferServiceRef {
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class ResourceRequestDescriptor {
        
        private string resourceTypeField;
        
        private string resourceNameField;
        
        /// <summary>
        /// Defaults to false when never set. With no Specified member, the serializer writes this
        /// value on every request, even when it is false.
        /// </summary>
        private bool includeNestedResourcesField;
        
        /// <remarks/>
        public string ResourceType {
            get {
                return this.resourceTypeField;
            }
            set {
                this.resourceTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ResourceName {
            get {
                return this.resourceNameField;
            }
            set {
                this.resourceNameField = value;
            }
        }
        
        /// <remarks/>
        public bool IncludeNestedResources {
            get {
                return this.includeNestedResourcesField;
            }
            set {
                this.includeNestedResourcesField = value;
            }
        }
    }
}
