/*
 * Holds one InfoPath form session. Init downloads the form's template (.xsn) into memory, and the
 * schema set, start element and processing instructions are then pulled out of it lazily after it
 * is saved to disc once. SetInterviewAnswers turns a submitted form instance into project
 * variables and writes them into the dictionary given to Init, while GetInterviewPage builds a
 * form instance prefilled from that dictionary. With caching on, the last submitted or generated
 * instance is kept, and answers are written only when they differ from it. Init must run before
 * either call, since both need the template bytes and the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Xml;
using Zenleza.OC.SchemaFunctionality.SchemaTransformations;

namespace Zenleza.OC.Interview.Runtime.InfoPath
{
	class InfoPathSession
	{
		/// <summary>
		/// True only through the constructor that takes a cache document, even when that document
		/// is null; the shorter constructor resets it to false after chaining.
		/// </summary>
		readonly bool _cachingEnabled;
        private readonly CultureInfo _culture;

        /// <summary>
        /// Last form instance, submitted or generated; it is replaced only while caching is on.
        /// </summary>
        XmlDocument _formXmlInstanceCache;
		readonly string _formName;
		readonly string _templateUrl;
		readonly long   _projectId;

        List<XmlProcessingInstruction> _procInstList;
        /// <summary>
        /// Raw template bytes read by Init; they are the source for the temp file at
        /// _infoPathTemplatePath.
        /// </summary>
        byte[] _infoPathTemplateFile;
        string _infoPathTemplatePath;
        /// <summary>
        /// Maps each .xsd file name in the template to its extracted path on disc.
        /// </summary>
        IDictionary<string, string> _infoPathSchemas;
		System.Xml.Schema.XmlSchemaSet _infoPathXmlSchemaSet;
		readonly IInfoPathTemplateServerLocation _templateServerLocation;
        /// <summary>
        /// The caller's own dictionary, written in place, so changes are visible to whoever passed
        /// it to Init.
        /// </summary>
        IDictionary<string, string> _projectVariables;
        private readonly bool _includeRootElementInProjectVariables;

        public InfoPathSession(IInfoPathTemplateServerLocation templateServerLocation, string formName, long projectId, XmlDocument formXmlInstanceCache, CultureInfo culture, bool includeRootElementInProjectVariables)
		{
		    _culture = culture;
            _includeRootElementInProjectVariables = includeRootElementInProjectVariables;
            
            if (templateServerLocation == null)
				throw new ArgumentNullException("templateServerLocation");
		    if (formName == null)
				throw new ArgumentNullException("formName");

		    _templateServerLocation = templateServerLocation;
		    _cachingEnabled = true;
				
			_formXmlInstanceCache   = formXmlInstanceCache;
			_formName               = formName;
			_projectId              = projectId;
			
            _templateUrl            = _templateServerLocation.Transport                                        + "://" +  
				                      _templateServerLocation.ServerName                                       + ":"   + 
                                      _templateServerLocation.Port                                             +
                                      (_formName.StartsWith("/") ? _formName : ("/" + _formName));
		}

		public InfoPathSession(IInfoPathTemplateServerLocation templateServerLocation, string formName, long projectId, CultureInfo culture, bool includeRootElementInProjectVariables)
            : this(templateServerLocation, formName, projectId, null, culture, includeRootElementInProjectVariables)
		{
            // Runs after the chained constructor, so it overrides the true set there; a readonly
            // field may be assigned in either constructor.
            _cachingEnabled = false;
        }
        
        public bool CachingEnabled
        {
            get { return _cachingEnabled; }
        }

        public XmlDocument FormXmlInstanceCache
        {
            get { return _formXmlInstanceCache; }
        }
        
        public string TemplateUrl
        {
            get { return _templateUrl; }
        }

        /// <summary>
        /// The template is fetched only here, read in 1024-byte chunks into memory, and every later
        /// extraction works from these bytes.
        /// </summary>
        public void Init(IDictionary<string, string> projectVariables)
        {
            if (projectVariables == null) throw new ArgumentNullException("projectVariables");

            _projectVariables = projectVariables;

            Stream infoPathTemplateStream;

            using (var  wc = new WebClient {Credentials = CredentialCache.DefaultNetworkCredentials})
            {
                infoPathTemplateStream  = wc.OpenRead(_templateUrl + "?noredirect=true"); 
            }

            var ms = new MemoryStream();
            var buffer = new byte[1024];
            int bytesRead = infoPathTemplateStream.Read(buffer, 0, 1024);
            while (bytesRead != 0)
            {
                ms.Write(buffer, 0, bytesRead);
                bytesRead = infoPathTemplateStream.Read(buffer, 0, 1024);
            }
            infoPathTemplateStream.Close();

            _infoPathTemplateFile = ms.GetBuffer();

	        var xsnFile = InfoPathFormRepository.GetForm(_projectId, _formName);
        }

        /// <summary>
        /// Returns whether project variables were written: always true without caching, and with
        /// caching only when at least one variable is new or differs from the cached form.
        /// </summary>
        public bool SetInterviewAnswers(XmlDocument infoPathFormXmlInstance)
        {
            if (infoPathFormXmlInstance == null)
                throw new ArgumentNullException("infoPathFormXmlInstance");
            // A document with no root element is rejected like a null one; the root's local name
            // and namespace identify the form for variable generation.
            if (infoPathFormXmlInstance.DocumentElement == null)
                throw new ArgumentNullException("infoPathFormXmlInstance");

            var formReferenceName = new XmlQualifiedName(infoPathFormXmlInstance.DocumentElement.LocalName,
                                                         infoPathFormXmlInstance.DocumentElement.NamespaceURI);


            var culture = _culture;

            // Built on first use from the template; the same set serves both the submitted form
            // and the cached form.
            var schemaset = GetSchemaSet();

            var projectVariableGenerator = new ProjectVariablesGenerator(schemaset, _includeRootElementInProjectVariables);

            var variables = projectVariableGenerator.GenerateProjectVariables(infoPathFormXmlInstance, formReferenceName, culture);

            if (_cachingEnabled)
            {
                // Variables from the cached form are the baseline, so only new or changed values
                // are written back; the cache is replaced only when something changed. With no
                // cached form there is no baseline, and every variable counts as new.
                var cachedVariables = _formXmlInstanceCache == null ? new Dictionary<string, string>() : projectVariableGenerator.GenerateProjectVariables(_formXmlInstanceCache, formReferenceName, culture);

                var hasChanged = false;
                // Example: the cache gives A="1", B="2" and the new form gives A="1", B="3",
                // C="4"; A is skipped, B and C are written, and the cache becomes the new form.
                // Variables missing from the new form are left in the dictionary as they were.
                foreach (var variable in variables)
                {
                    if (cachedVariables.ContainsKey(variable.Key))
                    {
                        if (cachedVariables[variable.Key] != variables[variable.Key])
                        {
                            if (_projectVariables[variable.Key] != null)
                            {
                                _projectVariables[variable.Key] = variable.Value;
                            }
                            else
                            {
                                _projectVariables.Add(variable.Key, variable.Value);
                            }
                            hasChanged = true;
                        }
                    }
                    else
                    {
                        if (_projectVariables[variable.Key] != null)
                        {
                            _projectVariables[variable.Key] = variable.Value;
                        }
                        else
                        {
                            _projectVariables.Add(variable.Key, variable.Value);
                        }
                        hasChanged = true;
                    }
                }

                // When nothing changed the old cache is kept, so SessionString stays the same.
                if (hasChanged)
                {
                    _formXmlInstanceCache = infoPathFormXmlInstance;
                    return true;
                }
                return false;
            }

            // Without caching there is no baseline, so every variable is written.
            UpdateProjectVariables(variables);
            return true;            
        }

        /// <summary>
        /// With caching on, the form is generated from project variables once and then reused, so
        /// later answers come back through the cache set in SetInterviewAnswers; without caching a
        /// new instance is built on every call.
        /// </summary>
        public XmlNode GetInterviewPage()
        {
            if (_cachingEnabled)
            {
                if (_formXmlInstanceCache == null)
                    _formXmlInstanceCache = CreateFormXmlInstance();
                return _formXmlInstanceCache;
            }
            
            return CreateFormXmlInstance();
        }

        private void UpdateProjectVariables(IEnumerable<KeyValuePair<string, string>> variables)
        {
            foreach (var variable in variables)
            {
                if (_projectVariables[variable.Key] != null)
                {
                    _projectVariables[variable.Key] = variable.Value;
                }
                else
                {
                    _projectVariables.Add(variable.Key, variable.Value);
                }
            }
        }

        /// <summary>
        /// Lazily runs the chain template bytes → temp .xsn file → extracted schemas → compiled
        /// set, reusing any step already done. GetStartElementName and GetProcessingInstructions
        /// share the first steps through the same fields.
        /// </summary>
        private System.Xml.Schema.XmlSchemaSet GetSchemaSet()
        {
            if (_infoPathXmlSchemaSet == null)
            {
                if (_infoPathSchemas == null)
                {
                    if (_infoPathTemplatePath == null)
                    {
                        _infoPathTemplatePath =
                            InfoPathUtils.SaveInfoPathTemplateToDisc(_infoPathTemplateFile);
                    }

                    _infoPathSchemas =
                        InfoPathUtils.ExtractSchemas(_infoPathTemplatePath, _formName);
                }

                _infoPathXmlSchemaSet =
                    InfoPathUtils.GetXmlSchemaSet(_infoPathSchemas);
            }
            return _infoPathXmlSchemaSet;
        }

	    /// <summary>
	    /// Unlike the schema set, the start element is not cached; the manifest is extracted and
	    /// read again on each call.
	    /// </summary>
	    private XmlQualifiedName GetStartElementName()
	    {
            if (_infoPathSchemas == null)
            {
                if (_infoPathTemplatePath == null)
                {
                    _infoPathTemplatePath =
                        InfoPathUtils.SaveInfoPathTemplateToDisc(_infoPathTemplateFile);
                }

                _infoPathSchemas =
                    InfoPathUtils.ExtractSchemas(_infoPathTemplatePath, _formName);
            }

            return InfoPathUtils.GetStartElementXmlQualifiedName(_infoPathTemplatePath, _infoPathSchemas, _formName);
	    }

	    /// <summary>
	    /// Filled once, from the processing instructions of the template's template.xml.
	    /// </summary>
	    private List<XmlProcessingInstruction> GetProcessingInstructions()
        {
            if (_procInstList == null)
            {
                if (_infoPathTemplatePath == null)
                {
                    _infoPathTemplatePath =
                        InfoPathUtils.SaveInfoPathTemplateToDisc(_infoPathTemplateFile);
                }
                SavePocessingInstructions(InfoPathUtils.GetTemplateXmlDoc(_infoPathTemplatePath, _formName));
            }
            return _procInstList;
        }

	    /// <summary>
	    /// Only processing instructions that are direct children of the document are kept, in
	    /// document order. The href with the template URL is appended to the value of the first one
	    /// only, and an empty list is left as it is.
	    /// </summary>
	    private void SavePocessingInstructions(XmlNode xmldoc)
	    {
	        _procInstList = new List<XmlProcessingInstruction>();

	        foreach (XmlNode node in xmldoc.ChildNodes)
	        {
	            if (node is XmlProcessingInstruction)
	            {
	                _procInstList.Add(node as XmlProcessingInstruction);
	            }
	        }

            if (_procInstList.Count > 0)
            {
                // A slash is added when the form name lacks one, as in the constructor.
                var desiredHref = " href=\"" + _templateServerLocation.Transport + "://" + _templateServerLocation.ServerName + ":" + _templateServerLocation.Port +
                                  (_formName.StartsWith("/") ? _formName : ("/" + _formName)) + "\"";
                _procInstList[0].Value += desiredHref;
            }
        }

        /// <summary>
        /// The start element name is passed twice to the generator, and the dictionary given to
        /// Init supplies the prefilled values.
        /// </summary>
        private XmlDocument CreateFormXmlInstance()
        {
            var schemaSet = GetSchemaSet();
            var startElementName = GetStartElementName();
            var processingInstructions = GetProcessingInstructions();
            
            var generator = new XmlInstanceGenerator(schemaSet, _includeRootElementInProjectVariables);
            return generator.GeneratePrefilledXmlInstance(_projectVariables, 
                _culture, startElementName, startElementName, processingInstructions);
        }
    }
}
