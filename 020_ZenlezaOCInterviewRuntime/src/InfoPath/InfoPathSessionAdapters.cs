/*
 * Adapts an InfoPathSession to the interview runtime's session and page interfaces as an interview
 * of exactly one page, numbered 0. The session adapter parses the form name from the planning ref,
 * picks caching from the owner's static data and restores a cached form from the saved session
 * string. It then calls Init, so the template is downloaded during construction. Answer and page
 * calls pass through to the InfoPathSession, most other members return fixed values, and any page
 * number other than 0 is rejected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Zenleza.OC.Interview.Runtime.Questionnaire;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime.InfoPath
{
    /// <summary>
    /// The single page. It has no name or text and only keeps a validation error set by callers.
    /// </summary>
    class InfoPathSessionPageAdapter : IInterviewSessionPage
    {
        readonly InfoPathInterviewSessionAdapter _session;
        string _validationError;

        public InfoPathSessionPageAdapter(InfoPathInterviewSessionAdapter session)
        {
            _session = session;
        }

        public string Name
        {
            get { return null; }
        }

        public string Text
        {
            get { return null; }
        }

        public string Description
        {
            get { return null; }
        }

        public string CustomProperties
        {
            get { return null; }
        }

        public PageMode Mode
        {
            get { return PageMode.Guide; }
        }

        public int PageNo
        {
            get { return 0; }
        }

        public bool Hidden
        {
            get { return false; }
        }

        /// <summary>
        /// The adapter returns null here, since there is no page after page 0.
        /// </summary>
        public IInterviewSessionPage MoveNext()
        {
            return _session.MoveNext(PageNo);
        }

        public bool AutoComplete()
        {
            return false;
        }

        public string ValidationError
        {
            get { return _validationError; }
            set { _validationError = value; }
        }
    }

    class InfoPathInterviewSessionAdapter : IInterviewSession
    {
        private readonly string _formName;
        private readonly long _projectId;
        private readonly IInfoPathTemplateServerLocation _templateServerLocation;
        private readonly InfoPathSessionPageAdapter _pageAdapter;
        private readonly InfoPathSession _session;

        private readonly CultureInfo _culture;

        /// <summary>
        /// Example: "InfoPath: /forms/a.xsn" passes the case-insensitive prefix check and gives the
        /// form name "/forms/a.xsn".
        /// </summary>
        public InfoPathInterviewSessionAdapter(string planningRef, long projectId,
            IInfoPathTemplateServerLocation templateServerLocation, CultureInfo culture, string interviewSession, IDataEntity owner, IDictionary<string, string> projectVariables)
        {
            if (planningRef == null)
            {
                throw new ArgumentNullException("planningRef");
            }
            if (!planningRef.StartsWith("infopath:", StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException(string.Format("Invalid planning ref '{0}'", planningRef), "planningRef");
            }

            _formName = planningRef.Remove(0, "infopath:".Length).Trim();
            _projectId = projectId;
            _templateServerLocation = templateServerLocation;
            _culture = culture;

            _pageAdapter = new InfoPathSessionPageAdapter(this);
            // Both flags come from the owner's static data; the caching flag decides which
            // InfoPathSession constructor is used.
            var cachingEnabled  = StaticDataServices.GetBooleanFromStaticData(owner.StaticData, "CachingEnabled", false);
            var includeRootElementInProjectVariables = StaticDataServices.GetBooleanFromStaticData(owner.StaticData,
                "IncludeRootElementInProjectVariables", true);
            
            if (cachingEnabled)
            {
                // A non-empty session string is the OuterXml saved through SessionString, loaded
                // back as the cached form. An empty one starts caching with no baseline, so the
                // first answers all count as changed.
                if (!string.IsNullOrEmpty(interviewSession))
                {
                    var xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(interviewSession);
                    _session = new InfoPathSession(_templateServerLocation, _formName, _projectId, xmlDocument, _culture, includeRootElementInProjectVariables);
                }
                else
                {
                    _session = new InfoPathSession(_templateServerLocation, _formName, _projectId, null, _culture, includeRootElementInProjectVariables);
                }
            }
            else
            {
                _session = new InfoPathSession(_templateServerLocation, _formName, _projectId, _culture, includeRootElementInProjectVariables);
            }

            // Runs last, after the session is built, and fetches the template and attaches the
            // project variables.
            _session.Init(projectVariables);
        }

        public string IntroPage
        {
            get { return null; }
        }

        public bool ShowIntroPage
        {
            get { return false; }
        }

        public string CustomProperties
        {
            get { return null; }
        }

        public string SessionString
        {
            get
            {
                // Null without caching or before any form was cached; otherwise the cached form's
                // XML, which the constructor can read back.
                if (_session.CachingEnabled == false)
                {
                    return null;
                }
                return _session.FormXmlInstanceCache == null ? null : _session.FormXmlInstanceCache.OuterXml;
            }
        }

        public Guid Version
        {
            get { return Guid.Empty; }
        }

        public void GetPurposes(out string[] purposesToAdd, out string[] purposesToRemove, out string[] purposesToReset)
        {
            purposesToAdd = new string[0];
            purposesToRemove = new string[0];
            purposesToReset = new string[0];
        }

        public IInterviewSessionPage[] Pages
        {
            // A new array on each call, always holding the same page adapter.
            get { return new IInterviewSessionPage[] {_pageAdapter}; }
        }

        public bool InterviewHasNonHiddenPages
        {
            get { return true; }
        }

        /// <summary>
        /// changed reports what InfoPathSession.SetInterviewAnswers returned; the page returned is
        /// always the single page adapter.
        /// </summary>
        public IInterviewSessionPage SetInterviewAnswers(XmlDocument xmlDoc, int pageNo, IProject owner, ref bool changed)
        {
            ValidatePageNo(pageNo);
            changed = _session.SetInterviewAnswers(xmlDoc);
            return _pageAdapter;
        }

        private static void ValidatePageNo(int pageNo)
        {
            if (pageNo != 0)
            {
                throw new ArgumentOutOfRangeException("pageNo");
            }
        }

        /// <summary>
        /// Handlers are discarded, so no validation event is ever raised.
        /// </summary>
        public event ValidateEventHandler OnValidate
        {
            add { }
            remove { }
        }

        public bool AttemptAutoClose()
        {
            return false;
        }

        /// <summary>
        /// Wraps the form in an InfoPathPage element whose Readonly attribute is "true" or "false"
        /// in lower case and whose url is the template URL. The form's XML is added as a CDATA
        /// section, so it arrives as text rather than as child nodes.
        /// </summary>
        public XmlNode GetInterviewPage(int pageNo, bool readOnly)
        {
            var doc = new XmlDocument();
            ValidatePageNo(pageNo);
            var page = _session.GetInterviewPage();
            var pageElement = doc.CreateElement("InfoPathPage");
            pageElement.SetAttribute("PageNo", "0");
            pageElement.SetAttribute("Readonly", readOnly.ToString().ToLower());
            pageElement.SetAttribute("url", _session.TemplateUrl);
            var cdata = doc.CreateCDataSection(page.OuterXml);
            pageElement.AppendChild(cdata);
            return pageElement;
        }

        public IInterviewSessionPage MoveNext(int pageNo)
        {
            return null;
        }

        /// <summary>
        /// After page 0 there is only the empty page supplied by the questionnaire session.
        /// </summary>
        public XmlNode GetFollowingInterviewPage(int pageNo, bool readOnly)
        {
            ValidatePageNo(pageNo);

            return ConstructEmptyPageXml();
        }

        private static XmlNode ConstructEmptyPageXml()
        {
            return QuestionnaireSession.GetEmptyPage();
        }

        /// <summary>
        /// There is no earlier page, so page 0 is returned again.
        /// </summary>
        public XmlNode GetPreviousInterviewPage(int pageNo, bool readOnly)
        {
            ValidatePageNo(pageNo);

            return GetInterviewPage(0, readOnly);
        }

        public int GetNumberOfPages()
        {
            return 1;
        }
    }
}
