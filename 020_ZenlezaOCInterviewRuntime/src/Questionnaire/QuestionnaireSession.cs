/*
 * Turns a stored questionnaire into one live interview. The constructor finds the questionnaire,
 * honouring the owner's version binding, and wraps each of its pages in a
 * QuestionnaireSessionPage. When caching is on, it also restores page state from saved session
 * XML. Callers then move through pages by index, post answers with SetInterviewAnswers and read
 * the state back through SessionString. Each page is rendered by the static GetInterviewPage into
 * an InterviewPage XML element, or into a result-mode empty page when no visible page is left.
 * Page validation goes to whatever handler is attached to OnValidate. GetPurposes combines the
 * purpose lists of the selected answers.
 */
using System;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared;
using System.Collections;
using System.Collections.Generic;
using Zenleza.OC.Shared.Datasource;
using Zenleza.OC.Shared.Interview;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Util;
using System.Xml;
using Zenleza.OC.Shared.Script;
using System.Collections.Specialized;
using System.Linq;

namespace Zenleza.OC.Interview.Runtime.Questionnaire
{
	
	/// <summary>
	/// The pages and the four variable dictionaries are set once in the constructor. Each page is
	/// built with this session as its owner, so page-level validation can call back into Validate.
	/// </summary>
	internal class QuestionnaireSession : IInterviewSession
	{
		readonly string customProperties;
		readonly string description;
		readonly IDictionary<string, string> _dynamicData;
		/// <summary>
		/// Read from the "CachingEnabled" static data key, defaulting to true. When false, saved
		/// session XML is ignored on construction and SessionString returns an empty string.
		/// </summary>
		readonly bool enableInterviewSession;
		readonly string _name;
		readonly IItemBase _owner;
		readonly QuestionnaireSessionPage[] _pages;
		readonly IDictionary<string, string> _projectVars;
		readonly bool showIntroPage;
		readonly IDictionary<string, string> _staticData;
		readonly IDictionary<string, string> _userVars;

		public QuestionnaireSession(IItemBase owner, string interviewSession, IQuestionnaireManager questionnaireManager)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			if (questionnaireManager == null)
				throw new ArgumentNullException("questionnaireManager");

			// Keeps only the text after the first colon, trimmed: "abc: Q1" gives "Q1" and "a:b:c"
			// gives "b:c". A reference with no colon is used whole.
			var availablePlanningRef = owner.PlanningRef.Split(":".ToCharArray(),2).Last().Trim();
			QuestionnaireVersionBinding questionnaireVersionBinding = new QuestionnaireVersionBinding(owner);
			var questionnaireBinding = questionnaireVersionBinding.GetBinding();
			// Without a binding the questionnaire is requested with a null version; otherwise the
			// version stored in the binding is passed.
			Guid? requestVersion = questionnaireBinding == QuestionnaireBinding.NoBinding ? null : questionnaireVersionBinding.BoundVersion;
			var questionnaire = questionnaireManager.GetQuestionnaire(availablePlanningRef, requestVersion);

			//Sets or update the bound version. If the user has selected live bound version
			//this value is set when the session was requested. In this instance we ensure that 
			//it is set no matter what.
			questionnaireVersionBinding.BoundVersion = questionnaire.Uid;

			Version = questionnaire.Uid;
			_owner = owner;
			enableInterviewSession = StaticDataServices.GetBooleanFromStaticData(owner.StaticData, "CachingEnabled", true);
			_staticData = owner.StaticData;
			_dynamicData = owner.DynamicData;

			// Project variables come from the owner's owning project; user variables below may be
			// null, and Validate passes both to the validation handler.
			_projectVars = owner.Owner.Variables;
			// A context without a signed-in user (the client user of the default security
			// provider) has no user variables; the questions then skip them.
			_userVars = owner.ExecutionContext.User == null ? null : owner.ExecutionContext.User.Variables;

			List<QuestionnaireSessionPage> newPages = new List<QuestionnaireSessionPage>();
			// Pages start fresh when caching is off or no saved session string is given; otherwise
			// the string must be well-formed XML or LoadXml throws.
			if (!enableInterviewSession || String.IsNullOrEmpty(interviewSession))
			{
				for (int i = 0; i < questionnaire.Pages.Count; i++)
				{
					QuestionnairePage page = (QuestionnairePage) questionnaire.Pages[i];
					newPages.Add(new QuestionnaireSessionPage(this, page, i, _owner));
				}
			}
			else
			{
				XmlDocument xDoc = new XmlDocument();
				xDoc.LoadXml(interviewSession);
				XmlElement session = xDoc.DocumentElement;

				for (int i = 0; i < questionnaire.Pages.Count; i++)
				{
					QuestionnairePage page = (QuestionnairePage) questionnaire.Pages[i];
					if (session != null)
					{
						// Picks the saved page element whose PageNo attribute equals the index i;
						// a page with no saved element starts fresh.
						XmlElement pageElement = (XmlElement) session.SelectSingleNode("page[@PageNo='" + i + "']");
						if (pageElement != null)
							newPages.Add(new QuestionnaireSessionPage(this, page, pageElement, i, _owner));
						else
							newPages.Add(new QuestionnaireSessionPage(this, page, i, _owner));
					}
				}
			}
			// The navigation methods index Pages by a page's PageNo, so each page must be built
			// with its own array index i as above.
			_pages = newPages.ToArray();

			//Intro Page information
			showIntroPage = !questionnaire.SuppressStartPage;
			
			description = questionnaire.Description;
			
			customProperties = questionnaire.CustomProperties;
			_name = questionnaire.Name;
		}

		internal QuestionnaireSessionPage[] Pages
		{
			get { return _pages; }
		}

		#region IInterviewSession Members

		public Guid Version { get; private set; }

		internal IDictionary<string, string> ActivityStaticData
		{
			get { return _staticData; }
		}

		internal IDictionary<string, string> ActivityDynamicData
		{
			get { return _dynamicData; }
		}

		internal IDictionary<string, string> ProjectVars
		{
			get { return _projectVars; }
		}

		internal IDictionary<string, string> UserVars
		{
			get { return _userVars; }
		}

		#region IInterviewSession Members

		public bool ShowIntroPage
		{
			get { return showIntroPage; }
		}

		public string IntroPage
		{
			get { return description; }
		}

		public string CustomProperties
		{
			get { return customProperties; }
		}

		/// <summary>
		/// Stops at the first visible page; a session with zero pages reports false.
		/// </summary>
		public bool InterviewHasNonHiddenPages
		{
			get
			{
				foreach (IInterviewSessionPage page in Pages)
				{
					if (!page.Hidden)
						return true;
				}
				return false;
			}
		}

		#endregion

		public event ValidateEventHandler OnValidate;

		/// <summary>
		/// Stops at the first page whose AutoComplete returns false, so the pages after it are not
		/// auto-completed on this call.
		/// </summary>
		public bool AttemptAutoClose()
		{
			foreach (QuestionnaireSessionPage page in Pages)
			{
				if (!page.AutoComplete())
					return false;
			}
			return true;
		}

		public XmlNode GetInterviewPage(int pageNo, bool readOnly)
		{
			InterviewSessionPage p = Pages[pageNo];
			p.AutoComplete();
			// For page 0, a hidden page is skipped through the page's own MoveNext. A null result
			// renders the empty result page, and otherwise the new page's position in Pages
			// becomes the index.
			if (pageNo == 0)
			{
				//When requesting the first page we should 
				//mark as complete and if the page is hidden
				//move to the next.
				p.AutoComplete();
				if (p.Hidden)
				{
					p = (InterviewSessionPage) p.MoveNext();
					if (p == null)
						return GetEmptyPage();
				}
				pageNo = Array.IndexOf(Pages, p);
			}
			p = Pages[pageNo];
			// The lambda delays fetching the IDatasourceFacade from the owner's services until a
			// dynamic dropdown with an answer needs display text.
			return GetInterviewPage(p, readOnly, () => (IDatasourceFacade)_owner.ExecutionContext.Services.GetService(typeof(IDatasourceFacade)));
		}

		/// <summary>
		/// This function computes the number of purposes that should be added, removed and reset based
		/// on the answers currently chosen by the user and the purposes associated with those answers. 
		/// </summary>
		/// <param name="purposesToAdd">An array of all the strings of the purposes that should be added/param>
		/// <param name="purposesToRemove">An array of all the strings of the purposes that should be removed/param>
		/// <param name="purposesToReset">An array of all the strings of the purposes that should be reset/param>
		public void GetPurposes(out string[] purposesToAdd, out string[] purposesToRemove, out string[] purposesToReset)
		{
			StringCollection purposesCollAdd = new StringCollection();
			StringCollection purposesCollRemove = new StringCollection();
			StringCollection purposesCollReset = new StringCollection();

			// Pages and questions are walked in order, so a later answer overrides an earlier one.
			// If page 1 adds "X" and page 3 removes "X", "X" ends up only in the remove list.
			// Reset entries never cancel add or remove entries.
			foreach (QuestionnaireSessionPage page in Pages)
			{
				foreach (QuestionnaireSessionQuestion question in page.Questions)
				{
					if (question.Answers != null) // Questions with other question types than radiobutton/dropdown don't have answers, so we need to exclude them. 
					{
						QuestionnaireSessionAnswer chosenAnswer = question.SelectedAnswer;
						if (chosenAnswer != null) // question is answered
						{
							if (chosenAnswer.PurposesToAdd != null)
							{
								foreach (string purpose in chosenAnswer.PurposesToAdd)
								{
									// Add purpose to the add collection.
									if (!purposesCollAdd.Contains(purpose))
										purposesCollAdd.Add(purpose);

									// Remove purpose to remove collection
									int removeIndex = purposesCollRemove.IndexOf(purpose);
									if (removeIndex != -1)
										purposesCollRemove.RemoveAt(removeIndex);
								}
							}

							if (chosenAnswer.PurposesToRemove != null)
							{
								foreach (string purpose in chosenAnswer.PurposesToRemove)
								{
									// Add purpose to the remove collection.
									if (!purposesCollRemove.Contains(purpose))
										purposesCollRemove.Add(purpose);

									// Remove purpose to the collection. 
									int removeIndex = purposesCollAdd.IndexOf(purpose);
									if (removeIndex != -1)
										purposesCollAdd.RemoveAt(removeIndex);
								}
							}

							if (chosenAnswer.PurposesToReset != null)
							{
								foreach (string purpose in chosenAnswer.PurposesToReset)
								{
									if (!purposesCollReset.Contains(purpose))
										purposesCollReset.Add(purpose);
								}
							}
						}
					}
				}
			}
			// Arrays are sized from the collections, so with nothing answered all three outputs
			// are empty arrays, not null.
			purposesToAdd = new string[purposesCollAdd.Count];
			purposesToRemove = new string[purposesCollRemove.Count];
			purposesToReset = new string[purposesCollReset.Count];

			purposesCollAdd.CopyTo(purposesToAdd, 0);
			purposesCollRemove.CopyTo(purposesToRemove, 0);
			purposesCollReset.CopyTo(purposesToReset, 0);

		}

		/// <summary>
		/// Each child element of the root is one answer: its Name attribute picks the question and
		/// its inner text is the value. An unknown name throws partway through, leaving the earlier
		/// answers already set.
		/// </summary>
		public IInterviewSessionPage SetInterviewAnswers(XmlDocument xmlDoc, int pageNo, IProject owner, ref bool changed)
		{
			QuestionnaireSessionPage page = Pages[pageNo];

			if (xmlDoc.DocumentElement != null)
			{
				foreach (XmlElement questionElement in xmlDoc.DocumentElement.ChildNodes)
				{
					string questionName = questionElement.GetAttribute("Name");
					string answer = questionElement.InnerText;
					bool result = SetInterviewAnswer(page, questionName, answer, owner);
					// changed only ever goes from false to true here, so a caller passing true
					// gets true back whatever happens.
					if (!changed)
						changed = result;
				}
			}
			return page;
		}

		/// <summary>
		/// Returns the same page if it is unanswered or fails validation. Otherwise it returns the
		/// next visible page, or null when none is left.
		/// </summary>
		public IInterviewSessionPage MoveNext(int pageNo)
		{
			QuestionnaireSessionPage page = Pages[pageNo];
			page.AutoComplete();

			if (!page.Answered)
				return page;

			if (!page.Validate())
				return page;

			/// Find the next pages
			QuestionnaireSessionPage fromPage = page;
			// fromPage moves onto each hidden page so the scan keeps going. With pages 0 to 3 and
			// pages 1 and 2 hidden, starting at 0: i=0 reaches hidden 1, i=1 reaches hidden 2, and
			// i=2 returns page 3.
			for (int i = 0; i < Pages.Length - 1; i++)
			{
				if (fromPage == Pages[i])
				{
					QuestionnaireSessionPage nextPage = Pages[i + 1];
					// Each candidate page is auto-completed before its Hidden flag is checked.
					nextPage.AutoComplete();
					if (!nextPage.Hidden)
					{
						return nextPage;
					}
					fromPage = nextPage;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike MoveNext, this neither checks nor validates the current page and does not
		/// auto-complete the pages it passes.
		/// </summary>
		public XmlNode GetFollowingInterviewPage(int pageNo, bool readOnly)
		{
			var p = Pages[pageNo];

			/// Find the next pages
			if (p.PageNo != Pages.Length - 1)
			{
				p = Pages[p.PageNo + 1];
				// Skips hidden pages one PageNo at a time. Reaching the last page while still
				// hidden, or starting on the last page, gives the empty result page.
				while(p.Hidden)
				{
					if (p.PageNo == Pages.Length - 1)
					{
						p = null;
						break;
					}
					p =Pages[p.PageNo + 1];
				}
			}
			else
				p = null;
			if (p == null)
				return GetEmptyPage();

			return GetInterviewPage(p, readOnly, () => (IDatasourceFacade)_owner.ExecutionContext.Services.GetService(typeof(IDatasourceFacade)));
		}

		/// <summary>
		/// Out-of-range indexes throw; index 0 renders page 0 itself.
		/// </summary>
		public XmlNode GetPreviousInterviewPage(int pageNo, bool readOnly)
		{
			if (pageNo < 0)
				throw new ArgumentException("GetPreviousInterviewPage error: Page no was less than zero.");
			if (pageNo >= Pages.Length)
				throw new ArgumentException("GetPreviousInterviewPage error: Page no was greater then the actual number of pages.");

			var page = Pages[pageNo];
			if (pageNo > 0)
			{
				page = (Pages[page.PageNo - 1]);
				// Walks back over hidden pages but never past page 0. From page 3 with pages 2 and
				// 1 hidden, page 0 is returned even if it is hidden too.
				while (page.Hidden && page.PageNo > 0)
				{
					page = (Pages[page.PageNo - 1]);
					if (page.PageNo == 0)
						break;
				}
			}
			return GetInterviewPage(page, readOnly, () => (IDatasourceFacade)_owner.ExecutionContext.Services.GetService(typeof(IDatasourceFacade)));
		}

		public int GetNumberOfPages()
		{
			return Pages.Length;
		}

		#endregion

		/// <summary>
		/// Writes one "page" element per page, in array order, under a "session" root; each page
		/// fills in its own element. The constructor reads this shape back by the PageNo attribute.
		/// </summary>
		internal XmlDocument PersistSession()
		{
			XmlDocument xDoc = new XmlDocument();
			XmlElement session = xDoc.CreateElement("session");
			xDoc.AppendChild(session);

			foreach (QuestionnaireSessionPage page in Pages)
			{
				XmlElement pageEl = xDoc.CreateElement("page");
				page.PersistSession(pageEl);
				session.AppendChild(pageEl);
			}
			return xDoc;
		}

		string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the pages.
		/// </summary>
		/// <returns>An array of pages</returns>
		[Obsolete("GetPages is just for script access. Use the Pages property instead")]
		public object[] GetPages()
		{
			// Copies the pages into a plain object array for script callers.
			IInterviewSessionPage[] result = Pages;
			object[] re = new object[result.Length];
			for (int i = 0; i < result.Length; i++)
			{
				re[i] = result[i];
			}
			return re;
		}

		class EmptySessionPage : InterviewSessionPage
		{

			public override string CustomProperties
			{
				get { return null; }
			}

			public override string Description
			{
				get { return null; }
			}

			public override PageMode Mode
			{
				get { return PageMode.Result; }
			}

			public override string Name
			{
				get { return "result"; }
			}

			public override string Text
			{
				get { return null; }
			}

			public override QuestionnaireSessionQuestion[] Questions
			{
				get { return new QuestionnaireSessionQuestion[0]; }
			}

			public override int PageNo
			{
				get { return -1; }
			}

			public override IInterviewSessionPage MoveNext()
			{
				return this;
			}
		}

		#region Empty and confusing stuff

		internal static XmlNode GetEmptyPage()
		{
			// The page has no questions, so the dummy datasource facade is never called.
			return GetInterviewPage(
				new EmptySessionPage(),
				false,
				() => DummyDatasourceFacade.Instance
				);
		}

		/// <summary>
		/// Builds everything inside a new document and returns the InterviewPage element, which is
		/// not attached as that document's root element.
		/// </summary>
		internal static XmlNode GetInterviewPage(InterviewSessionPage page, bool readOnly, Func<IDatasourceFacade> datasourceFacadeGetter)
		{
			XmlDocument xdoc = new XmlDocument();
			XmlElement root = xdoc.CreateElement("InterviewPage");
			// Written as lowercase "true" or "false".
			root.SetAttribute("Readonly", readOnly.ToString().ToLower());
			root.SetAttribute("PageNo", page.PageNo.ToString());

			// Only Panorama and Result pages can be rendered; any other mode throws OCException.
			switch (page.Mode)
			{
				case PageMode.Panorama:
					root.SetAttribute("PageMode", "Panorama");
					break;
				case PageMode.Result:
					root.SetAttribute("PageMode", "Result");
					break;
				default:
					throw new OCException("Error getting pagemode from interview session. Unknown page mode");
			}

			foreach (QuestionnaireSessionQuestion question in page.Questions)
			{
				XmlElement questionElement = xdoc.CreateElement("Question");
				root.AppendChild(questionElement);
				// Answer elements are written only for questions with an answer list; each is
				// keyed by the answer name.
				if (question.Answers != null)
				{
					foreach (QuestionnaireSessionAnswer answer in question.Answers)
					{
						XmlElement answerElement = xdoc.CreateElement("Answer");
						questionElement.AppendChild(answerElement);

						answerElement.SetAttribute("Key", answer.Name);
						string answerCustomProperties = answer.CustomProperties;
						XmlUtil.AddChildElement(answerElement, "Name", answer.Name);
						XmlUtil.AddChildElement(answerElement, "Text", answer.Text);
						XmlUtil.AddChildElement(answerElement, "Description", answer.Description);
						// Custom properties are parsed as an XML fragment, so text that is not
						// well-formed makes the InnerXml assignment throw.
						if (!String.IsNullOrEmpty(answerCustomProperties))
						{
							XmlDocumentFragment customPropsElement = xdoc.CreateDocumentFragment();
							customPropsElement.InnerXml = answerCustomProperties;
							answerElement.AppendChild(customPropsElement);
						}
					}
				}

				XmlUtil.AddChildElement(questionElement, "Name", question.Name);
				XmlUtil.AddChildElement(questionElement, "Text", question.Text);
				XmlUtil.AddChildElement(questionElement, "Description", question.Description);

				questionElement.SetAttribute("Key", question.Name);
				questionElement.SetAttribute("Kind", question.Type);
				/// This is backwards compatability hack. Convert boolean value to string that are compatible with .net 2.0
				/// True -> -1
				/// False -> 0
				questionElement.SetAttribute("Required", question.Required ? "-1" : "0");

				questionElement.SetAttribute("DisplayMode", question.DisplayMode);
				// Answer holds the stored answer value; for dynamic dropdowns it may be cleared
				// again below.
				questionElement.SetAttribute("Answer", question.Answer);
				questionElement.SetAttribute("OriginalDefault", question.DefaultAnswer);

				string strCustomProperties = string.Empty;
				bool customPropertiesOverridden = false;
				// The type name is compared case-insensitively, so "dynamic dropdown" matches as
				// well.
				if (String.Compare(question.Type, "Dynamic Dropdown", true) == 0)
				{
					// Change the customproperties.
					XmlDocument customPropertiesXDoc = new XmlDocument();
					customPropertiesXDoc.InnerXml = question.CustomProperties;
					// Reads the question's custom properties as a document and looks up the
					// "datasource" and "originaldefault" entries by their name attribute.
					XmlElement customPropertyDataSource = (XmlElement) customPropertiesXDoc.DocumentElement.SelectSingleNode("customproperty[@name = 'datasource']");
					XmlElement customPropertyOriginalDefault = (XmlElement) customPropertiesXDoc.DocumentElement.SelectSingleNode("customproperty[@name = 'originaldefault']");

					if (customPropertyDataSource != null)
					{
						customPropertiesOverridden = true;
						string dataSource = customPropertyDataSource.GetAttribute("value");
						// An answered dropdown has its stored key resolved to display text through
						// the datasource facade. That text becomes the originaldefault value, and
						// an empty result clears the Answer attribute.
						if (!string.IsNullOrEmpty(question.Answer))
						{
							string answerValue = question.Answer;
							var datasourceFacade = datasourceFacadeGetter();
							string output = datasourceFacade.GetDisplayItemText(dataSource, answerValue);
							customPropertyOriginalDefault.SetAttribute("value", output);
							if (string.IsNullOrEmpty(output))
							{
								questionElement.SetAttribute("Answer", "");
							}
						}
						XmlDictionary dynaDropMap = question.Data;
						// Construct the xml structure for the new dynadropdown
						XmlElement DD = customPropertiesXDoc.CreateElement("DD");
						XmlElement DropDownSources = customPropertiesXDoc.CreateElement("DropDownSources");
						DD.AppendChild(DropDownSources);
						foreach (KeyValuePair<string, string> kp in dynaDropMap)
						{
							if (kp.Key.StartsWith("DynaDropdown::"))
							{
								// Input  dynadropmap entry 'DynaDropdown::_x_' = '_Z_'
								// Output xml structure <DropDownItemMapping> <Name>_x_</Name> <Map>_Z_</Map> </DropDownItemMapping>
								XmlElement DropDownItemMapping = customPropertiesXDoc.CreateElement("DropDownItemMapping");
								// Replace removes every occurrence of the prefix, so the key
								// "DynaDropdown::a" becomes the name "a".
								string mapKey = kp.Key.Replace("DynaDropdown::", "");
								XmlUtil.AddChildElement(DropDownItemMapping, "Name", mapKey);
								XmlUtil.AddChildElement(DropDownItemMapping, "Map", kp.Value);
								DropDownSources.AppendChild(DropDownItemMapping);
							}
						}
						// Only DD's inner XML is copied, so the question gets a DropDownSources
						// element without the DD wrapper.
						XmlDocumentFragment docFrag = xdoc.CreateDocumentFragment();
						docFrag.InnerXml = DD.InnerXml;
						questionElement.AppendChild(docFrag);
						// The re-serialized custom properties, including the updated
						// originaldefault value, replace the question's own custom properties when
						// they are emitted below. DD was never added to this document, so it is
						// not part of this text.
						strCustomProperties = customPropertiesXDoc.InnerXml;
					}
					else
					{
						strCustomProperties = customPropertiesXDoc.InnerXml;
					}
				}

				if (!String.IsNullOrEmpty(question.ValidationError))
				{
					XmlElement validationError = xdoc.CreateElement("ValidationError");
					validationError.InnerText = question.ValidationError;
					questionElement.AppendChild(validationError);
				}

				// The modified copy is used only when a datasource entry was found; otherwise the
				// question's own custom properties string is emitted unchanged.
				if (!String.IsNullOrEmpty(question.CustomProperties))
				{
					XmlDocumentFragment customPropsElement = xdoc.CreateDocumentFragment();
					if (customPropertiesOverridden)
					{
						customPropsElement.InnerXml = strCustomProperties;
					}
					else
					{
						customPropsElement.InnerXml = question.CustomProperties;
					}
					questionElement.AppendChild(customPropsElement);
				}
			}

			// The page-level Name, Text and Description come after all Question elements, followed
			// by optional custom properties and a validation error.
			XmlElement pageNameNode = xdoc.CreateElement("Name");
			XmlElement pageTextNode = xdoc.CreateElement("Text");
			XmlElement pageDescriptionNode = xdoc.CreateElement("Description");
			pageNameNode.InnerText = page.Name;
			pageTextNode.InnerText = page.Text;
			pageDescriptionNode.InnerText = page.Description;
			root.AppendChild(pageNameNode);
			root.AppendChild(pageTextNode);
			root.AppendChild(pageDescriptionNode);

			if (!String.IsNullOrEmpty(page.CustomProperties))
			{
				XmlDocumentFragment pageCustompropsNode = xdoc.CreateDocumentFragment();
				pageCustompropsNode.InnerXml = page.CustomProperties;
				root.AppendChild(pageCustompropsNode);
			}

			if (!String.IsNullOrEmpty(page.ValidationError))
			{
				XmlElement validationError = xdoc.CreateElement("ValidationError");
				validationError.InnerText = page.ValidationError;
				root.AppendChild(validationError);
			}
			return root;
		}

		/// <summary>
		/// A single shared instance behind a private constructor; every member throws
		/// NotImplementedException.
		/// </summary>
		class DummyDatasourceFacade : IDatasourceFacade
		{
			public static readonly IDatasourceFacade Instance = new DummyDatasourceFacade();

			DummyDatasourceFacade()
			{}

			public IList<IDynamicDropDownDataSource> DataSource
			{
				get { throw new NotImplementedException(); }
			}

			public IDictionary<string, string> GetValueFromKey(string datasourceName, string keyValue)
			{
				throw new NotImplementedException();
			}

			public DataSourceNameValue[] GetDatasourceReturnItemFromKey(string datasourceName, string keyValue)
			{
				throw new NotImplementedException();
			}

			public string GetDisplayItemText(string datasourceName, string keyValue)
			{
				throw new NotImplementedException();
			}
		}

		#endregion

		/// <summary>
		/// Throws for an unknown question name. The answer is set whenever the value differs or the
		/// question is not yet answered, so posting the current value still marks an unanswered
		/// question as answered.
		/// </summary>
		private static bool SetInterviewAnswer(QuestionnaireSessionPage page, string name, string val, IProject owner)
		{
			QuestionnaireSessionQuestion q = page.FindQuestion(name);

			if (q == null)
			{
				throw new ArgumentException("Error setting interview answer. There is no question with the name: " + name + ". This is probably a front end error.");
			}

			if (q.Answer != val || !q.Answered)
			{
				q.SetAnswer(val);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when no handler is attached, which Validate treats as a pass.
		/// </summary>
		protected object DoValidate(object sender, string scriptName, string functionName, ref object[] args, IDictionary<string, string> projectVars, IDictionary<string, string> userVars)
		{
			if (OnValidate != null)
				return OnValidate(this, scriptName, functionName, ref args, projectVars, userVars);
			return null;
		}

		public string SessionString
		{
			get
			{
				// With caching disabled nothing is saved, so the next construction starts every
				// page fresh.
				if (enableInterviewSession)
				{
					XmlDocument xDoc = PersistSession();
					return xDoc.OuterXml;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// This function validates the current page.
		/// It calls the validation function inside the script assigned to
		/// the current page. The assigned function is given a list of
		/// the page's questions and answers. If any of the answers are 
		/// not valid the function will return an array of error messages.
		/// 
		/// Once the script has finished executing each question and the
		/// page itself will have its validation error property set, if the
		/// function returned that that item had and error.
		/// 
		/// If no errors occurred the page property ValidationError will
		/// be null or empty when this function is complete.
		/// </summary>
		/// <returns>A bool telling if the page was valid or not</returns>
		internal bool Validate(QuestionnaireSessionPage page)
		{
			string strScriptName = page.ValidationScriptName;
			string strFuncName = page.ValidationScriptFunction;
			// The handler gets four slots: question names, answers, per-question error strings
			// (initially empty) and the page error string. It receives them by reference, so it
			// can replace any of them.
			object[] args = new object[4];

			object[] ques = new object[page.Questions.Length];
			object[] answers = new object[page.Questions.Length];
			object[] errors = new object[page.Questions.Length];
			for (int quescount = 0; quescount < page.Questions.Length; quescount++)
			{
				ques[quescount] = page.Questions[quescount].Name;
				answers[quescount] = page.Questions[quescount].Answer;
				errors[quescount] = string.Empty;
			}
			args[0] = ques;
			args[1] = answers;
			args[2] = errors;
			args[3] = string.Empty;

			// Validate Page
			object success = DoValidate(this, strScriptName, strFuncName, ref args, _projectVars, _userVars);
			// When the handler returns null, the page and question ValidationError values are left
			// as they were.
			if (success == null)
			{
				return true;
			}

			if (!(success is bool))
			{
				throw new ApplicationException(
					String.Format(
						"Error validating questionnaire page. " +
						"The function {0} in script {1} returned an object of type {2} and a boolean " +
						"was expected.",
						strFuncName, strScriptName, success.GetType()
						)
					);
			}

			// The page error and per-question errors are read back by position, so the handler
			// must keep one error entry per question in the same order.
			page.ValidationError = (string) args[3];
			object[] qErrors = (object[]) args[2];
			for (int i = 0; i < page.Questions.Length; i++)
			{
				QuestionnaireSessionQuestion qu = page.Questions[i];
				qu.ValidationError = (string) qErrors[i];
			}

			return (bool) success;
		}

	}
}
