/*
 * Binds the interview runtime's configuration: the template server's address parts, the
 * questionnaire binding and the platform culture, read from the named section of the web or
 * application configuration.
 */
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.Configuration;

namespace Zenleza.OC.Interview.Runtime
{
    /// <summary>
    /// Configuration section read from the "Zenleza.OC.Interview.Runtime" section; holds the
    /// template server location, questionnaire binding and platform culture for interview sessions.
    /// </summary>
    public class InterviewRuntimeSection : ConfigurationSection
    {
        private const string CONFIGURATION_SECTION_NAME = "Zenleza.OC.Interview.Runtime";

        [ConfigurationProperty("InfoPathTemplateServer")]
        public InfoPathTemplateServerSection InfoPathTemplateServerSection
        {
            get { return (InfoPathTemplateServerSection)this["InfoPathTemplateServer"]; }
        }

        [ConfigurationProperty("Questionnaire")]
        public QuestionnaireElement Questionnaire
        {
            get { return (QuestionnaireElement)this["Questionnaire"]; }
        }

        [ConfigurationProperty("platformCulture")]
        public CultureInfo PlatformCulture
        {
            get { return (CultureInfo)base["platformCulture"]; }
        }

        /// <summary>
        /// Inside a web request the section is read through WebConfigurationManager, otherwise
        /// through ConfigurationManager. A missing or differently typed section gives a new,
        /// unconfigured instance, so this method never returns null.
        /// </summary>
        public static InterviewRuntimeSection GetConfiguration()
        {
            InterviewRuntimeSection section;
            if (HttpContext.Current != null)
            {
                section = WebConfigurationManager.GetSection(CONFIGURATION_SECTION_NAME) as InterviewRuntimeSection;                
            }
            else
            {
                section = ConfigurationManager.GetSection(CONFIGURATION_SECTION_NAME) as InterviewRuntimeSection;                
            }

            if (section != null)
            {
                return section;
            }
            else
            {
                return new InterviewRuntimeSection();
            }
        }
    }

    public class InfoPathTemplateServerSection : ConfigurationElement, IInfoPathTemplateServerLocation
    {
        [ConfigurationProperty("serverName", DefaultValue = "localhost")]
        public string ServerName
        {
            get { return (string)base["serverName"]; }
        }

        [ConfigurationProperty("port", DefaultValue = 80)]
        public int Port
        {
            get { return (int)base["port"]; }
        }

        [ConfigurationProperty("transport", DefaultValue = "http")]
        public string Transport
        {
            get { return (string)base["transport"]; }
        }
    }

    public class QuestionnaireElement : ConfigurationElement
    {
        /// <summary>
        /// Eager unless the binding attribute is given.
        /// </summary>
        [ConfigurationProperty("binding", DefaultValue = QuestionnaireBinding.Eager, IsRequired = false)]
        public QuestionnaireBinding Binding
        {
            get { return (QuestionnaireBinding)base["binding"]; }
        }
    }
}
