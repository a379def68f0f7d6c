// Part of the stand-in for the OC admin Transfer web service: the answer of GetListOfInputParamsFromDataSources.
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace OcServer.Services
{
    /// <summary>
    /// The answer of GetListOfInputParamsFromDataSources, whose callers read it in two shapes:
    /// a list of names (&lt;string&gt; items) or a list of data sources.
    /// </summary>
    public class InputParameterList : IXmlSerializable
    {
        public string[] Names;
        public DataSourceAndDataItemsName[] DataSources;

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            throw new System.NotSupportedException();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (string name in Names ?? new string[0])
            {
                writer.WriteElementString("string", Transfer.Namespace, name);
            }
            foreach (DataSourceAndDataItemsName source in DataSources ?? new DataSourceAndDataItemsName[0])
            {
                writer.WriteStartElement("DataSourceAndDataItemsName", Transfer.Namespace);
                writer.WriteStartElement("DataItemNameCollection", Transfer.Namespace);
                foreach (string name in source.DataItemNameCollection)
                {
                    writer.WriteElementString("string", Transfer.Namespace, name);
                }
                writer.WriteEndElement();
                writer.WriteElementString("DataSourceName", Transfer.Namespace, source.DataSourceName);
                writer.WriteEndElement();
            }
        }
    }
}
