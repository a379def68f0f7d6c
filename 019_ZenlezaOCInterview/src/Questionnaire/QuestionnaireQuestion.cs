using System;
using System.Xml;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Questionnaire
{
    /// <summary>
    /// A questionnaire question with its answers, per-question data and the flags that control
    /// reading and writing project and user variables. The six variable flags are stored as
    /// separate booleans and exposed together through VariableMode.
    /// </summary>
    [Serializable()]
    public class QuestionnaireQuestion : IInterviewQuestion
    {
        // variable declaration
	
        private string m_Name;
        private string m_Text;
        private string m_Description;
        private string m_Type;
        private int m_SortOrder;
        private bool m_Required;
        private string m_VariableName;
        private string m_DisplayMode;
        private string m_DefaultAnswer;
        private string m_CustomProperties;
        /// <summary>
        /// Questions are active unless told otherwise; the XML import also defaults a missing
        /// Active element to true.
        /// </summary>
        private bool m_Active = true;
        private bool m_GetProjectVariable;
        private bool m_SetProjectVariable;
        private bool m_GetUserVariable;
        private bool m_SetUserVariable;
        private bool m_AutoHideQuestion;
        private bool optimizeForSearch;
        /// <summary>
        /// Identity of the question; a new one is generated on construction, on cloning and on
        /// import when no Uid element exists.
        /// </summary>
        private Guid m_Uid;
        /// <summary>
        /// Free-form XML payload; the builder reads and writes it as the raw inner XML of the Data
        /// element.
        /// </summary>
        private XmlDictionary m_Data = new XmlDictionary();
        private QuestionnaireAnswerCollection m_Answers = new QuestionnaireAnswerCollection();

        public QuestionnaireQuestion()
        {
            // Every new question gets its own Guid so two freshly created questions never share a
            // Uid.
            m_Uid = Guid.NewGuid();
        }

        /// <summary>
        /// This constructor will clone the given questionnaire question.
        /// </summary>
        public QuestionnaireQuestion(QuestionnaireQuestion source)
        {
            // The clone copies the text fields, the flags and the answers, but not the Data
            // dictionary, so the copy starts with an empty Data.
            this.m_Name = source.Name;
            this.m_Text = source.Text;
            this.m_Description = source.Description;
            this.m_Type = source.Type;
            this.m_SortOrder = source.SortOrder;
            this.m_Required = source.Required;
            // Assigning through VariableMode copies all six variable flags at once, including
            // AutoHideQuestion and OptimizeForSearch.
            this.VariableMode = source.VariableMode;
            this.m_VariableName = source.VariableName;
            this.m_DisplayMode = source.DisplayMode;
            this.m_DefaultAnswer = source.DefaultAnswer;
            this.m_CustomProperties = source.CustomProperties;
            this.m_Active = source.Active;
            // The clone gets a fresh Uid instead of the source's, so it can sit beside the
            // original without clashing.
            this.m_Uid = Guid.NewGuid();
            // Answers are copied one by one, so changing the clone's answers leaves the source
            // untouched.
            foreach (QuestionnaireAnswer answer in source.Answers)
            {
                m_Answers.Add(new QuestionnaireAnswer(answer));
            }
        }

        /// <summary>
        /// The unique name within the questionnaire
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

        public string Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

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

        public bool Required
        {
            get
            {
                return m_Required;
            }
            set
            {
                m_Required = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable flags of this question packed into one bit field.
        /// </summary>
        public int VariableMode
        {
            // Each flag has its own bit: set project 1, get project 2, set user 4, get user 8,
            // auto hide 16, optimize for search 32. For example, get project plus set user gives 2
            // + 4 = 6. The bits never overlap, so adding them gives the same result as OR-ing
            // them.
            get
            {
                return (m_SetProjectVariable ? 0x01 : 0) + (m_GetProjectVariable ? 0x02 : 0) + (m_SetUserVariable ? 0x04 : 0) + (m_GetUserVariable ? 0x08 : 0)
                    + (m_AutoHideQuestion ? 0x10 : 0) + (optimizeForSearch ? 0x20 : 0);
            }
            // Bits above 0x20 are ignored, so reading the value back drops them. For example, 0x41
            // comes back as 0x01. The bit positions are also the XML VariableMode format, so they
            // must not be renumbered.
            set
            {
                m_SetProjectVariable = (value & 0x01) != 0;
                m_GetProjectVariable = (value & 0x02) != 0;
                m_SetUserVariable = (value & 0x04) != 0;
                m_GetUserVariable = (value & 0x08) != 0;
                m_AutoHideQuestion = (value & 0x10) != 0;
                optimizeForSearch = (value & 0x20) != 0;
            }
        }

        public string VariableName
        {
            get
            {
                return m_VariableName;
            }
            set
            {
                m_VariableName = value;
            }
        }

        public string DisplayMode
        {
            get
            {
                return m_DisplayMode;
            }
            set
            {
                m_DisplayMode = value;
            }
        }

        public string DefaultAnswer
        {
            get
            {
                return m_DefaultAnswer;
            }
            set
            {
                m_DefaultAnswer = value;
            }
        }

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

        public bool Active
        {
            get
            {
                return m_Active;
            }
            set
            {
                m_Active = value;
            }
        }

        /// <summary>
        /// There is no setter. Callers change the answers in place, and the list stays owned by
        /// this question.
        /// </summary>
        public QuestionnaireAnswerCollection Answers
        {
            get {
                return m_Answers;
            }
        }

        public bool AutoHideQuestion
        {
            get
            {
                return m_AutoHideQuestion;
            }
            set
            {
                m_AutoHideQuestion = value;
            }
        }

        public Guid Uid
        {
            get
            {
                return m_Uid;
            }
            // Settable so an import can restore the stored identity over the one generated in the
            // constructor.
            set {
                m_Uid = value;
            }
        }

        public XmlDictionary Data
        {
            get { return m_Data; }
        }

		/// <summary>
		/// Gets or sets a value that indicates whether this question allows reading from the project
		/// wide variables.
		/// </summary>
		/// <value>
		/// <c>true</c> if get project variable; otherwise, <c>false</c>.
		/// </value>
		public bool GetProjectVariable
		{
			get { return m_GetProjectVariable; }
			set { m_GetProjectVariable = value; }
		}

        /// <summary>
        /// Gets or sets a value that indicates whether this question allows writing to the project
        /// wide variables.
        /// </summary>
        /// <value>
        /// <c>true</c> if set project variable; otherwise, <c>false</c>.
        /// </value>		 
        public bool SetProjectVariable
        {
            get { return m_SetProjectVariable; }
            set { m_SetProjectVariable = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this question allows reading from the user
        /// variables.
        /// </summary>
        /// <value>
        /// <c>true</c> if get user variable; otherwise, <c>false</c>.
        /// </value>
        public bool GetUserVariable
        {
            get { return m_GetUserVariable; }
            set { m_GetUserVariable = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this question allows writing to the user
        /// variables.
        /// </summary>
        /// <value>
        /// <c>true</c> if set user variable; otherwise, <c>false</c>.
        /// </value>		 
        public bool SetUserVariable
        {
            get { return m_SetUserVariable; }
            set { m_SetUserVariable = value; }
        }

        public bool OptimizeForSearch
        {
            get { return optimizeForSearch; }
            set { optimizeForSearch = value; }
        }
    }
}
