/*
 * Serializable in-memory questionnaire page holding a page number, texts, validation script names,
 * a condition string, a collection of questions and an XmlDictionary of extra data. The database
 * builder fills one from a stored row and overwrites its generated Uid, while the copy constructor
 * clones a page under a new Uid.
 */
using System;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Questionnaire
{
    [Serializable()]
    public class QuestionnairePage : IInterviewPage
    {
        private int m_PageNo;
        private string m_Description;
        private string m_CustomProperties;
        private string m_ValidationScriptName;
        private string m_ValidationScriptFunction;
        /// <summary>
        /// Created with the page and exposed without a setter, so Questions is never null and
        /// callers add to it in place.
        /// </summary>
        private QuestionnaireQuestionCollection m_Questions = new QuestionnaireQuestionCollection();
        private string m_Name;
        private string m_Text;
        private Guid m_Uid;
        private string m_Condition;

        /// <summary>
        /// Likewise never replaced; loaders set Data.Source instead of assigning a new dictionary.
        /// </summary>
        private XmlDictionary m_Data = new XmlDictionary();

        /// <summary>
        /// Each new page gets its own Uid; code that restores a stored page overwrites it through
        /// the Uid setter.
        /// </summary>
        public QuestionnairePage()
        {
            m_Uid = Guid.NewGuid();
        }

        /// <summary>
        /// Copies the number, description, custom properties and validation names, gives the copy a
        /// new Uid and adds a QuestionnaireQuestion copy of each source question. Name, Text,
        /// Condition and Data are not taken from the source, so Data starts empty.
        /// </summary>
        public QuestionnairePage(QuestionnairePage source)
        {
            m_PageNo = source.PageNo;
            m_Description = source.Description;
            m_CustomProperties = source.CustomProperties;
            m_ValidationScriptFunction = source.ValidationScriptFunction;
            m_ValidationScriptName = source.ValidationScriptName;
            m_Uid = Guid.NewGuid();

            foreach (QuestionnaireQuestion q in source.Questions)
            {
                m_Questions.Add(new QuestionnaireQuestion(q));
            }
        }

        public string CustomProperties
        {
            set { m_CustomProperties = value; }
            get { return m_CustomProperties; }
        }

        public int PageNo
        {
            set { m_PageNo = value; }
            get { return m_PageNo; }
        }

        public string Name
        {
            set { m_Name = value; }
            get { return m_Name; }
        }

        public string Text
        {
            set { m_Text = value; }
            get { return m_Text; }
        }

        public string Description
        {
            set { m_Description = value; }
            get { return m_Description; }
        }

        public QuestionnaireQuestionCollection Questions
        {
            get { return m_Questions; }
        }

        public string ValidationScriptName
        {
            set { m_ValidationScriptName = value; }
            get { return m_ValidationScriptName; }
        }

        public string ValidationScriptFunction
        {
            set { m_ValidationScriptFunction = value; }
            get { return m_ValidationScriptFunction; }
        }

        public Guid Uid
        {
            set { m_Uid = value; }
            get { return m_Uid; }
        }

        public string Condition
        {
            set { m_Condition = value; }
            get { return m_Condition; }
        }

        public XmlDictionary Data
        {
            get { return m_Data; }
        }
    }
}
