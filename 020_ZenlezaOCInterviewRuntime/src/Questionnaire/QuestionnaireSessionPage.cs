/*
 * Wraps one questionnaire page for a running session. It builds one session question per defined
 * question, restoring saved answers from a session XML element when one is given, and copies the
 * page's text and validation settings. Hidden combines the page condition with the hidden state of
 * the questions. MoveNext auto-answers the questions, checks required answers and validation, then
 * walks forward through the session's page list, auto-answering and skipping hidden pages.
 * PersistSession writes one "question" element per question, which the restoring constructor later
 * looks up by its name attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Runtime.Questionnaire
{
	internal class QuestionnaireSessionPage : InterviewSessionPage
	{
		private readonly int _pageNo;
		private readonly QuestionnaireSessionQuestion[] _questions;
		private readonly QuestionnaireSession _session;
		private readonly string condition;
		private readonly string customProperties;
		private readonly string description;
		private readonly IItemBase owner;
		private readonly string validationScriptFunction;
		private readonly string validationScriptName;

		internal QuestionnaireSessionPage(QuestionnaireSession session, QuestionnairePage page, int pageNo, IItemBase owner) :
			this(session, page, null, pageNo, owner)
		{
		}

		/// <summary>
		/// Each defined question is matched by name to a saved child element. A question with no
		/// saved element starts as a fresh, unanswered question. The order of the questions always
		/// follows page.Questions.
		/// </summary>
		internal QuestionnaireSessionPage(QuestionnaireSession session, QuestionnairePage page,
		                                  XmlNode sessionElement, int pageNo, IItemBase owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");

			this.owner = owner;
			_pageNo = pageNo;
			_session = session;
			List<QuestionnaireSessionQuestion> questions = new List<QuestionnaireSessionQuestion>();
			if (sessionElement != null)
			{
				foreach (QuestionnaireQuestion q in page.Questions)
				{
					XmlElement sessionQ =
						(XmlElement) sessionElement.SelectSingleNode("question[@name='" + q.Name + "']");
					if (sessionQ != null)
					{
						questions.Add(new QuestionnaireSessionQuestion(session, q, sessionQ));
					}
					else
					{
						questions.Add(new QuestionnaireSessionQuestion(session, q));
					}
				}
			}
			else
			{
				foreach (QuestionnaireQuestion q in page.Questions)
				{
					questions.Add(new QuestionnaireSessionQuestion(session, q));
				}
			}
			_questions = questions.ToArray();
			customProperties = page.CustomProperties;
			description = page.Description;
			validationScriptName = page.ValidationScriptName;
			validationScriptFunction = page.ValidationScriptFunction;
			condition = page.Condition;
		}

		public override QuestionnaireSessionQuestion[] Questions
		{
			get { return _questions; }
		}


		public override bool Hidden
		{
			get
			{
				//Evaluate the page condition first, as we want to hide the current page disregarding of the
				//hiding of the questions on it (page though, might be hidden with all questions shown if 
				//they are all exactly the same as the next page

				string condition = Condition;

				// If the condition evaluates to false, the page is hidden whatever its questions
				// are. A missing purpose is swallowed, so the check falls through to the question
				// test below.
				if (!string.IsNullOrEmpty(condition))
				{
					try
					{
						if (!ItemBaseNavigator.EvaluatePurposeRule(owner, condition))
							return true;
					}
					catch (MissingPurposeRulePurposeException)
					{
						//Happens when the purpose does not exist/no answer has been given in one of the related activities
						//No reason to log it in the run-time itself.
					}
				}

				// The page is shown if any question is visible. A page with no questions returns
				// true here and is therefore hidden.
				foreach (QuestionnaireSessionQuestion q in Questions)
				{
					if (!q.Hidden)
						return false;
				}

				return true;
			}
		}


		private string Condition
		{
			get { return condition; }
		}

		/// <summary>
		/// Only unanswered required questions block the page. An unanswered optional question does
		/// not, and an empty page counts as answered.
		/// </summary>
		public bool Answered
		{
			get
			{
				foreach (QuestionnaireSessionQuestion question in Questions)
				{
					if (!question.Answered
					    &&
					    question.Required)
					{
						return false;
					}
				}

				return true;
			}
		}

		public override string CustomProperties
		{
			get { return customProperties; }
		}

		public override string Description
		{
			get { return description; }
		}

		public override string Name
		{
			get { return null; }
		}

		public override string Text
		{
			get { return null; }
		}

		public override PageMode Mode
		{
			get { return PageMode.Panorama; }
		}

		public override int PageNo
		{
			get { return _pageNo; }
		}

		public String ValidationScriptName
		{
			get { return validationScriptName; }
		}

		public String ValidationScriptFunction
		{
			get { return validationScriptFunction; }
		}

		internal void PersistSession(XmlElement node)
		{
			if (node == null)
				throw new ArgumentNullException("node");
			node.SetAttribute("PageNo", PageNo.ToString());
			XmlDocument doc = node.OwnerDocument;
			foreach (QuestionnaireSessionQuestion q in _questions)
			{
				XmlElement newQ = doc.CreateElement("question");
				q.PersistSession(newQ);
				node.AppendChild(newQ);
			}
		}


		/// <summary>
		/// Returns false if any required question still has an empty answer after auto-answering.
		/// This checks the answer text, not the Answered flag.
		/// </summary>
		public override Boolean AutoComplete()
		{
			return SetAutoQuestions(_session.ProjectVars, _session.UserVars, _session.ActivityStaticData, _session.ActivityDynamicData);
		}

		private bool SetAutoQuestions(IDictionary<string, string> projectVariables, IDictionary<string, string> userVariables, IDictionary<string, string> staticData, IDictionary<string, string> dynamicData)
		{
			bool autoCompleted = true;
			foreach (QuestionnaireSessionQuestion question in Questions)
			{
				question.AutoAnswer(projectVariables, userVariables, staticData, dynamicData);
				if (question.Required && String.IsNullOrEmpty(question.Answer))
					autoCompleted = false;
			}
			return autoCompleted;
		}


		public bool Validate()
		{
			return _session.Validate(this);
		}

		/// <summary>
		/// Returns this page when a required answer is missing or validation fails. Otherwise it
		/// returns the next visible page, or null when none follows. For pages [A,B,C] with current
		/// A and B hidden: i=0 matches A, so B becomes the current page; i=1 then matches B and C
		/// is returned. The cast assumes every session page is a QuestionnaireSessionPage.
		/// </summary>
		public override IInterviewSessionPage MoveNext()
		{
			SetAutoQuestions(_session.ProjectVars, _session.UserVars, _session.ActivityStaticData, _session.ActivityDynamicData);
			if (!Answered)
				return this;
			if (!Validate())
				return this;
			
			InterviewSessionPage page = this;
			IInterviewSessionPage[] pages = _session.Pages;
			// The bound stops at Length-1, so the last page never looks past the end and falls
			// through to null.
			for (int i = 0; i < pages.Length - 1; i++)
			{
				if (page == pages[i])
				{
					QuestionnaireSessionPage result = (QuestionnaireSessionPage) pages[i + 1];
					result.SetAutoQuestions(_session.ProjectVars, _session.UserVars, _session.ActivityStaticData, _session.ActivityDynamicData);
					if (result.Hidden)
						page = result;
					else
						return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first question whose name matches, or null if none does.
		/// </summary>
		internal QuestionnaireSessionQuestion FindQuestion(string questionName)
		{
			foreach (QuestionnaireSessionQuestion question in Questions)
			{
				if (question.Name == questionName)
					return question;
			}
			return null;
		}
	}
}
