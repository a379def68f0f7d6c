using System;
using System.Collections.Generic;
using System.Xml;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Runtime.Questionnaire
{
	public enum AnswerMode
	{
		/// <summary>
		/// The question has automatically been answered by the system
		/// </summary>
		Automatic,

		/// <summary>
		/// The answer is given manually by the user
		/// </summary>
		Manual
	}

	/// <summary>
	/// Session state of one question: its answer, how the answer was given, and how it reads and
	/// writes variables.
	/// </summary>
	internal class QuestionnaireSessionQuestion
	{
		private readonly bool _getProjectVar;
		private readonly bool _getUserVar;
		private readonly bool _hideAutoQuestion;
		private readonly QuestionnaireSession _session;
		private readonly bool _setProjectVar;
		private readonly bool _setUserVar;
		private readonly QuestionnaireSessionAnswer[] _answers;
		private readonly string customProperties;
		private readonly string defaultAnswer;
		private readonly string description;
		private readonly string displayMode;
		private readonly string name;
		private readonly string questionType;
		private readonly bool required;
		private readonly string text;
		private readonly string projectVariableName;
		private string _answer;
		private bool answered;
		private AnswerMode _answerMode;

		internal QuestionnaireSessionQuestion(QuestionnaireSession session, QuestionnaireQuestion question)
		{
			_session = session;
			// VariableMode is a bit field: 1 sets a project variable, 2 reads one, 4 sets a user
			// variable, 8 reads one, and 16 hides auto-answered questions. For example, 18 reads
			// the project variable and hides the question once filled.
			int mode = question.VariableMode;
			_setProjectVar = (mode & 1) != 0;
			_getProjectVar = (mode & 2) != 0;
			_setUserVar = (mode & 4) != 0;
			_getUserVar = (mode & 8) != 0;
			_hideAutoQuestion = (mode & 16) != 0;
			int answerCount = question.Answers.Count;
			// With no answer options, _answers stays null, and Answers, GetAnswers and
			// SelectedAnswer then see null.
			if (answerCount > 0)
			{
				_answers = new QuestionnaireSessionAnswer[answerCount];
				for (int i = 0; i < answerCount; i++)
				{
					_answers[i] = new QuestionnaireSessionAnswer(question.Answers[i]);
				}
			}
			questionType = question.Type;
			projectVariableName = question.VariableName;
			defaultAnswer = question.DefaultAnswer;
			customProperties = question.CustomProperties;
			name = question.Name;
			text = question.Text;
			description = question.Description;
			displayMode = question.DisplayMode;
			required = question.Required;
			Data = question.Data;
			answered = false;
			_answer = String.Empty;
			_answerMode = AnswerMode.Manual;
		}

		/// <summary>
		/// Allows the runtime to set additional data to the sessionquestion.
		/// </summary>
		public XmlDictionary Data { get; set; }

		internal QuestionnaireSessionQuestion(QuestionnaireSession session, QuestionnaireQuestion question,
		                                      XmlElement sessionElement)
			: this(session, question)
		{
			// ToBoolean accepts "1", "0", "true" and "false". A missing "answered" attribute gives
			// an empty string and throws.
			answered = XmlConvert.ToBoolean(sessionElement.GetAttribute("answered"));
			_answer = sessionElement.InnerText;

			string autoAnswerElement = sessionElement.GetAttribute("autoAnswer");
			// Saved state without an autoAnswer attribute is treated as a manual answer.
			if (String.IsNullOrEmpty(autoAnswerElement))
			{
				_answerMode = AnswerMode.Manual;
				return;
			}

				bool autoAnswer = XmlConvert.ToBoolean(autoAnswerElement);
				_answerMode = autoAnswer ? AnswerMode.Automatic : AnswerMode.Manual;

		}

		public QuestionnaireSessionAnswer[] Answers
		{
			get { return _answers; }
		}

		public string Type
		{
			get { return questionType; }
		}

		public bool SetProjectVar
		{
			get { return _setProjectVar; }
		}

		public bool GetProjectVar
		{
			get { return _getProjectVar; }
		}

		public bool SetUserVar
		{
			get { return _setUserVar; }
		}

		public bool Answered
		{
			get { return answered; }
		}

		public AnswerMode AnswerMode
		{
			get { return _answerMode; }
			private set { _answerMode = value; }
		}

		public bool Hidden
		{
			// Only questions both filled automatically and flagged with mode bit 16 are hidden.
			get { return (Answered && (AnswerMode == AnswerMode.Automatic) && _hideAutoQuestion); }
		}


		public string Answer
		{
			get { return _answer; }
		}

		public string DefaultAnswer
		{
			get { return defaultAnswer; }
		}

		public string CustomProperties
		{
			get { return customProperties; }
		}

		public string Name
		{
			get { return name; }
		}

		public string Text
		{
			get { return text; }
		}

		public string Description
		{
			get { return description; }
		}

		public string DisplayMode
		{
			get { return displayMode; }
		}

		public bool Required
		{
			get { return required; }
		}

		public string ProjectVariableName
		{
			get { return projectVariableName; }
		}

		internal void PersistSession(XmlElement node)
		{
			node.SetAttribute("name", Name);
			if (answered)
			{
				node.SetAttribute("answered", "1");
				// The answer text is written only when answered. An unanswered question restores
				// with an empty answer.
				node.InnerText = _answer;
			}
			else
			{
				node.SetAttribute("answered", "0");
			}

			node.SetAttribute("autoAnswer", (AnswerMode == AnswerMode.Automatic) ? "1" : "0");
		}

		/// <summary>
		/// Answers this question with the specified answer. Will mark the question as manually answered
		/// </summary>
		/// <param name="answer">The answer to the question. This is either based on the options list or free form text input. Will be automatically persisted to the project variables if that has been set up to be the case</param>
		public void SetAnswer(string answer)
		{
			SetAnswer(answer, AnswerMode.Manual);
		}

		private void SetAnswer(string answer, AnswerMode answerMode)
		{
			answered = true;
			_answer = answer;
			// The filter is the identity function, so answers are stored in variables unchanged.
			Func<string, string> filter = (s => s);

			if (SetProjectVar)
			{
				// Project variables are written unconditionally, so ProjectVars must not be null
				// when mode bit 1 is set.
				string var = GetVariableName(projectVariableName,
					                     _session.ProjectVars,
					                     _session.ActivityStaticData,
					                     _session.ActivityDynamicData, 1);
				_session.ProjectVars[var] = filter(answer);
			}

			if (SetUserVar)
			{
				IDictionary<string, string> userVars = _session.UserVars;
				if (userVars != null)
				{
					string var = GetVariableName(projectVariableName, _session.UserVars,
					                             _session.ActivityStaticData,
					                             _session.ActivityDynamicData, 1);
					userVars[var] = filter(answer);
				}
			}

			AnswerMode = answerMode;
		}

		public void AutoAnswer(IDictionary<string, string> projectVariables, IDictionary<string, string> userVariables, IDictionary<string, string> staticData, IDictionary<string, string> dynamicData)
		{
			// Manual answers are never overwritten. Automatic answers are refreshed on every call.
			if (Answered && AnswerMode == AnswerMode.Manual)
				return;

			String autoQuestionsSourceValue = null;
			String userVariableSourceValue = null;

			// The variable name may contain {...} placeholders that are resolved against the
			// current data first.
			string var = GetVariableName(projectVariableName, projectVariables, staticData, dynamicData, 1);

			if (!string.IsNullOrEmpty(var))
			{
				projectVariables.TryGetValue(var, out autoQuestionsSourceValue);
				autoQuestionsSourceValue = TranslateSpecialVariableValues(autoQuestionsSourceValue);
			}

			if (userVariables != null)
			{
				// User variables are looked up with the name resolved against the user
				// variables, as they are stored.
				userVariableSourceValue = GetVariable(GetVariableName(projectVariableName, userVariables, staticData, dynamicData, 1), userVariables, staticData, dynamicData, 1);
				userVariableSourceValue = TranslateSpecialVariableValues(userVariableSourceValue);
			}

			//Treat the response as null if it is an empty string anyway (most lookups return an empty string if they're not found)
			//Not required by the runtime, but this normalizes the response of the function when used as a library
			if (String.IsNullOrEmpty(autoQuestionsSourceValue))
			{
				autoQuestionsSourceValue = null;
			}
			if (String.IsNullOrEmpty(userVariableSourceValue))
			{
				userVariableSourceValue = null;
			}


			// if we're auto-reading a project variable that isn't null, we're done.
			if (_getProjectVar && autoQuestionsSourceValue != null)
			{
				SetAnswer(autoQuestionsSourceValue, AnswerMode.Automatic);
				return;
			}

			if (_getUserVar && userVariableSourceValue != null)
			{
				SetAnswer(userVariableSourceValue, AnswerMode.Automatic);
				return;
			}


			//OK, we didn't find anything to fill this field automatically. Try the default answer
			string autoAnswer = defaultAnswer;
			if (!string.IsNullOrEmpty(autoAnswer))
			{
				SetAnswer(autoAnswer, AnswerMode.Automatic);
			}
		}


		/// <summary>
		/// Resolves the EWP variable name, which may be nested and contain references to EWP system variables and dynamic data.
		/// </summary>
		protected string GetVariableName(string lookupName, IDictionary<string, string> variables, IDictionary<string, string> staticData, IDictionary<string, string> dynamicData, int callDepth)
		{
			if (variables == null)
				return "";
			// Each pass replaces the first {...} placeholder until none is left. For example,
			// "Q{DATA|Idx+1}" with Idx = "4" becomes "Q5".
			while (true)
			{
				string addValue = null;
				int startIndex = lookupName.IndexOf('{', 0);
				// When there is no '{', startIndex is -1 and the search for '}' starts at 0, but
				// the break that follows still handles it.
				int endIndex = lookupName.IndexOf('}', startIndex + 1);
				if ((startIndex == -1) || (endIndex == -1)) break;
				string name = lookupName.Substring(startIndex + 1, endIndex - startIndex - 1);

				int increment = name.IndexOf('+');
				if (increment != -1)
				{
					addValue = name.Substring(increment + 1).Trim();
					name = name.Substring(0, increment);
				}

				var value = GetVariable(name, variables, staticData, dynamicData, callDepth + 1);

				if (increment != -1 && value != "" && addValue != null)
				{
					// The +n offset requires both the value and the offset to be integers, or
					// int.Parse throws.
					value = (int.Parse(value) + int.Parse(addValue)).ToString();
				}

				// Resolved values are not scanned for braces again, but a value that itself
				// contains '{' would be expanded on the next pass.
				lookupName =
					lookupName.Substring(0, startIndex) + value + lookupName.Substring(endIndex + 1);
			}
			return lookupName;
		}

		protected string GetVariable(string lookupName, IDictionary<string, string> variables, IDictionary<string, string> staticData, IDictionary<string, string> dynamicData, int callDepth)
		{
			string value = null;
			if (variables == null)
				return String.Empty;
			// A "PREFIX|name" lookup reads from activity data rather than from the variables, and
			// an unknown prefix yields an empty string.
			int seperator = lookupName.IndexOf("|");
			if (seperator == -1)
			{
				variables.TryGetValue(lookupName, out value);
			}
			else
			{
				string interceptor = lookupName.Substring(0, seperator).ToUpper();
				string name = lookupName.Substring(seperator + 1);
				switch (interceptor)
				{
					case "DYNDATA":
						dynamicData.TryGetValue(name, out value);
						break;
					case "STATDATA":
						staticData.TryGetValue(name, out value);
						break;
					case "VAR":
						dynamicData.TryGetValue(name, out value);
						break;
					case "DATA":
						dynamicData.TryGetValue(name, out value);
						//Dynamic values override staticdata
						if (string.IsNullOrEmpty(value))
							staticData.TryGetValue(name, out value);
						break;
					default:
						break;
				}
			}
			return value ?? String.Empty;
		}

		private string TranslateSpecialVariableValues(String tmp)
		{
			DateTime tmpTime;
			// Date answers are normalized to yyyy-MM-dd, parsed using the current culture.
			if (Type == "Date" && DateTime.TryParse(tmp, out tmpTime))
			{
				return tmpTime.ToString("yyyy-MM-dd");
			}

			return tmp;
		}

		public string ValidationError { get; set; }

		/// <summary>
		/// This is used to get around silverlight not supporting typed arrays. Do not use this for anything else. Use the property Answers instead
		/// </summary>
		[Obsolete("The GetAnswers function is for script access only. Use the Answers property instead")]
		public object[] GetAnswers()
		{
			QuestionnaireSessionAnswer[] result = Answers;
			object[] objectResult = new object[result.Length];
			for (int i = 0; i < result.Length; i++)
			{
				objectResult[i] = result[i];
			}
			return objectResult;
		}

		public virtual QuestionnaireSessionAnswer SelectedAnswer
		{
			get
			{
				if (Answers == null)
					return null;
				foreach (QuestionnaireSessionAnswer answer in Answers)
				{
					if (answer.Name == Answer)
						return answer;
				}
				return null;
			}
		}
	}
	
}
