/*
 * Holds XML element name constants; the private constructor blocks instantiation.
 */
namespace Zenleza.OC.Core.Builders
{
    internal class XmlConstants
    {
        public const string ElmName_Project = "Project";

        private XmlConstants()
        {
        }
    }
}
