/*
 * Typed accessors over a questionnaire's custom properties: a help id, an exit link, a turbo flag
 * and minimum version strings, each stored in one named customproperty.
 */
using System;
using System.Runtime.Serialization;
using System.Collections;

namespace Zenleza.OC.Core.CustomProperties
{
    #region QuestionnaireCustomProperties
    [Serializable]
    public class QuestionnaireCustomProperties : CustomProperties
    {
        #region Constructors
        public QuestionnaireCustomProperties(string Definition) : base(Definition) {}
        public QuestionnaireCustomProperties(CustomProperties Definition) : base(Definition) {}
        public QuestionnaireCustomProperties() {}

        protected QuestionnaireCustomProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion

        public string HelpID { get { return GetCustomProperty("helpid").Value; } set { GetCustomProperty("helpid").Value = value; } }
        /// <summary>
        /// Reads and writes the plain Value, unlike the project's ExitLink, which wraps the element
        /// in ExitLinkCustomProperty.
        /// </summary>
        public string ExitLink { get { return GetCustomProperty("exitlink").Value; } set { GetCustomProperty("exitlink").Value = value; } }
        public bool Turbo {
            // True only for the exact stored string "true"; the setter writes lowercase.
            get { return (bool.TrueString.ToLower() == GetCustomProperty("turbo").Value); }
            set { GetCustomProperty("turbo").Value = value.ToString().ToLower(); }
        }

        public override IList SupportedNames
        {
            get
            {
                // Adds "exitlink", "helpid" and "turbo" to the names the base returns.
                IList supportedNames = base.SupportedNames; // get base class supported names

                // add questionnaire class supported names
                supportedNames.Add("exitlink");
                supportedNames.Add("helpid");
                supportedNames.Add("turbo");

                return supportedNames;
            }
        }

        /// <summary>
        /// Plain strings; nothing here parses them as versions.
        /// </summary>
        public string MinimumFrontendVersion {
            get { return GetCustomProperty("minimumfrontendversion").Value; }
            set { GetCustomProperty("minimumfrontendversion").Value = value; }
        }

        public string MinimumBackendVersion {
            get { return GetCustomProperty("minimumbackendversion").Value; }
            set { GetCustomProperty("minimumbackendversion").Value = value; }
        }
    }
    #endregion
}
