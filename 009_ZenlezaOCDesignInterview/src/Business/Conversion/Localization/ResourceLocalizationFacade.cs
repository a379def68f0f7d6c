using System;
using System.Globalization;
using System.Resources;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Localization {
    public static class ResourceLocalizationFacade {
        /// <summary>
        /// The resource base name is this namespace plus ".WorkflowGeneratorTexts", so the
        /// resources must stay in this namespace.
        /// </summary>
        private readonly static string _serachAssembly = typeof(ResourceLocalizationFacade).Namespace + ".WorkflowGeneratorTexts";
        private readonly static ResourceManager _resourceManager 
        = new ResourceManager(_serachAssembly, typeof(ResourceLocalizationFacade).Module.Assembly);

        /// <summary>
        /// Gets the culture string from the culture info.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public static string GetCultureString(CultureInfo culture) {
            if(culture == null) {
                throw new ArgumentNullException("culture");
            }

            return culture.Name;
        }

        /// <summary>
        /// Parses the culture from the string, will revert to invariant culture if string is null or empty.
        /// </summary>
        /// <param name="culture">The culture, expected format "ll-CC"</param>
        /// <returns></returns>
        public static CultureInfo ParseCulture(string culture) {
            if (string.IsNullOrEmpty(culture)) {
                return CultureInfo.InvariantCulture;
            }

            // Unknown culture names throw CultureNotFoundException.
            return CultureInfo.GetCultureInfo(culture);
        }


        /// <summary>
        /// Returns null when the key is missing in every fallback culture.
        /// </summary>
        public static string GetWorkflowText(string key, CultureInfo culture) {
            return _resourceManager.GetString(key, culture);
        }

    }
}
