using System;
using System.Collections;

using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Questionnaire
{
	/// <summary>
	/// Represents a questionnaire as a set of pages and posibly conclusions.
	/// This class is intended for object level interview and not working on an application/database level.
	/// </summary>
    [Serializable]
    public class Questionnaire 
    {
		private string				m_Name;
		private string				_text;
		private string				m_Description;
		private System.Boolean		m_SuppressStartPage;
		private System.String		m_ITPartnerName;
		private System.String		m_CustomProperties;
		private System.String		m_ConclusionIssueName;
		private System.String		m_ConclusionIssueText;
		private System.String		m_ConclusionIssueDescription;
		private System.String		m_ConclusionName;
		private System.String		m_ConclusionText;
		private System.String		m_ConclusionDescription;
		private System.Guid			m_Uid;
		/// <summary>
		/// Created with the object and exposed without a setter, so Data is never null.
		/// </summary>
		private XmlDictionary		m_Data = new XmlDictionary();

		/// <summary>
		/// The list of pages in the questionnaire.
		/// </summary>
		private ArrayList			m_Pages = new ArrayList();

		/// <summary>
		/// Creates a new instance of the Questionnaire.
		/// </summary>
		public Questionnaire()
		{
			// Every new questionnaire gets a fresh Uid. The copy constructor keeps the source's
			// Uid instead.
			m_Uid = Guid.NewGuid();
		}

		/// <summary>
		/// Creates a copy of a given source questionnaire
		/// </summary>
		/// <param name="source"></param>
		public Questionnaire(Questionnaire source)
		{
			// Strings are immutable, so they are assigned directly; null values are copied as null.
			m_Name = source.Name;
			_text = source.Text;
			m_Description = source.Description;

			m_SuppressStartPage = source.SuppressStartPage;
			m_ITPartnerName = source.ITPartnerName;
			m_CustomProperties = source.CustomProperties;

			m_ConclusionIssueName = source.ConclusionIssueName;
			m_ConclusionIssueText = source.ConclusionIssueText;
			m_ConclusionIssueDescription = source.ConclusionIssueDescription;

			m_ConclusionName = source.ConclusionName;
			m_ConclusionText = source.ConclusionText;
			m_ConclusionDescription = source.ConclusionDescription;

			// The copy shares the source's identity, so two live objects can carry the same Uid.
			m_Uid = source.Uid;
			m_Data.Source = source.Data.Source;

			// Each page is rebuilt through the QuestionnairePage copy constructor rather than
			// shared. Every item in Pages must be a QuestionnairePage or the implicit cast throws.
			foreach (QuestionnairePage sourcePage in source.Pages)
			{
				QuestionnairePage newPage = new QuestionnairePage(sourcePage);
				m_Pages.Add(newPage);
			}
		}

		/// <summary>
		/// Gets the name of the Questionnaire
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
		/// Gets the text of the Questionnaire
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		/// <summary>
		/// Gets the description of the Questionnaire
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
		/// Gets or sets weither the questions displayed on their own page or on the first page of the questionnaire.
		/// </summary>
		public bool SuppressStartPage
		{
			get
			{
				return m_SuppressStartPage;
			}
			set
			{
				m_SuppressStartPage = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the IT-Partner, in order to enable/disable
		/// questions and questionnaires depending on the license.
		/// By using this property, all custom extensions except for .Net code are transparent to the core product.
		/// </summary>
		public string ITPartnerName
		{
			get
			{
				return m_ITPartnerName;
			}
			set
			{
				m_ITPartnerName = value;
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

		public string ConclusionIssueName
		{
			get
			{
				return m_ConclusionIssueName;
			}
			set
			{
				m_ConclusionIssueName = value;
			}
		}

		public string ConclusionIssueText
		{
			get
			{
				return m_ConclusionIssueText;
			}
			set
			{
				m_ConclusionIssueText = value;
			}
		}

		public string ConclusionIssueDescription
		{
			get
			{
				return m_ConclusionIssueDescription;
			}
			set
			{
				m_ConclusionIssueDescription = value;
			}
		}

		public string ConclusionName
		{
			get
			{
				return m_ConclusionName;
			}
			set
			{
				m_ConclusionName = value;
			}
		}

		public string ConclusionText
		{
			get
			{
				return m_ConclusionText;
			}
			set
			{
				m_ConclusionText = value;
			}
		}

		public string ConclusionDescription
		{
			get
			{
				return m_ConclusionDescription;
			}
			set
			{
				m_ConclusionDescription = value;
			}
		}

		/// <summary>
		/// Gets a list of pages.
		/// </summary>
		public IList Pages
		{
			// Returns the live list. Callers add and remove pages directly, and nothing here
			// checks the item type.
			get
			{
				return m_Pages;
			}
		}

		/// <summary>
		/// Gets the unique ID of the Questionnaire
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
		/// Gets the custom data of the Questionnaire
		/// </summary>
		public XmlDictionary Data
		{
			get
			{
				return m_Data;
			}
		}
	}
}
