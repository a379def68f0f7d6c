#pragma warning disable 1591

namespace Zenleza.OC.Shared.ATSService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://rep.oio.dk/rm.dk/xml/schemas/2005/04/01/")]
    public class MetaDataItem : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string valueField;
        
        private string nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FileAttachment))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/")]
    public class LogEntryFile : object, System.ComponentModel.INotifyPropertyChanged {
        
        private byte[] fileDataField;
        
        private string mimetypeField;
        
        private string fileExtensionField;
        
        private string fileNameField;
        
        private string encodingNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0, DataType="base64Binary")]
        public byte[] FileData {
            get {
                return this.fileDataField;
            }
            set {
                this.fileDataField = value;
                this.RaisePropertyChanged("FileData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Mimetype {
            get {
                return this.mimetypeField;
            }
            set {
                this.mimetypeField = value;
                this.RaisePropertyChanged("Mimetype");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileExtension {
            get {
                return this.fileExtensionField;
            }
            set {
                this.fileExtensionField = value;
                this.RaisePropertyChanged("FileExtension");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
                this.RaisePropertyChanged("FileName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EncodingName {
            get {
                return this.encodingNameField;
            }
            set {
                this.encodingNameField = value;
                this.RaisePropertyChanged("EncodingName");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/")]
    public class FileAttachment : LogEntryFile {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="LogToAtsFull", WrapperNamespace="http://zenleza.com/ats/schemas/2008/02/01/", IsWrapped=true)]
    public class LogToAtsFullRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=0)]
        public string system;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=1)]
        public string application;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=2)]
        public EventType eventType;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=3)]
        public string applicationEventName;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=4)]
        public LogLevel logLevel;
        
        [XmlElementAttribute(IsNullable=true)]
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=5)]
        public bool? isAuditTrail;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=6)]
        public string subApplication;
        
        [XmlElementAttribute(IsNullable=true)]
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=7)]
        public System.Guid? transactionId;
        
        [XmlElementAttribute(IsNullable=true)]
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=8)]
        public System.DateTime? transactionStartTime;
        
        [XmlElementAttribute(IsNullable=true)]
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=9)]
        public System.DateTime? transactionSignTime;
        
        [XmlElementAttribute(IsNullable=true)]
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=10)]
        public TransactionStatus? transactionStatus;
        
        [XmlElementAttribute(IsNullable=true)]
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=11)]
        public int? projectId;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=12)]
        public string projectName;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=13)]
        public MetaDataItem[] metadata;
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=14)]
        public FileAttachment[] fileAttachments;
        
        public LogToAtsFullRequest() {
        }
        
        public LogToAtsFullRequest(string system, string application, EventType eventType, string applicationEventName, LogLevel logLevel, bool? isAuditTrail, string subApplication, System.Nullable<System.Guid> transactionId, System.Nullable<System.DateTime> transactionStartTime, System.Nullable<System.DateTime> transactionSignTime, System.Nullable<TransactionStatus> transactionStatus, System.Nullable<int> projectId, string projectName, MetaDataItem[] metadata, FileAttachment[] fileAttachments) {
            this.system = system;
            this.application = application;
            this.eventType = eventType;
            this.applicationEventName = applicationEventName;
            this.logLevel = logLevel;
            this.isAuditTrail = isAuditTrail;
            this.subApplication = subApplication;
            this.transactionId = transactionId;
            this.transactionStartTime = transactionStartTime;
            this.transactionSignTime = transactionSignTime;
            this.transactionStatus = transactionStatus;
            this.projectId = projectId;
            this.projectName = projectName;
            this.metadata = metadata;
            this.fileAttachments = fileAttachments;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="LogToAtsFullResponse", WrapperNamespace="http://zenleza.com/ats/schemas/2008/02/01/", IsWrapped=true)]
    public class LogToAtsFullResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://zenleza.com/ats/schemas/2008/02/01/", Order=0)]
        public long LogToAtsFullResult;
        
        public LogToAtsFullResponse() {
        }
        
        public LogToAtsFullResponse(long LogToAtsFullResult) {
            this.LogToAtsFullResult = LogToAtsFullResult;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ATSWebservice_30SoapClient : System.ServiceModel.ClientBase<ATSWebservice_30Soap>, ATSWebservice_30Soap {
        
        public ATSWebservice_30SoapClient() {
        }
        
        public ATSWebservice_30SoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ATSWebservice_30SoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ATSWebservice_30SoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ATSWebservice_30SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public long LogToAtsSimple(string system, string application, EventType eventType, string applicationEventName, LogLevel logLevel) {
            return base.Channel.LogToAtsSimple(system, application, eventType, applicationEventName, logLevel);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        LogToAtsFullResponse ATSWebservice_30Soap.LogToAtsFull(LogToAtsFullRequest request) {
            return base.Channel.LogToAtsFull(request);
        }
        
        public long LogToAtsFull(string system, string application, EventType eventType, string applicationEventName, LogLevel logLevel, bool? isAuditTrail, string subApplication, System.Nullable<System.Guid> transactionId, System.Nullable<System.DateTime> transactionStartTime, System.Nullable<System.DateTime> transactionSignTime, System.Nullable<TransactionStatus> transactionStatus, System.Nullable<int> projectId, string projectName, MetaDataItem[] metadata, FileAttachment[] fileAttachments) {
            LogToAtsFullRequest inValue = new LogToAtsFullRequest();
            inValue.system = system;
            inValue.application = application;
            inValue.eventType = eventType;
            inValue.applicationEventName = applicationEventName;
            inValue.logLevel = logLevel;
            inValue.isAuditTrail = isAuditTrail;
            inValue.subApplication = subApplication;
            inValue.transactionId = transactionId;
            inValue.transactionStartTime = transactionStartTime;
            inValue.transactionSignTime = transactionSignTime;
            inValue.transactionStatus = transactionStatus;
            inValue.projectId = projectId;
            inValue.projectName = projectName;
            inValue.metadata = metadata;
            inValue.fileAttachments = fileAttachments;
            LogToAtsFullResponse retVal = ((ATSWebservice_30Soap)(this)).LogToAtsFull(inValue);
            return retVal.LogToAtsFullResult;
        }
    }
}
#pragma warning restore 1591
