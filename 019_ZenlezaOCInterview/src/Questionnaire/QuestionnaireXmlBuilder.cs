/*
 * Converts questionnaires to and from an XML tree nested as Questionnaire,
 * QuestionnairePages/QuestionnairePage, QuestionnaireQuestions/QuestionnaireQuestion and
 * QuestionnaireAnswers/QuestionnaireAnswer. Import binds the prefix "q" to the root's namespace,
 * reads every field through the GetElementValue, GetElementXml and GetGuidValue helpers, and
 * builds the object graph depth first in document order. Export walks the same graph and appends
 * unqualified elements under a dataroot/Questionnaires wrapper through FillXmlElement. The Output
 * list is the state shared by the export methods: each public Generate overload clears and refills
 * it, then the private GenerateXmlDocument reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Zenleza.OC.Interview.Questionnaire
{
    public class QuestionnaireXmlBuilder
    {
        #region Properties
        /// <summary>
        /// The questionnaires that are written to the generated xml document.
        /// </summary>
        public IList Output
        {
            // Returns the live list, not a copy. Entries added from outside are lost, because
            // every public Generate overload clears the list before it writes.
            get { return _output; }
        }
        #endregion

        private ArrayList _output = new ArrayList();

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the QuestionnaireXmlBuilder class.
        /// </summary>
        public QuestionnaireXmlBuilder()
        {
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// return the inner text from the child node with the given name.
        /// </summary>
        private string GetElementValue(XmlElement elm, string childName, XmlNamespaceManager nsmgr, string defaultValue)
        {
            // Only a missing child gives defaultValue. A child that is present but empty gives "",
            // so for example <SortOrder/> reaches XmlConvert.ToInt32 as "" and throws
            // FormatException instead of falling back to "0".
            string result = GetElementValue(elm, childName, nsmgr);
            return (result != null) ? result : defaultValue;
        }

        /// <summary>
        /// return the inner text from the child node with the given name.
        /// </summary>
        private string GetElementValue(XmlElement elm, string childName, XmlNamespaceManager nsmgr)
        {
            // The "q:" prefix limits the match to a direct child in the namespace bound to q in
            // GetArrayFromXml. Only the first matching child is used.
            XmlElement childElm = (XmlElement)elm.SelectSingleNode("q:" + childName, nsmgr);
            if (childElm == null)
                return null;
            // InnerText joins the text of all descendants and drops any markup.
            return childElm.InnerText;
        }

        /// <summary>
        /// return the inner xml from the child node with the given name.
        /// </summary>
        private string GetElementXml(XmlElement elm, string childName, XmlNamespaceManager nsmgr)
        {
            XmlElement childElm = (XmlElement)elm.SelectSingleNode("q:" + childName, nsmgr);
            if (childElm == null)
                return null;
            // InnerXml keeps the child's markup, so the Data payload comes through as an XML
            // fragment and not as flattened text.
            return childElm.InnerXml;
        }

        /// <summary>
        /// return an guid: convert from the inner text from the child node with the given name
        /// </summary>
        private Guid GetGuidValue(XmlElement elm, string childName, XmlNamespaceManager nsmgr)
        {
            XmlElement childElm = (XmlElement)elm.SelectSingleNode("q:" + childName, nsmgr);
            // A missing Uid yields a fresh random Guid, so importing the same Uid-less XML twice
            // gives objects with different ids. Text that is present but malformed makes
            // XmlConvert.ToGuid throw FormatException.
            if (childElm == null)
                return Guid.NewGuid();
            return XmlConvert.ToGuid(childElm.InnerText);
        }

        #endregion

        #region Import Methods

        /// <summary>
        /// Create a new questionnaire from the given xml node
        /// xmlNode can either be the root node or the node of type dataroot
        /// Throws Exception if more that 1 questionnaire is in the xmlNode
        /// </summary>
        public Questionnaire GetFromXml(XmlNode xmlNode)
        {
            Questionnaire[] questionnaires = GetArrayFromXml(xmlNode);
            // Both zero and several questionnaires are rejected with a general Exception, so the
            // caller cannot tell which case occurred from the type alone.
            if (questionnaires.Length != 1)
                throw new Exception("Could not import xml. The number of questionnaires was not 1");
            return questionnaires[0];
        }

        /// <summary>
        /// Create a array of new questionnaires from the given xmlNode.
        /// xmlNode can either be the root node or the node of type dataroot
        /// </summary>
        public Questionnaire[] GetArrayFromXml(XmlNode xmlNode)
        {
            XmlElement dataRootElm;
            XmlDocument doc;
            // A document is read from its root element. Any other node is cast to XmlElement, so
            // an attribute or text node throws InvalidCastException here.
            if (xmlNode is XmlDocument)
            {
                // we have a root node
                dataRootElm = (xmlNode as XmlDocument).DocumentElement;
                doc = (XmlDocument)xmlNode;
            }
            else
            {
                doc = xmlNode.OwnerDocument;
                dataRootElm = (XmlElement)xmlNode;
            }
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // Every XPath below uses "q:", so all descendants are looked up in the same namespace
            // as the starting element.
            nsmgr.AddNamespace("q", dataRootElm.NamespaceURI);

            // select all questionnaire nodes: 
            // first check for a Questionnaires child node. If not then assume that the questionnaire elements are direct children
            XmlNodeList questionnaireElms = dataRootElm.SelectNodes("q:Questionnaires/q:Questionnaire", nsmgr);
            // Questionnaire elements that sit directly under the starting element are used only
            // when no wrapped ones were found. The two forms are never merged.
            if (questionnaireElms.Count == 0)
                questionnaireElms = dataRootElm.SelectNodes("q:Questionnaire", nsmgr);
            int questionnaireCount = questionnaireElms.Count;

            // When neither form matches, the array is empty, which GetFromXml then rejects.
            Questionnaire[] result = new Questionnaire[questionnaireCount];
            for (int i = 0; i < questionnaireCount; i++)
            {
                XmlElement questionnaireElm = (XmlElement)questionnaireElms.Item(i);
                result[i] = ImportQuestionnaire(questionnaireElm, nsmgr);
            }
            return result;
        }

        /// <summary>
        /// Create an questionnaire and its pages. 
        /// </summary>
        private Questionnaire ImportQuestionnaire(XmlElement questionnaireElm, XmlNamespaceManager nsmgr)
        {
            Questionnaire questionnaire = new Questionnaire();
            questionnaire.Name = GetElementValue(questionnaireElm, "QuestionnaireName", nsmgr);
            questionnaire.Text = GetElementValue(questionnaireElm, "QuestionnaireText", nsmgr);
            questionnaire.Description = GetElementValue(questionnaireElm, "QuestionnaireDescription", nsmgr);
            // XmlConvert.ToBoolean accepts "true", "false", "1" and "0". A missing element falls
            // back to "0" and gives false, while other text such as "yes" throws FormatException.
            questionnaire.SuppressStartPage = XmlConvert.ToBoolean(GetElementValue(questionnaireElm, "SuppressStartPage", nsmgr, "0"));
            questionnaire.ITPartnerName = GetElementValue(questionnaireElm, "ITPartnerName", nsmgr);
            questionnaire.ConclusionIssueName = GetElementValue(questionnaireElm, "ConclusionIssueName", nsmgr);
            questionnaire.ConclusionIssueText = GetElementValue(questionnaireElm, "ConclusionIssueText", nsmgr);
            questionnaire.ConclusionIssueDescription = GetElementValue(questionnaireElm, "ConclusionIssueDescription", nsmgr);
            questionnaire.ConclusionName = GetElementValue(questionnaireElm, "ConclusionName", nsmgr);
            questionnaire.ConclusionText = GetElementValue(questionnaireElm, "ConclusionText", nsmgr);
            questionnaire.ConclusionDescription = GetElementValue(questionnaireElm, "ConclusionDescription", nsmgr);
            questionnaire.CustomProperties = GetElementValue(questionnaireElm, "CustomProperties", nsmgr);
            questionnaire.Uid = GetGuidValue(questionnaireElm, "Uid", nsmgr);
            // Receives null when there is no Data child.
            questionnaire.Data.Source = GetElementXml(questionnaireElm, "Data", nsmgr);

            // load pages        
            XmlNodeList questionnairePageElms = questionnaireElm.SelectNodes("q:QuestionnairePages/q:QuestionnairePage", nsmgr);
            foreach (XmlElement questionnairePageElm in questionnairePageElms)
                questionnaire.Pages.Add(ImportPage(questionnairePageElm, nsmgr));            

            return questionnaire;
        }

        /// <summary>
        /// Create an questionnaire page and the question children.
        /// </summary>
        private QuestionnairePage ImportPage(XmlElement pageElm, XmlNamespaceManager nsmgr)
        {
            QuestionnairePage page = new QuestionnairePage();
            // A missing PageNo defaults to 0. A non-numeric value throws FormatException.
            page.PageNo = XmlConvert.ToInt32(GetElementValue(pageElm, "PageNo", nsmgr, "0"));
            page.Name = GetElementValue(pageElm, "Name", nsmgr);
            page.Text = GetElementValue(pageElm, "Text", nsmgr);
            page.Description = GetElementValue(pageElm, "PageDescription", nsmgr);
            page.CustomProperties = GetElementValue(pageElm, "CustomProperties", nsmgr);
            page.ValidationScriptName = GetElementValue(pageElm, "ValidationScriptName", nsmgr);
            page.ValidationScriptFunction = GetElementValue(pageElm, "ValidationScriptFunction", nsmgr);
            page.Condition = GetElementValue(pageElm, "Condition", nsmgr);
            page.Uid = GetGuidValue(pageElm, "Uid", nsmgr);
            page.Data.Source = GetElementXml(pageElm, "Data", nsmgr);

            // load questions            
            XmlNodeList questionElms = pageElm.SelectNodes("q:QuestionnaireQuestions/q:QuestionnaireQuestion", nsmgr);
            foreach (XmlElement questionElm in questionElms)
                page.Questions.Add(ImportQuestion(questionElm, nsmgr));

            return page;
        }

        /// <summary>
        /// Create an questionnaire question and the asnwer children.
        /// </summary>
        private QuestionnaireQuestion ImportQuestion(XmlElement questionElm, XmlNamespaceManager nsmgr)
        {

            QuestionnaireQuestion question = new QuestionnaireQuestion();
            question.Name = GetElementValue(questionElm, "QuestionName", nsmgr);
            question.Text = GetElementValue(questionElm, "QuestionText", nsmgr);
            question.Description = GetElementValue(questionElm, "QuestionDescription", nsmgr);
            question.SortOrder = XmlConvert.ToInt32(GetElementValue(questionElm, "SortOrder", nsmgr, "0"));
            question.Required = XmlConvert.ToBoolean(GetElementValue(questionElm, "Required", nsmgr, "0"));
            // This field has no default, so the VariableMode element must be present. It holds the
            // packed flags, for example 5 = 0x01 + 0x04, which sets SetProjectVariable and
            // SetUserVariable and clears the other four flags.
            question.VariableMode = XmlConvert.ToInt32(GetElementValue(questionElm, "VariableMode", nsmgr));
            question.VariableName = GetElementValue(questionElm, "VariableName", nsmgr);
            question.DisplayMode = GetElementValue(questionElm, "DisplayMode", nsmgr);
            // The raw text goes through Globals.GetQuestionType before it is stored. The export
            // side writes Type back without any mapping.
            question.Type = Globals.GetQuestionType(GetElementValue(questionElm, "QuestionType", nsmgr));
            question.DefaultAnswer = GetElementValue(questionElm, "DefaultAnswer", nsmgr);
            question.CustomProperties = GetElementValue(questionElm, "CustomProperties", nsmgr);
            // A missing Active defaults to "1", which gives true, so imported questions stay
            // active unless the XML says otherwise.
            question.Active = XmlConvert.ToBoolean(GetElementValue(questionElm, "Active", nsmgr, "1"));           
            question.Uid = GetGuidValue(questionElm, "Uid", nsmgr);
            question.Data.Source = GetElementXml(questionElm, "Data", nsmgr);

            // answers
            XmlNodeList answerElms = questionElm.SelectNodes("q:QuestionnaireAnswers/q:QuestionnaireAnswer", nsmgr);
            foreach (XmlElement answerElm in answerElms)
                question.Answers.Add(ImportAnswer(answerElm, nsmgr));
            return question;
        }

        /// <summary>
        /// Create an questionnaire answer.
        /// </summary>
        private QuestionnaireAnswer ImportAnswer(XmlElement answerElm, XmlNamespaceManager nsmgr)
        {
            QuestionnaireAnswer answer = new QuestionnaireAnswer();
            answer.Name = GetElementValue(answerElm, "AnswerName", nsmgr);
            answer.Text = GetElementValue(answerElm, "AnswerText", nsmgr);
            answer.Description = GetElementValue(answerElm, "AnswerDescription", nsmgr);
            // Unlike a question's SortOrder, this one has no default value, so a
            // QuestionnaireAnswer element without SortOrder makes the conversion throw.
            answer.SortOrder = XmlConvert.ToInt32(GetElementValue(answerElm, "SortOrder", nsmgr));
            answer.PurposesToAdd = GetElementValue(answerElm, "PurposesToAdd", nsmgr);
            answer.PurposesToRemove = GetElementValue(answerElm, "PurposesToRemove", nsmgr);
            answer.PurposesToReset = GetElementValue(answerElm, "PurposesToReset", nsmgr);
            answer.CustomProperties = GetElementValue(answerElm, "CustomProperties", nsmgr);
            answer.Uid = GetGuidValue(answerElm, "Uid", nsmgr);
            answer.Data.Source = GetElementXml(answerElm, "Data", nsmgr);

            return answer;
        }

        #endregion

        #region Fill methods
        /// <summary>
        /// Creates the child without a namespace in the owner document and appends it whatever the
        /// value is, so every field element appears on export.
        /// </summary>
        private void AppendElement(XmlElement baseElm, string childName, string childValue)
        {
            XmlElement textElm = baseElm.OwnerDocument.CreateElement(childName);
            textElm.InnerText = childValue;
            baseElm.AppendChild(textElm);
        }

        private void AppendXmlElement(XmlElement baseElm, string childName, string xml)
        {
            XmlElement textElm = baseElm.OwnerDocument.CreateElement(childName);
            // A null fragment leaves an empty Data element. Non-null text is parsed as markup, so
            // it must be a well-formed fragment or the InnerXml setter throws XmlException.
            if (xml != null)
                textElm.InnerXml = xml;
            baseElm.AppendChild(textElm);
        }

        /// <summary>
        /// Will fill the given questionnaireElm with questionnaire child elements.
        /// </summary>
        public void FillXmlElement(Questionnaire questionnaire, XmlElement questionnaireElm)
        {
            // New elements must come from the same document as questionnaireElm, or AppendChild
            // would reject them.
            XmlDocument doc = questionnaireElm.OwnerDocument;
            {
                AppendElement(questionnaireElm, "QuestionnaireName", questionnaire.Name);
                AppendElement(questionnaireElm, "QuestionnaireText", questionnaire.Text);
                AppendElement(questionnaireElm, "QuestionnaireDescription", questionnaire.Description);
                // XmlConvert writes booleans as "true" or "false", which XmlConvert.ToBoolean
                // reads back on import.
                AppendElement(questionnaireElm, "SuppressStartPage", XmlConvert.ToString(questionnaire.SuppressStartPage));
                AppendElement(questionnaireElm, "ITPartnerName", questionnaire.ITPartnerName);
                AppendElement(questionnaireElm, "ConclusionIssueName", questionnaire.ConclusionIssueName);
                AppendElement(questionnaireElm, "ConclusionIssueText", questionnaire.ConclusionIssueText);
                AppendElement(questionnaireElm, "ConclusionIssueDescription", questionnaire.ConclusionIssueDescription);
                AppendElement(questionnaireElm, "ConclusionName", questionnaire.ConclusionName);
                AppendElement(questionnaireElm, "ConclusionText", questionnaire.ConclusionText);
                AppendElement(questionnaireElm, "ConclusionDescription", questionnaire.ConclusionDescription);
                AppendElement(questionnaireElm, "CustomProperties", questionnaire.CustomProperties);
                // Guid.ToString() uses the hyphenated 32-digit form, which XmlConvert.ToGuid
                // parses in GetGuidValue.
                AppendElement(questionnaireElm, "Uid", questionnaire.Uid.ToString());
                AppendXmlElement(questionnaireElm, "Data", questionnaire.Data.Source);

                // pages
                XmlElement questionnairePagesElm = doc.CreateElement("QuestionnairePages");
                questionnaireElm.AppendChild(questionnairePagesElm);

                // questionnaire page
                foreach (QuestionnairePage page in questionnaire.Pages)
                {
                    XmlElement questionnairePageElm = doc.CreateElement("QuestionnairePage");
                    questionnairePagesElm.AppendChild(questionnairePageElm);

                    // questionnaire page elements
                    {
                        // Page, question and answer children are written in the same nesting that
                        // the import XPaths select.
                        AppendElement(questionnairePageElm, "PageNo", XmlConvert.ToString(page.PageNo));
                        AppendElement(questionnairePageElm, "Name", page.Name);
                        AppendElement(questionnairePageElm, "Text", page.Text);
                        AppendElement(questionnairePageElm, "PageDescription", page.Description);
                        AppendElement(questionnairePageElm, "CustomProperties", page.CustomProperties);
                        AppendElement(questionnairePageElm, "ValidationScriptName", page.ValidationScriptName);
                        AppendElement(questionnairePageElm, "ValidationScriptFunction", page.ValidationScriptFunction);
                        AppendElement(questionnairePageElm, "Condition", page.Condition);
                        AppendElement(questionnairePageElm, "Uid", page.Uid.ToString());
                        AppendXmlElement(questionnairePageElm, "Data", page.Data.Source);

                        // questionnaire questions
                        XmlElement questionnaireQuestionsElm = doc.CreateElement("QuestionnaireQuestions");
                        questionnairePageElm.AppendChild(questionnaireQuestionsElm);

                        // questionnaire question
                        foreach (QuestionnaireQuestion question in page.Questions)
                        {
                            XmlElement questionnaireQuestionElm = doc.CreateElement("QuestionnaireQuestion");
                            questionnaireQuestionsElm.AppendChild(questionnaireQuestionElm);

                            // questionnaire question elements
                            {
                                AppendElement(questionnaireQuestionElm, "QuestionName", question.Name);
                                AppendElement(questionnaireQuestionElm, "QuestionText", question.Text);
                                AppendElement(questionnaireQuestionElm, "QuestionDescription", question.Description);
                                AppendElement(questionnaireQuestionElm, "SortOrder", XmlConvert.ToString(question.SortOrder));
                                AppendElement(questionnaireQuestionElm, "Required", XmlConvert.ToString(question.Required));
                                // The six flags go out as a single integer, for example
                                // GetProjectVariable with AutoHideQuestion is 0x02 + 0x10 = 18.
                                AppendElement(questionnaireQuestionElm, "VariableMode", XmlConvert.ToString(question.VariableMode));
                                AppendElement(questionnaireQuestionElm, "VariableName", question.VariableName);
                                AppendElement(questionnaireQuestionElm, "DisplayMode", question.DisplayMode);
                                // Type is written as stored, with no reverse of the mapping used
                                // on import.
                                AppendElement(questionnaireQuestionElm, "QuestionType", question.Type);
                                AppendElement(questionnaireQuestionElm, "DefaultAnswer", question.DefaultAnswer);
                                AppendElement(questionnaireQuestionElm, "CustomProperties", question.CustomProperties);
                                AppendElement(questionnaireQuestionElm, "Active", XmlConvert.ToString(question.Active));                                
                                AppendElement(questionnaireQuestionElm, "Uid", question.Uid.ToString());
                                AppendXmlElement(questionnaireQuestionElm, "Data", question.Data.Source);

                                // questionnaire answers
                                XmlElement questionnaireAnswersElm = doc.CreateElement("QuestionnaireAnswers");
                                // An empty QuestionnaireAnswers element is still written for a
                                // question without answers.
                                questionnaireQuestionElm.AppendChild(questionnaireAnswersElm);

                                // questionnaire answer
                                foreach (QuestionnaireAnswer answer in question.Answers)
                                {
                                    XmlElement questionnaireAnswerElm = doc.CreateElement("QuestionnaireAnswer");
                                    questionnaireAnswersElm.AppendChild(questionnaireAnswerElm);

                                    // questionnaire answer elements
                                    {
                                        AppendElement(questionnaireAnswerElm, "AnswerName", answer.Name);
                                        AppendElement(questionnaireAnswerElm, "AnswerText", answer.Text);
                                        AppendElement(questionnaireAnswerElm, "AnswerDescription", answer.Description);
                                        AppendElement(questionnaireAnswerElm, "SortOrder", XmlConvert.ToString(answer.SortOrder));
                                        AppendElement(questionnaireAnswerElm, "PurposesToAdd", answer.PurposesToAdd);
                                        AppendElement(questionnaireAnswerElm, "PurposesToRemove", answer.PurposesToRemove);
                                        AppendElement(questionnaireAnswerElm, "PurposesToReset", answer.PurposesToReset);
                                        AppendElement(questionnaireAnswerElm, "CustomProperties", answer.CustomProperties);
                                        AppendElement(questionnaireAnswerElm, "Uid", answer.Uid.ToString());
                                        AppendXmlElement(questionnaireAnswerElm, "Data", answer.Data.Source);
                                    }
                                }

                            }
                        }

                    }

                }
            }
        }
        #endregion

        #region GenerateXml methods
        /// <summary>
        /// Generate an xml document with the supplied questionnaire.
        /// </summary>
        public string GenerateXmlText(Questionnaire questionnaire)
        {
            // Clearing first makes the result hold only this questionnaire, whatever earlier calls
            // left in Output.
            Output.Clear();
            Output.Add(questionnaire);
            // The text is the serialized document. No XML declaration is included, because none is
            // added in GenerateXmlDocument.
            return GenerateXmlDocument().InnerXml;
        }

        /// <summary>
        /// Generate an xml document with the supplied questionnaire.
        /// </summary>
        public XmlDocument GenerateXmlDocument(Questionnaire questionnaire)
        {
            Output.Clear();
            Output.Add(questionnaire);
            return GenerateXmlDocument();
        }

        /// <summary>
        /// Generate an xml document with the supplied questionnaires.
        /// </summary>
        public XmlDocument GenerateXmlDocument(Questionnaire[] questionnaires)
        {
            Output.Clear();
            // An empty array still produces dataroot with an empty Questionnaires element.
            foreach (Questionnaire questionnaire in questionnaires)
                Output.Add(questionnaire);
            return GenerateXmlDocument();
        }

        /// <summary>
        /// Will generate and xml document where the questionnaires are placed in a "Questionnaires" element.
        /// </summary>
        private XmlDocument GenerateXmlDocument()
        {
            // Builds dataroot as the document element and Questionnaires as its only child, then
            // adds one Questionnaire element per Output entry in list order.
            XmlDocument doc = new XmlDocument();
            XmlElement dataRoot = doc.CreateElement("dataroot");
            XmlElement questionnaires = doc.CreateElement("Questionnaires");
            doc.AppendChild(dataRoot);
            dataRoot.AppendChild(questionnaires);          

            foreach (Questionnaire questionnaire in Output)
            {
                XmlElement questionnaireElm = doc.CreateElement("Questionnaire");
                // The element is attached before it is filled. FillXmlElement only appends, so
                // filling the same element twice would duplicate its children.
                questionnaires.AppendChild(questionnaireElm);
                FillXmlElement(questionnaire, questionnaireElm);                
            }

            return doc;
        }
        #endregion

    }
}
