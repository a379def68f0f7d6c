/*
 * Adds the Command constant to ResourceNames; its value, CommandTexts, differs from the member
 * name.
 */
namespace Zenleza.OC.OCMS.Localization {
    public static partial class ResourceNames {
        public const string Command = "CommandTexts";
    }
}
