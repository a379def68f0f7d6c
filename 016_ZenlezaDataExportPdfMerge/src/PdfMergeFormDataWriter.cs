/*
 * Writes form data as XML under a PdfMerge root element in the PdfMerge namespace, the same
 * namespace the parser and validator use. Each constructor only passes its stream or XmlWriter
 * target, together with the fixed root name and namespace, to the shared base writer.
 */
using System.IO;
using System.Xml;
using Zenleza.DataExport.Xml;

namespace Zenleza.DataExport.PdfMerge
{
    public class PdfMergeFormDataWriter : FormDataXmlWriterBase<FormData>
    {
		const string ROOT_ELEMENT_NAME = "PdfMerge";
        const string TARGET_NAMESPACE = @"http://www.zenleza.com/Exports/PdfMerge";

        public PdfMergeFormDataWriter(Stream stream) : base(stream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
		{
		}

		public PdfMergeFormDataWriter(Stream stream, bool closeStream) : base(stream, closeStream, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
		{
		}

		public PdfMergeFormDataWriter(XmlWriter writer)
            : base(writer, ROOT_ELEMENT_NAME, TARGET_NAMESPACE)
		{
		}
    }
}
