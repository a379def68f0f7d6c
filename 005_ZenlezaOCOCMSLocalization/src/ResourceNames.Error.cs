/*
 * Adds the Error constant; because it is const, callers compile in the value ErrorTexts and need
 * rebuilding if it changes.
 */
namespace Zenleza.OC.OCMS.Localization {
    public static partial class ResourceNames {
        public const string Error = "ErrorTexts";
    }
}
