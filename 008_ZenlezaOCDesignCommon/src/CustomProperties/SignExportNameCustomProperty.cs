/*
 * Wraps a custom-property XML node and exposes two string values, ExportName and AppletType, each
 * stored as the inner text of a named child element of that node. Getters return null while the
 * child is absent. Setters create and append the child on first write, so the element exists only
 * after a value has been set.
 */
using System;
using System.Xml;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    [Serializable]
    public class SignExportNameCustomProperty : CustomProperty
    {
        public SignExportNameCustomProperty(CustomProperty Content) : base(Content.Xml)
        {

        }
        public SignExportNameCustomProperty(XmlNode Content)
            : base(Content)
        {
        }

        /// <summary>
        /// Looks the child up with SelectSingleNode, so name acts as an XPath relative to the
        /// property node. When nothing matches and Create is true, a new element from the node's
        /// owner document is appended and returned; otherwise null comes back.
        /// </summary>
        private XmlNode GetNamedRootChild(string name, bool Create)
        {
            XmlNode Result = _Customproperty.SelectSingleNode(name);
            if (Result == null)
                if (Create)
                {
                    Result = _Customproperty.OwnerDocument.CreateElement(name);
                    _Customproperty.AppendChild(Result);
                }
            return Result;
        }

        public string ExportName
        {
            get
            {
                XmlNode node = GetNamedRootChild("ExportName", false);
                if (node != null)            
                    return node.InnerText;
                return null;                
            }
            
            set
            {
                XmlNode node = GetNamedRootChild("ExportName", true);                
                node.InnerText = value;
            }
        }

        public string AppletType
        {
            get
            {
                // The element name is lowercase here, unlike ExportName, and XPath matching is
                // case-sensitive, so it must match the stored XML exactly.
                XmlNode node = GetNamedRootChild("applettype", false);
                if (node != null)
                    return node.InnerText;
                return null;
            }
            set
            {
                XmlNode node = GetNamedRootChild("applettype", true);
                node.InnerText = value;
            }
        }
    }
}
