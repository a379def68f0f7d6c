using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Zenleza.OC.Shared.ATSService
{
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace = "http://zenleza.com/ats/schemas/2008/02/01/", ConfigurationName = "ATSService.ATSWebservice_30Soap")]
    public interface ATSWebservice_30Soap
    {
        [OperationContractAttribute(Action = "http://zenleza.com/ats/schemas/2008/02/01/LogToAtsSimple", ReplyAction = "*")]
        [XmlSerializerFormatAttribute()]
        long LogToAtsSimple(string system, string application, EventType eventType, string applicationEventName, LogLevel logLevel);

        [OperationContractAttribute(Action = "http://zenleza.com/ats/schemas/2008/02/01/LogToAtsFull", ReplyAction = "*")]
        [XmlSerializerFormatAttribute()]
        [ServiceKnownTypeAttribute(typeof(LogEntryFile))]
        LogToAtsFullResponse LogToAtsFull(LogToAtsFullRequest request);
    }

    [XmlType(Namespace = "http://zenleza.com/ats/schemas/2008/02/01/")]
    [Serializable]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public enum TransactionStatus
    {
        Gray,

        Green,

        Yellow,

        Red,
    }

    [XmlType(Namespace = "http://zenleza.com/ats/schemas/2008/02/01/")]
    [Serializable]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public enum EventType
    {
        Information,

        SecuritySuccess,

        Warning,

        SecurityError,

        Error,
    }

    [XmlType(Namespace = "http://zenleza.com/ats/schemas/2008/02/01/")]
    [Serializable]
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public enum LogLevel
    {
        Standard,

        Trace,

        Debug,
    }
}
