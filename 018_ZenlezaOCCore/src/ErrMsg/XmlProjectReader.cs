/*
 * Holds the message for an XML document that has no project element.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class XmlProjectReader
    {
        public const string NoProjectRoot = "XmlBuilder Error: Could not find the \"project\" element in the xml document";

        private XmlProjectReader()
        {
        }
    }
}
