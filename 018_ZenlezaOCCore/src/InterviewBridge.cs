/*
 * Connects one item to an interview session and passes pages, answers and purposes between them.
 * The constructor gets the session from the item's execution context factory and hooks
 * ValidatePage to the session's OnValidate event, so the session's validation calls run scripts on
 * this item. SetInterviewAnswers parses the answer XML and hands it to the session. It then
 * applies the purposes the session reports to the owning project and picks the page to show next.
 * GetInterviewInfo appends intro and end page settings, plus any custom properties, under a node
 * the caller supplies.
 */
namespace Zenleza.OC.Core
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Dynamic;
    using System.Xml;

    using Zenleza.OC.ImportExport;
    using Zenleza.OC.Shared;
    using Zenleza.OC.Shared.Logging;
    using Zenleza.OC.Shared.Interview.Runtime;

    internal class InterviewBridge : IInterviewBridge
    {
        private readonly string _interviewName;
        private readonly IItemBase _item;

        private readonly IInterviewSession _session;

        internal InterviewBridge(IItemBase item, string interviewSession)
        {
            using (Tracing.GetSourceRegion("InterviewBridge.Ctor", 0))
            {
                _item = item;

                // The item's PlanningRef is used as the interview name. When it is null or empty,
                // GetInterviewInfo adds nothing to the XML.
                _interviewName = item.PlanningRef;
                _session = _item.ExecutionContext.InterviewSessionFactory.CreateSession(item, interviewSession);
                // From here on, validation callbacks raised by the session are sent to this item's
                // scripts through ValidatePage.
                _session.OnValidate += ValidatePage;
            }
        }

        #region Public Methods

        #region IInterviewBridge Members

        public string Session
        {
            get
            {
                // Only this getter checks for a null session. The other members use _session
                // directly.
                if (_session == null)
                {
                    throw new OCException("Session is null.");
                }
                return _session.SessionString;
            }
        }

        public IDictionary<string, string> ProjectVars
        {
            get { return _item.Owner.Variables; }
        }

        public IDictionary<string, string> UserVars
        {
            get { return _item.ExecutionContext.User.Variables; }
        }

        public IInterviewSession InterviewImplementation
        {
            get
            {
                return _session;
            }
        }

        public bool InterviewHasNonHiddenPages
        {
            get { return _session.InterviewHasNonHiddenPages; }
        }

        public void GetInterviewInfo(XmlElement rootNode)
        {
            using (Tracing.GetSourceRegion("InterviewBridge.GetInterviewInfo", 0))
            {
                if (string.IsNullOrEmpty(_interviewName))
                {
                    // Returns before creating any element, so rootNode is left unchanged.
                    return;
                }

                bool showIntro = _session.ShowIntroPage;
                // The end page is always written as hidden with an empty name. Only the intro page
                // settings come from the session.
                bool showEnd = false;
                string introPage = _session.IntroPage;
                const string lastPage = "";

                XmlDocument doc = rootNode.OwnerDocument;

                XmlElement cm = doc.CreateElement("InterviewInfo");
                rootNode.AppendChild(cm);

                XmlElement ip = doc.CreateElement("IntoPage");
                ip.InnerText = introPage;
                cm.AppendChild(ip);

                XmlElement gi = doc.CreateElement("ShowIntroPage");
                // Flags are written as "1" or "0", not as true or false.
                gi.InnerText = (showIntro ? "1" : "0");
                cm.AppendChild(gi);

                XmlElement ds = doc.CreateElement("EndPage");
                ds.InnerText = lastPage;
                cm.AppendChild(ds);

                XmlElement pz = doc.CreateElement("ShowEndPage");
                pz.InnerText = (showEnd ? "1" : "0");
                cm.AppendChild(pz);

                string customProps = _session.CustomProperties;
                if (!string.IsNullOrEmpty(customProps))
                {
                    XmlDocumentFragment docFragment = doc.CreateDocumentFragment();
                    // The custom properties string is parsed as XML and appended after the four
                    // fixed elements. Malformed markup makes the InnerXml setter throw
                    // XmlException.
                    docFragment.InnerXml = customProps;
                    cm.AppendChild(docFragment);
                }
            }
        }

        public XmlNode GetInterviewPage(int pageNo, bool readOnly)
        {
            XmlNode page;
            using (Tracing.GetSourceRegion("InterviewBridge.GetInterviewPage", 0))
            {
                page = _session.GetInterviewPage(pageNo, readOnly);
            }
            return page;
        }

        /// <summary>
        /// Looks up each name from the session's three lists in owner.ProjectPurposes after
        /// trimming it, and skips any lookup that returns null. All adds run first, then all
        /// removes, then all resets, so a name found in several lists is handled in that order.
        /// </summary>
        private static void AddRemoveAndResetPurposesFromInterview(InterviewBridge bridge, IProject owner)
        {
            string[] toBeAdded;
            string[] toBeRemoved;
            string[] toBeReset;
            bridge.GetPurposes(out toBeAdded, out toBeRemoved, out toBeReset);

            foreach (string name in toBeAdded)
            {
                var purposeToAdd = (IPurpose)owner.ProjectPurposes[name.Trim()];
                if (purposeToAdd != null)
                {
                    purposeToAdd.Add();
                }
            }

            foreach (string name in toBeRemoved)
            {
                var purposeToRemove = (IPurpose)owner.ProjectPurposes[name.Trim()];
                if (purposeToRemove != null)
                {
                    purposeToRemove.Remove();
                }
            }

            foreach (string name in toBeReset)
            {
                var purposeToReset = (IPurpose)owner.ProjectPurposes[name.Trim()];
                if (purposeToReset != null)
                {
                    purposeToReset.Reset();
                }
            }
        }

        /// <summary>
        /// Returns the flag the session sets through its ref parameter. The page number comes back
        /// through pageNo: -1 when moving forward finds no next page.
        /// </summary>
        public bool SetInterviewAnswers(string answers, out int pageNo, IProject owner)
        {
            using (Tracing.GetSourceRegion("InterviewBridge.SetInterviewAnswers", 0))
            {
                if (answers == null)
                {
                    throw new ArgumentNullException("answers");
                }

                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }

                bool updateHitListItems = false;

                var doc = new XmlDocument();
                doc.LoadXml(answers);

                int pageNumberFromAnswers = 0;
                // A missing PageNo attribute gives an empty string, so TryParse fails and page 0
                // is used. For example, PageNo="3" gives 3 and PageNo="abc" gives 0.
                if (doc.DocumentElement != null && !int.TryParse(doc.DocumentElement.GetAttribute("PageNo"), out pageNumberFromAnswers))
                {
                    pageNumberFromAnswers = 0;
                }
                _session.SetInterviewAnswers(doc, pageNumberFromAnswers, owner, ref updateHitListItems);
                // Purposes are applied right after the session stores the answers and before it
                // works out the next page.
                AddRemoveAndResetPurposesFromInterview(this, owner);

                if (doc.DocumentElement == null)
                {
                    throw new ArgumentNullException("answers");
                }

                string moveNext = doc.DocumentElement.GetAttribute("MoveNext");
                // Any value other than exactly "0", including a missing attribute, moves forward.
                // For example, PageNo="2" with MoveNext="0" returns 2, while PageNo="2" with no
                // MoveNext returns the next page's number, or -1 if the session finds none.
                if (moveNext != "0")
                {
                    var nextPage = _session.MoveNext(pageNumberFromAnswers);
                    pageNo = nextPage == null ? -1 : nextPage.PageNo;
                }
                else
                {
                    pageNo = pageNumberFromAnswers;
                }

                return updateHitListItems;
            }
        }
        public void GetPurposes(out string[] purposesToAdd, out string[] purposesToRemove, out string[] purposesToReset)
        {
            _session.GetPurposes(out purposesToAdd, out purposesToRemove, out purposesToReset);
        }

        public object ValidatePage(object sender, string scriptName, string functionName, ref object[] args, IDictionary<string, string> projectVars, IDictionary<string, string> userVars)
        {
            // With no function name, the script function "Validate" is called.
            var validationMethod = !string.IsNullOrEmpty(functionName) ? functionName : "Validate";

            // With no script name, the item's ExecuteScript overload without a script name is
            // used. args is passed by reference, so the script can replace the caller's array.
            return string.IsNullOrEmpty(scriptName) ? _item.ExecuteScript(validationMethod, ref args) : _item.ExecuteScript(scriptName, validationMethod, ref args);
        }
        #endregion

        #endregion

        #region Properties

        public string InterviewName
        {
            get
            {
                return _interviewName;
            }
        }

        #endregion
    }
}
