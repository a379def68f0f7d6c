/*
 * Reads and writes questionnaires through LINQ to SQL over a caller-supplied connection, opening
 * it when needed and closing it on Dispose only when asked to. Reading runs one compiled query for
 * the questionnaire row, eager-loads pages, questions and answers, and copies each level into
 * Questionnaire, QuestionnairePage, QuestionnaireQuestion and QuestionnaireAnswer objects. Storing
 * walks the same tree top-down inside one TransactionScope, calling an insert procedure per item
 * and handing each new database id to its children. Every step opens a short-lived data context on
 * the same connection and disposes it before moving on.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Linq;
using Zenleza.OC.Interview.dbml;
using System.Transactions;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Interview.Questionnaire
{
    [Serializable]
    public class QuestionnaireDatabaseBuilder : IDisposable
    {
        /// <summary>
        /// Shared with the caller; this class opens it as needed but closes it only in Dispose, and
        /// only when closeConnection is true.
        /// </summary>
        private readonly IDbConnection connection;
        private readonly bool closeConnection;

        /// <summary>
        /// Single makes the call throw when the name has no active row or more than one.
        /// </summary>
        private static readonly Func<QuestionnaireDataContext, String, Guid> GetActiveVersionQuery = CompiledQuery.Compile(
            (QuestionnaireDataContext context, string name) =>
            (from q in context.Questionnaires
             where q.QuestionnaireName == name && q.Active == true
             select q.QuestionnaireUid).Single());

        /// <summary>
        /// A null version selects the active row for the name; a given version selects the row
        /// whose Uid equals it, and the name must still match.
        /// </summary>
        private static readonly Func<QuestionnaireDataContext, String, Guid?, IQueryable<Zenleza.OC.Interview.dbml.Questionnaire>> GetQuestionnaireQuery =
            CompiledQuery.Compile((QuestionnaireDataContext context, String name, Guid? version) =>
                                  from q in context.Questionnaires
                                  where
                                      q.QuestionnaireName == name 
                                      && ((version == null && q.Active == true) || (q.QuestionnaireUid == version))
                                  select q);

        /// <summary>
        /// Pages, questions and answers are fetched together with the questionnaire. InternalBuild
        /// turns off object tracking, which in LINQ to SQL also turns off deferred loading, so
        /// without these options the child collections would not be loaded. The options are built
        /// once and shared by every instance.
        /// </summary>
        private static readonly DataLoadOptions GetQuestionnaireLoadOptions = new Func<DataLoadOptions>(() =>
                                                                                                               {
                                                                                                                   DataLoadOptions dlo =
                                                                                                                       new DataLoadOptions();
                                                                                                                   dlo.LoadWith<Zenleza.OC.Interview.dbml.Questionnaire>(
                                                                                                                       q =>
                                                                                                                       q.QuestionnairePages);
                                                                                                                   dlo.LoadWith<dbml.QuestionnairePage>(
                                                                                                                       p =>
                                                                                                                       p.
                                                                                                                           QuestionnaireQuestions);
                                                                                                                   dlo.LoadWith<dbml.QuestionnaireQuestion>(
                                                                                                                       qq =>
                                                                                                                       qq.
                                                                                                                           QuestionnaireAnswers);
                                                                                                                   return
                                                                                                                       dlo;
                                                                                                               }).
                                    Invoke();



        public QuestionnaireDatabaseBuilder(IDbConnection connection, bool closeConnection)
        {
            this.connection = connection;
            this.closeConnection = closeConnection;
        }


        /// <summary>
        /// Throws InvalidOperationException from Single when the name has no single active version.
        /// </summary>
        public Guid GetActiveVersion(string name)
        {
            EnsureConnectionOpen();
            using (QuestionnaireDataContext dc = new QuestionnaireDataContext(connection))
            {
                return GetActiveVersionQuery(dc, name);
            }
        }

        /// <summary>
        /// If InternalStore throws, the scope is disposed without Complete, so the transaction is
        /// not committed.
        /// </summary>
        public void Store(Questionnaire questionnaire, bool overwrite)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            using (TransactionScope ts = new TransactionScope())
            {
                InternalStore(questionnaire, overwrite);
                ts.Complete();
            }
        }


        /// <summary>
        /// An existing name is accepted only with overwrite, and then the passed questionnaire is
        /// given a new Uid before its row is inserted, which changes the caller's object.
        /// </summary>
        private void InternalStore(Questionnaire questionnaire, bool overwrite)
        {
            int? questionnaireID = null;
            using (QuestionnaireDataContext dc = new QuestionnaireDataContext(connection))
            {
                var ret = dc.QuestionnaireExists(questionnaire.Name);
                if (ret.Any())
                {
                    if (!overwrite)
                        throw new DataIntegrityException("Cannot import questionnaire. Name already exists and overwrite has not been specified");
                    questionnaire.Uid = Guid.NewGuid();
                }

                // The procedure returns the new row's id through the ref argument; that id links
                // every page, question and answer inserted after it.
                dc.InsertQuestionnaire(ref questionnaireID, questionnaire.Name, questionnaire.Text, questionnaire.Description, questionnaire.SuppressStartPage, questionnaire.CustomProperties, questionnaire.Uid, questionnaire.Data.Source);
            }
            if (!questionnaireID.HasValue)
                throw new DataIntegrityException("Questionnaire import cannot continue. No questionnaire id aquired after questionnaire creation.");

            // The context is already disposed here, so each child insert uses its own short-lived
            // context on the shared connection.
            foreach (QuestionnairePage page in questionnaire.Pages)
            {
                ImportPage(page, questionnaireID.Value);
            }
        }




        private void ImportPage(QuestionnairePage page, int questionnaireID)
        {
            int? pageID = null;
            using (QuestionnaireDataContext dc = new QuestionnaireDataContext(connection))
            {
                dc.InsertQuestionnairePage(ref pageID, page.PageNo, page.Name, page.Text, page.Description, questionnaireID, page.CustomProperties, page.ValidationScriptName, page.ValidationScriptFunction, page.Uid, page.Condition, page.Data.Source);
            }
            if (!pageID.HasValue)
                throw new DataIntegrityException("Questionnaire import cannot continue. No page id aquired after page creation.");

            foreach (QuestionnaireQuestion question in page.Questions)
            {
                ImportQuestion(question, questionnaireID, pageID.Value, connection);
            }
        }




        /// <summary>
        /// The connection parameter hides the field; ImportPage passes the field, so both name the
        /// same connection.
        /// </summary>
        private void ImportQuestion(QuestionnaireQuestion question, int questionnaireID, int pageID, IDbConnection connection)
        {
            int? questionID = null;
            using (QuestionnaireDataContext dc = new QuestionnaireDataContext(connection))
            {
                dc.InsertQuestionnaireQuestion(ref questionID, questionnaireID, pageID, question.Name, question.Text, question.Description, question.Type, question.SortOrder, question.Required, question.VariableMode, question.VariableName, question.DisplayMode, question.DefaultAnswer, question.CustomProperties, question.Active, question.Uid, question.Data.Source);
            }

            if (!questionID.HasValue)
                throw new DataIntegrityException("Questionnaire import cannot continue. No question id aquired after question creation.");

            foreach (QuestionnaireAnswer answer in question.Answers)
            {
                ImportAnswer(answer, questionnaireID, questionID.Value);
            }
        }

        

        /// <summary>
        /// The new answer id is neither checked nor used, since answers have no children to link.
        /// </summary>
        private void ImportAnswer(QuestionnaireAnswer answer, int questionnaireID, int questionID)
        {
            using (QuestionnaireDataContext dc = new QuestionnaireDataContext(connection))
            {
                int? answerID = null;

                dc.InsertQuestionnaireAnswer(ref answerID, questionnaireID, questionID, answer.Name, answer.Text, answer.Description, answer.SortOrder, answer.PurposesToAdd, answer.PurposesToRemove, answer.PurposesToReset, answer.CustomProperties, answer.Uid, answer.Data.Source);
            }
        }

        /// <summary>
        /// Returns null when the loaded questionnaire has a different IT partner name; a
        /// questionnaire that cannot be found still throws from Build.
        /// </summary>
        public Questionnaire Build(string name, string itPartnerName, Guid? version)
        {
            Questionnaire questionnaire = Build(name, version);
            if (questionnaire.ITPartnerName != itPartnerName)
                return null;
            return questionnaire;

        }

        /// <summary>
        /// A null version selects the active questionnaire.
        /// </summary>
        public Questionnaire Build(string name)
        {
            return Build(name, null);
        }

        

        public Questionnaire Build(string name, Guid? version)
        {
            return InternalBuild(name, version);
        }


        /// <summary>
        /// Loading and mapping happen in one context, so the eagerly loaded collections are read
        /// before it is disposed.
        /// </summary>
        private Questionnaire InternalBuild(string name, Guid? version)
        {
            EnsureConnectionOpen();


            using (QuestionnaireDataContext dc = new QuestionnaireDataContext(connection))
            {
                // Both settings must come before the first query, since LINQ to SQL rejects
                // changing them once a query has run on the context.
                dc.ObjectTrackingEnabled = false;
                dc.LoadOptions = GetQuestionnaireLoadOptions;
                Zenleza.OC.Interview.dbml.Questionnaire qx;
                try
                {
                    // Single throws InvalidOperationException on zero rows or on several, such as
                    // two active rows for one name; either case becomes a DataIntegrityException
                    // naming the version, or Latest when none was given.
                    qx = GetQuestionnaireQuery(dc, name, version).Single();
                }
                catch (InvalidOperationException ex)
                {
                    throw new DataIntegrityException(string.Format("Could not find questionnaire named '{0}' with version '{1}'",
                                                      name, version == null ? "Latest" : version.ToString()), ex);
                }

                Questionnaire q = CreateQuestionnaire();
                q.Name = qx.QuestionnaireName;
                q.Text = qx.QuestionnaireText;
                q.Description = qx.QuestionnaireDescription;
                q.SuppressStartPage = qx.SuppressStartPage;
                q.ITPartnerName = qx.ITPartnerName;
                q.CustomProperties = qx.CustomProperties;
                q.Uid = qx.QuestionnaireUid;
                q.Data.Source = qx.Data;

                // A questionnaire with no pages is rejected rather than returned empty.
                if (qx.QuestionnairePages.Count < 1)
                    throw new Exception(
                        "Error loading questionnaire. There are no pages. Questionnaire name: " + name);

                // Pages, questions and answers are added in the order the loaded collections yield
                // them; no sorting happens here.
                foreach (dbml.QuestionnairePage pagex in qx.QuestionnairePages)
                {
                    QuestionnairePage p = CreateQuestionnairePage();
                    p.PageNo = pagex.PageNo;
                    p.Description = pagex.PageDescription;
                    p.CustomProperties = pagex.CustomProperties;
                    p.ValidationScriptFunction = pagex.ValidationScriptFunction;
                    p.ValidationScriptName = pagex.ValidationScriptName;
                    p.Uid = pagex.QuestionnairePageUid;
                    p.Data.Source = pagex.Data;
                    p.Condition = pagex.Condition;


                    foreach (dbml.QuestionnaireQuestion questionx in pagex.QuestionnaireQuestions)
                    {
                        QuestionnaireQuestion qq = CreateQuestionnaireQuestion();
                        qq.Name = questionx.QuestionName;
                        qq.Text = questionx.QuestionText;
                        qq.Description = questionx.QuestionDescription;
                        qq.Type = questionx.QuestionType;
                        // A null SortOrder aborts the whole build with an exception instead of
                        // falling back to a default; answers below follow the same rule.
                        if (!questionx.SortOrder.HasValue)
                            throw new Exception("QuestionnaireQuestion had a sortorder of null.");
                        qq.SortOrder = questionx.SortOrder.Value;
                        qq.Required = questionx.Required;
                        qq.VariableMode = questionx.VariableMode;
                        qq.VariableName = questionx.VariableName;
                        qq.DefaultAnswer = questionx.DefaultAnswer;
                        qq.DisplayMode = questionx.DisplayMode;
                        qq.CustomProperties = questionx.CustomProperties;
                        qq.Active = questionx.Active;
                        qq.Uid = questionx.QuestionnaireQuestionUid;
                        qq.Data.Source = questionx.Data;


                        foreach (dbml.QuestionnaireAnswer answerx in questionx.QuestionnaireAnswers)
                        {
                            QuestionnaireAnswer qa = CreateQuestionnaireAnswer();
                            qa.Name = answerx.AnswerName;
                            qa.Text = answerx.AnswerText;
                            qa.Description = answerx.AnswerDescription;
                            if (!answerx.SortOrder.HasValue)
                                throw new Exception("QuestionnaireAnswer had a sortorder of null.");
                            qa.SortOrder = answerx.SortOrder.Value;
                            qa.PurposesToAdd = answerx.PurposesToAdd;
                            qa.PurposesToRemove = answerx.PurposesToRemove;
                            qa.PurposesToReset = answerx.PurposesToReset;
                            qa.CustomProperties = answerx.CustomProperties;
                            qa.Uid = answerx.QuestionnaireAnswerUid;
                            qa.Data.Source = answerx.Data;

                            qq.Answers.Add(qa);
                        }

                        p.Questions.Add(qq);
                    }

                    q.Pages.Add(p);
                }
                return q;
            }
        }



        /// <summary>
        /// Used by both read paths; a connection that is already open is left as it is.
        /// </summary>
        private void EnsureConnectionOpen()
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }


        private Questionnaire CreateQuestionnaire()
        {
            return new Questionnaire();
        }


        private static QuestionnairePage CreateQuestionnairePage()
        {
            return new QuestionnairePage();
        }


        private static QuestionnaireQuestion CreateQuestionnaireQuestion()
        {
            return new QuestionnaireQuestion();
        }


        private static QuestionnaireAnswer CreateQuestionnaireAnswer()
        {
            return new QuestionnaireAnswer();
        }


        /// <summary>
        /// Leaves the connection open when closeConnection is false, as it is for builders created
        /// by the questionnaire manager.
        /// </summary>
        public void Dispose()
        {
            if (connection != null && closeConnection)
                connection.Close();
        }
    }
}
