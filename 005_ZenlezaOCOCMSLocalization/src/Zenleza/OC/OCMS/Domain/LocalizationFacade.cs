using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml.Linq;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.Domain
{
    /// <summary>
    /// Holds the languages the designer supports and the one it is shown in. Both are kept in the
    /// "Cultures" settings section:
    /// &lt;Cultures&gt;&lt;ActiveCulture&gt;en&lt;/ActiveCulture&gt;&lt;SupportedCulture&gt;en&lt;/SupportedCulture&gt;&lt;/Cultures&gt;.
    /// </summary>
    public sealed class LocalizationFacade
    {
        private const string CulturesElement = "Cultures";
        private const string ActiveCultureElement = "ActiveCulture";
        private const string SupportedCultureElement = "SupportedCulture";
        private const string DefaultCulture = "en";

        private static readonly LocalizationFacade _instance = new LocalizationFacade();

        private readonly List<CultureInfo> _supportedCultures = new List<CultureInfo>();
        private CultureInfo _activeCulture;

        private LocalizationFacade()
        {
            _supportedCultures.Add(CultureInfo.GetCultureInfo(DefaultCulture));
            _activeCulture = _supportedCultures[0];
        }

        public static LocalizationFacade Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Setting the culture also makes it the UI culture that the resource lookups use.
        /// </summary>
        public CultureInfo ActiveCulture
        {
            get { return _activeCulture; }
            set
            {
                _activeCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }

        public LanguageInformation[] GetSupportedLanguages()
        {
            List<LanguageInformation> languages = new List<LanguageInformation>();
            foreach (CultureInfo culture in _supportedCultures)
            {
                languages.Add(new LanguageInformation(culture));
            }
            return languages.ToArray();
        }

        public string GetMessage(string key)
        {
            return ResourceFacade.Instance.GetMessage(key);
        }

        /// <summary>
        /// Reads the supported and active cultures from the Cultures section. Without supported
        /// cultures the current list stays; an active culture outside the list is added to it.
        /// </summary>
        public void createSupportedAndCurrentLanguages(XElement cultures)
        {
            List<CultureInfo> supported = new List<CultureInfo>();
            foreach (XElement element in cultures.Elements(SupportedCultureElement))
            {
                supported.Add(CultureInfo.GetCultureInfo(element.Value.Trim()));
            }
            if (supported.Count > 0)
            {
                _supportedCultures.Clear();
                _supportedCultures.AddRange(supported);
            }

            XElement active = cultures.Element(ActiveCultureElement);
            if (active != null)
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(active.Value.Trim());
                if (!_supportedCultures.Contains(culture))
                {
                    _supportedCultures.Add(culture);
                }
                ActiveCulture = culture;
            }
        }

        public XElement CreateXmlFileCulture()
        {
            XElement cultures = new XElement(CulturesElement, new XElement(ActiveCultureElement, _activeCulture.Name));
            foreach (CultureInfo culture in _supportedCultures)
            {
                cultures.Add(new XElement(SupportedCultureElement, culture.Name));
            }
            return cultures;
        }
    }
}
