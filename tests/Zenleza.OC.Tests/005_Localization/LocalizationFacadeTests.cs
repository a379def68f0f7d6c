/*
 * Feeds a parsed Cultures section into the shared LocalizationFacade, checks the active and
 * supported languages it yields and the section it writes back, and then restores the section that
 * was there before.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;
using Zenleza.OC.OCMS.Domain;

namespace Zenleza.OC.Tests.Localization
{
    public class LocalizationFacadeTests
    {
        [Fact]
        public void CulturesSection_RoundTripsTheActiveAndSupportedLanguages()
        {
            LocalizationFacade facade = LocalizationFacade.Instance;
            // The current section is captured first so that the finally block can put the facade
            // back as it was for the other tests.
            XElement saved = facade.CreateXmlFileCulture();
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                facade.createSupportedAndCurrentLanguages(XElement.Parse(
                    "<Cultures><ActiveCulture>da</ActiveCulture><SupportedCulture>en</SupportedCulture></Cultures>"));

                Assert.Equal("da", facade.ActiveCulture.Name);
                // The expected order is en then da, even though the parsed section lists only en
                // as a supported culture.
                Assert.Equal(new[] { "en", "da" }, facade.GetSupportedLanguages().Select(l => l.Culture.Name).ToArray());
                Assert.Equal("da", facade.CreateXmlFileCulture().Element("ActiveCulture").Value);
            }
            finally
            {
                facade.createSupportedAndCurrentLanguages(saved);
                // The thread's UI culture is restored along with the facade.
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }
    }
}
