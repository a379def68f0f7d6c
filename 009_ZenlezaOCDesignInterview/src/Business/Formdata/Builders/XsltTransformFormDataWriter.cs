using System.Xml;
using Zenleza.DataExport.Xml;
using Zenleza.DataExport.XsltTransform;

namespace Zenleza.OC.Design.Interview.Business.Formdata.Builders
{
    /// <summary>
    /// Writes the form data of an XSLT transform export (root element XsltTransform).
    /// </summary>
    internal class XsltTransformFormDataWriter : FormDataXmlWriterBase<XsltTransformFormData>
    {
        public const string XsltTransformNamespace = "http://www.zenleza.com/Exports/XsltTransform";

        public XsltTransformFormDataWriter(XmlWriter writer)
            : base(writer, "XsltTransform", XsltTransformNamespace)
        {
        }
    }
}
