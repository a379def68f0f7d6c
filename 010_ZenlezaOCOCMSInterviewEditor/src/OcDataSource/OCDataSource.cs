namespace Zenleza.OC.OCMS.InterviewEditor.OcDataSource
{
    #region

    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    #endregion

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class ResourceDescriptor {
        
        private string nameField;
        
        private string textField;
        
        private string descriptionField;
        
        private string metadataField;
        
        private string versionField;
        
        private string typeField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string Metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class DataSourceAndDataItemsName {
        
        private string[] dataItemNameCollectionField;
        
        private string dataSourceNameField;
        
        /// <remarks/>
        public string[] DataItemNameCollection {
            get {
                return this.dataItemNameCollectionField;
            }
            set {
                this.dataItemNameCollectionField = value;
            }
        }
        
        /// <remarks/>
        public string DataSourceName {
            get {
                return this.dataSourceNameField;
            }
            set {
                this.dataSourceNameField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class DataSourceDisplayItem {
        
        private int keyField;
        
        private string displayItemField;
        
        /// <remarks/>
        public int Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public string DisplayItem {
            get {
                return this.displayItemField;
            }
            set {
                this.displayItemField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class DataSourceNameValue {
        
        private string nameField;
        
        private string valueField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://zenleza.com/oc4/admin/transfer")]
    public class ResourceRequestDescriptor {
        
        private string resourceTypeField;
        
        private string resourceNameField;
        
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
    
    #region WebMethod callback handler delegates
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void DownloadResourceCompletedEventHandler(object sender, DownloadResourceCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetDatasourceItemsAttributesCompletedEventHandler(object sender, GetDatasourceItemsAttributesCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetListOfDataSourceAndParamWithPrefixCompletedEventHandler(object sender, GetListOfDataSourceAndParamWithPrefixCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetListOfDataSourceCompletedEventHandler(object sender, GetListOfDataSourceCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetListOfInputParamsFromDataSourcesCompletedEventHandler(object sender, GetListOfInputParamsFromDataSourcesCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetResourceList1CompletedEventHandler(object sender, GetResourceList1CompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetResourceList2CompletedEventHandler(object sender, GetResourceList2CompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetResourceListCompletedEventHandler(object sender, GetResourceListCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetSupportedTypesCompletedEventHandler(object sender, GetSupportedTypesCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void GetWebServiceDataCompletedEventHandler(object sender, GetWebServiceDataCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void UploadResourceCompletedEventHandler(object sender, UploadResourceCompletedEventArgs e);
    #endregion
}
