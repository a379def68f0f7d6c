/*
 * Adds the Dialog constant to ResourceNames; its value, DialogTexts, differs from the member name.
 */
namespace Zenleza.OC.OCMS.Localization {
    public static partial class ResourceNames {
        public const string Dialog = "DialogTexts";
    }
}
