/*
 * An obsolete wrapper that reads and writes two child elements, ExportName and applettype, inside
 * one customproperty element. Getters return null when the child is absent. Setters create the
 * child first and then replace its content with text.
 */
using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    [Serializable]
    [Obsolete]
    public class SignExportNameCustomProperty : CustomProperty
    {
        public SignExportNameCustomProperty(CustomProperty Content) : base(Content.Xml){}
        public SignExportNameCustomProperty(XmlNode Content) : base(Content){}

        /// <summary>
        /// Looks up a direct child by element name. When none exists, it appends a new empty
        /// element only if Create is true; otherwise it returns null.
        /// </summary>
        private XmlNode GetNamedRootChild(string name, bool Create)
        {
            XmlNode childNode = this._Customproperty.SelectSingleNode(name);

            if (childNode == null)
                if (Create)
                {
                    childNode = this._Customproperty.OwnerDocument.CreateElement(name);
                    this._Customproperty.AppendChild(childNode);
                }

            return childNode;
        }

        [Obsolete]
        public string ExportName
        {
            get
            {
                // Passing false means that reading never adds an element to the XML.
                XmlNode exportNode = this.GetNamedRootChild("ExportName", false);
                if (exportNode != null)
                    return exportNode.InnerText;
                return null;
            }
            set
            {
                // Passing true creates the child if needed, so the assignment below always has a
                // node; setting InnerText replaces any existing children with text.
                XmlNode exportNode = this.GetNamedRootChild("ExportName", true);
                exportNode.InnerText = value;
            }
        }

        [Obsolete]
        public string AppletType
        {
            get
            {
                XmlNode exportNode = this.GetNamedRootChild("applettype", false);
                if (exportNode != null)
                    return exportNode.InnerText;
                return null;
            }
            set
            {
                XmlNode exportNode = this.GetNamedRootChild("applettype", true);
                exportNode.InnerText = value;
            }
        }

    }
}
