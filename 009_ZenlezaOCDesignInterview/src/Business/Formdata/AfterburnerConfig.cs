/*
 * Holds six string settings for the Afterburner. The full constructor stores the values exactly as
 * given. The parameterless constructor fills in fixed defaults, including flag-like values kept as
 * strings such as "true" and "includeAlways". Each property reads and writes its field directly,
 * without checks.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
    /// <summary>
    /// Represents settings for the OIO XML Afterburner.
    /// </summary>
    public class AfterburnerConfig
    {
        #region Fields

        private string _include;
        private string _includeIfHidden;
        private string _includeOIOXML;
        private string _namespaceConfigURL;
        private string _nillable;
        private string _version;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes its arguments in a different order from the field list, with nillable first and
        /// version last; callers must match this order.
        /// </summary>
        public AfterburnerConfig(string nillable, string include, string includeOIOXML, string includeIfHidden, string namespaceConfigURL, string version)
        {
            _nillable = nillable;
            _include = include;
            _includeOIOXML = includeOIOXML;
            _includeIfHidden = includeIfHidden;
            _namespaceConfigURL = namespaceConfigURL;
            _version = version;
        }

        /// <summary>
        /// Fills defaults, including a namespace configuration path that is relative rather than a
        /// full URL.
        /// </summary>
        public AfterburnerConfig()
        {
            _nillable = "1";
            _include = "true";
            _includeOIOXML = "includeAlways";
            _includeIfHidden = "true";
            _namespaceConfigURL = "/OC4/AccessConfiguration/AccessConfiguration.asmx";
            _version = "1.0";
        }

        #endregion

        #region Properties

        public string Nillable
        {
            get { return _nillable; }
            set { _nillable = value; }
        }

        public string Include
        {
            get { return _include; }
            set { _include = value; }
        }

        public string IncludeOIOXML
        {
            get { return _includeOIOXML; }
            set { _includeOIOXML = value; }
        }

        public string IncludeIfHidden
        {
            get { return _includeIfHidden; }
            set { _includeIfHidden = value; }
        }

        public string NamespaceConfigURL
        {
            get { return _namespaceConfigURL; }
            set { _namespaceConfigURL = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        #endregion
    }
}
