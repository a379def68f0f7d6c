/*
 * Maps the Export Server "server" configuration section: a plug-ins directory, a required services
 * key/value collection and an optional pdfServer element with mime type and paper size.
 * ServicesCollection exposes two fixed keys as string properties. These return null when the key
 * is absent and add the key the first time they are set.
 */
using System;
using System.Configuration;

namespace Zenleza.DataExport.Configuration
{
	/// <summary>
	/// Class that represents the Export Server configuration</summary>
	public class ServerSection : ConfigurationSection
	{
	    private const string SERVICES_SECTION_NAME = "services";
        private const string PDF_SERVER_SECTION_NAME = "pdfServer";
        private const string PLUGINS_DIRECTORY = "plugInsDirectory";

	    [ConfigurationProperty(PLUGINS_DIRECTORY, DefaultValue = "bin")]
        public String PlugInsDirectory
        {
            get { return (string)base[PLUGINS_DIRECTORY]; }
            set { base[PLUGINS_DIRECTORY] = value; }
        }

        /// <summary>
        /// Marked required, so loading the configuration raises an error when services is missing.
        /// </summary>
        [ConfigurationProperty(SERVICES_SECTION_NAME, IsRequired = true)]
	    public ServicesCollection Services
	    {
		    get { return (ServicesCollection) base[SERVICES_SECTION_NAME]; }
			set { base[SERVICES_SECTION_NAME] = value; }
	    }

        /// <summary>
        /// Optional: when absent, the configuration system supplies an element holding the default
        /// mime type and paper size.
        /// </summary>
        [ConfigurationProperty(PDF_SERVER_SECTION_NAME)]
	    public PdfServerConfigurationElement PdfServer
	    {
	        get { return (PdfServerConfigurationElement) base[PDF_SERVER_SECTION_NAME]; }
            set { base[PDF_SERVER_SECTION_NAME] = value; }
	    }
	}


    /// <summary>
    /// Holds the PDF output settings; each falls back to its DefaultValue when its attribute is not
    /// set.
    /// </summary>
    public sealed class PdfServerConfigurationElement : ConfigurationElement
    {
        private const string PDF_MIME_TYPE = "mimeType";
        private const string PDF_PAPER_SIZE = "paperSize";

        /// <summary>
        /// Type of PDF to be created, default if 'application/pdf'
        /// </summary>
        [ConfigurationProperty(PDF_MIME_TYPE, DefaultValue = "application/pdf")]
        public string PdfMimeType
        {
            get { return (string) base[PDF_MIME_TYPE]; }
            set { base[PDF_MIME_TYPE] = value; }
        }

        /// <summary>
        /// Type of Paper PDF to be created for, default is 'A4'
        /// </summary>
        [ConfigurationProperty(PDF_PAPER_SIZE, DefaultValue = "A4")]
        public string PdfPaperSize
        {
            get { return (string) base[PDF_PAPER_SIZE]; }
            set { base[PDF_PAPER_SIZE] = value; }
        }
    }

    
    public class ServicesCollection : KeyValueConfigurationCollection
    {
        private const string PDF_SERVER_KEY = "pdfserver2";
        private const string OC = "oc";
        
        public string PdfServerUrl
        {
            get 
            { 
                // The key lookup returns null for a missing entry, which becomes a null URL.
                var element = base[PDF_SERVER_KEY];
                return element != null ? element.Value : null;
            }

            set
            {
                var element = base[PDF_SERVER_KEY];
                // Setting adds the entry when it is missing and otherwise overwrites its value, so
                // the key appears only once.
                if (element == null)
                {
                    base.Add(PDF_SERVER_KEY, value);
                    return;
                }

                element.Value = value;
            }
        }
        
        /// <summary>
        /// Works like PdfServerUrl, with the same null-on-absent read and add-or-overwrite write,
        /// under the "oc" key.
        /// </summary>
        public string OcUrl
        {
            get
            {
                var element = base[OC];
                return element != null ? element.Value : null;
            }

            set
            {
                var element = base[OC];
                if (element == null)
                {
                    base.Add(OC, value);
                    return;
                }

                element.Value = value;
            }
        }
    }
}
