using System.Globalization;

namespace Zenleza.OC.OCMS.Domain
{
    /// <summary>
    /// A language the designer can be shown in, as the Options dialog lists it.
    /// </summary>
    public class LanguageInformation
    {
        private readonly CultureInfo _culture;

        public LanguageInformation(CultureInfo culture)
        {
            _culture = culture;
        }

        public CultureInfo Culture
        {
            get { return _culture; }
        }

        public string DisplayName
        {
            get { return _culture.NativeName; }
        }
    }
}
