using System;
using System.Collections;

using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Questionnaire
{
	/// <summary>
	/// One selectable answer. The purpose lists are held as comma-separated strings, and each is
	/// split into an array on first read and cached.
	/// </summary>
	[Serializable]
	public class QuestionnaireAnswer : IInterviewAnswer
	{
		private string						m_Name;
		private string						m_Text;
		private string						m_Description;
		private int							m_SortOrder;
		private string						m_PurposesToAdd;			
		private string						m_PurposesToRemove;		
		private string						m_PurposesToReset;
		private string []						m_PurposesToAddArray;			
		private string []						m_PurposesToRemoveArray;			
		private string []						m_PurposesToResetArray;			
		private System.String				m_CustomProperties;

		private System.Guid					m_Uid;
		private XmlDictionary				m_Data				= new XmlDictionary();

		/// <summary>
		/// Creates a new instance of the QuestionnaireAnswer.
		/// </summary>
		public QuestionnaireAnswer()
		{
			m_Uid = Guid.NewGuid();
		}

		/// <summary>
		/// Creates a copy of the existing QuestionnaireAnswer instance.
		/// </summary>
		/// <param name="source"></param>
		public QuestionnaireAnswer(QuestionnaireAnswer source)
		{
			m_Name = source.Name;
			m_Text = source.Text;
			m_Description = source.Description;
			m_SortOrder = source.SortOrder;
			m_PurposesToAdd = source.PurposesToAdd;
			m_PurposesToRemove = source.PurposesToRemove;
			m_PurposesToReset = source.PurposesToReset;
			m_CustomProperties = source.CustomProperties;
			// Unlike the Questionnaire copy, an answer copy gets a new Uid and an empty Data
			// dictionary. The cached arrays are rebuilt on demand from the copied strings.
			m_Uid = Guid.NewGuid();		
		}

		/// <summary>
		/// Gets the name of the answer
		/// </summary>
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				m_Name = value;
			}
		}

		/// <summary>
		/// Gets the text of the answer
		/// </summary>
		public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;
			}
		}

		/// <summary>
		/// Gets the description of the answer
		/// </summary>
		public string Description
		{
			get
			{
				return m_Description;
			}
			set
			{
				m_Description = value;
			}
		}

		/// <summary>
		/// Gets the sort order of the Answer (zero based).
		/// </summary>
		public int SortOrder
		{
			get
			{
				return m_SortOrder;
			}
			set
			{
				m_SortOrder = value;
			}
		}

		/// <summary>
		/// Gets a comma seperated list of purposes to add when this answer is selected.
		/// </summary>
		public string PurposesToAdd
		{
			get
			{
				return m_PurposesToAdd;
			}
			set
			{
				m_PurposesToAdd = value;
				// Drops the cached array so the next PurposesToAddArray read splits the new
				// string.
				m_PurposesToAddArray = null;
			}
		}

		/// <summary>
		/// Gets a comma seperated list of purposes to remove when this answer is selected.
		/// </summary>
		public string PurposesToRemove
		{
			get
			{
				return m_PurposesToRemove;
			}
			set
			{
				m_PurposesToRemove = value;
				m_PurposesToRemoveArray = null;
			}
		}

		/// <summary>
		/// Gets a comma seperated list of purposes to reset when this answer is selected.
		/// </summary>
		public string PurposesToReset
		{
			get
			{
				return m_PurposesToReset;
			}
			set
			{
				m_PurposesToReset = value;
				m_PurposesToResetArray = null;
			}
		}

		public string[] PurposesToAddArray
		{
			get
			{				
				// Null or empty gives a fresh empty array that is never cached. Split keeps spaces
				// and blank entries, so "a, b" gives "a" and " b", and "a,,b" has an empty middle
				// item.
				if (m_PurposesToAdd == null)
					return new string[0];
				if (m_PurposesToAdd == "")
					return new string[0];
				if (m_PurposesToAddArray == null)
					m_PurposesToAddArray = m_PurposesToAdd.Split(',');
				// Returns the cached array itself. Writing into it changes what later reads return
				// until the string is set again.
				return m_PurposesToAddArray;
			}
		}

		public string[] PurposesToRemoveArray
		{
			get
			{				
				if (m_PurposesToRemove == null)
					return new string[0];
				if (m_PurposesToRemove == "")
					return new string[0];
				if (m_PurposesToRemoveArray == null)
					m_PurposesToRemoveArray = m_PurposesToRemove.Split(',');
				return m_PurposesToRemoveArray;
			}
		}

		public string[] PurposesToResetArray
		{
			get
			{				
				if (m_PurposesToReset == null)
					return new string[0];
				if (m_PurposesToReset == "")
					return new string[0];
				if (m_PurposesToResetArray == null)
					m_PurposesToResetArray = m_PurposesToReset.Split(',');
				return m_PurposesToResetArray;
			}
		}


		/// <summary>
		/// Gets or sets a generic custom property for storage purpose.
		/// Besides from this it does not influence the behaviour of other questions.
		/// </summary>
		public string CustomProperties
		{
			get
			{
				return m_CustomProperties;
			}
			set
			{
				m_CustomProperties = value;
			}
		}
		
		/// <summary>
		/// Gets the unique ID of the QuestionnaireAnswer
		/// </summary>
		public Guid Uid
		{
			get
			{
				return m_Uid;
			}
			set
			{
				m_Uid = value;
			}
		}

		/// <summary>
		/// Gets the custom data of the answer
		/// </summary>
		public XmlDictionary Data
		{
			get
			{
				return m_Data;
			}
		}
	}

	/// <summary>
	/// Answers are kept in insertion order and duplicates are allowed. Name lookups return the
	/// first match.
	/// </summary>
	public class QuestionnaireAnswerCollection : System.Collections.IEnumerable
	{
		System.Collections.ArrayList _answers = new ArrayList();

		public QuestionnaireAnswerCollection()
		{
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return _answers.GetEnumerator();
		}

		public QuestionnaireAnswer this[int index] 
		{ 
			get
			{
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
				return (QuestionnaireAnswer)_answers[index];
			}
		} 

		public QuestionnaireAnswer this[string name] 
		{ 
			get
			{
				foreach (QuestionnaireAnswer answer in _answers)
				{
					// Case-sensitive ordinal comparison. Returns null when no answer has this
					// name.
					if (answer.Name == name)
					{
						return answer;
					}
				}
				return null;
			}
		} 

		public QuestionnaireAnswer this[string name, bool ignoreCase] 
		{
			get
			{
				if (!ignoreCase)
				{
					return this[name];
				}
				// The invariant culture keeps matches independent of the current thread's culture.
				IComparer comp = new System.Collections.CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture);
				foreach (QuestionnaireAnswer answer in _answers)
				{
					if (comp.Compare(answer.Name, name) == 0)
					{
						return answer;
					}
				}
				return null;
			}
		} 

		public int Add(QuestionnaireAnswer answer)
		{
			// Returns the new item's index. No duplicate or null check is made.
			return _answers.Add(answer);
		}

		public void Remove(QuestionnaireAnswer answer)
		{
			// Removes only the first occurrence, found by Equals. An item that is not present is
			// ignored.
			_answers.Remove(answer);
		}

		public int Count
		{
			get
			{
				return _answers.Count;
			}
		}
	}
}
