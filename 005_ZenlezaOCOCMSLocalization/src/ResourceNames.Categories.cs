/*
 * Adds the constant Categories, whose string value matches its own name, to the shared partial
 * ResourceNames class.
 */
namespace Zenleza.OC.OCMS.Localization {
    public static partial class ResourceNames {
        public const string Categories = "Categories";
    }
}
