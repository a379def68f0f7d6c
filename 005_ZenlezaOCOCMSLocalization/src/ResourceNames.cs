/*
 * Adds the Node constant to ResourceNames; its value, NodeNames, ends in Names rather than Texts.
 */
namespace Zenleza.OC.OCMS.Localization {
    public static partial class ResourceNames {
        public const string Node = "NodeNames";
    }
}
