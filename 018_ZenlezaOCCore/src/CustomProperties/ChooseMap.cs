/*
 * A map element variant that keeps the question name in a "name" attribute and the field in
 * "value", while Display, Text and Values still use the attribute names Map reads.
 */
using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    class ChooseMap : Map
    {
        internal ChooseMap(XmlNode node) : base(node)
        {
        }

        internal ChooseMap(XmlDocument dom) : base(dom)
        {
        }

        internal ChooseMap(XmlDocument dom, string questionname, string field) : base(dom, questionname, field)
        {
        }

        public override String QuestionName
        {
            get { return GetAttribute(Node, "name"); }
            set { SetAttribute(Node, "name", value); }
        }
        
        public override String Field
        {
            get { return GetAttribute(Node, "value"); }
            set { SetAttribute(Node, "value", value); }
        }
       
        /// <summary>
        /// Runs from the Map constructor once Dom is set; the new element carries only name and
        /// value, with no answer or values attributes.
        /// </summary>
        protected override XmlNode CreateNew(string questionname, string field)
        {
            XmlElement node = Dom.CreateElement("map");
            SetAttribute(node, "name", questionname);
            SetAttribute(node, "value", field);
            return node;
        }
    }
}
