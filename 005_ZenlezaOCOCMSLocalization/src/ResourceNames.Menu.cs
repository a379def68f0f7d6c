/*
 * Adds the Menu constant to ResourceNames; its value, MenuTexts, differs from the member name.
 */
namespace Zenleza.OC.OCMS.Localization {
    public static partial class ResourceNames {
        public const string Menu = "MenuTexts";
    }
}
