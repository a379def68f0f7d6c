/*
 * Form engine for questionnaires, named "Questionnaire" with id 0. It creates questionnaire
 * sessions that share the manager it was given. On registration it pins an unbound new item to the
 * questionnaire's currently active version.
 */
using System;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    public class QuestionnaireFormEngine : FormEngine
    {
        private readonly IQuestionnaireManager _questionnaireManager;

        public QuestionnaireFormEngine(IQuestionnaireManager questionnaireManager)
        {
            _questionnaireManager = questionnaireManager;
        }

        public override string EngineName
        {
            get { return "Questionnaire"; }
        }

        public override int EngineId
        {
            get { return 0; }
        }

        public override IInterviewSession CreateSession(IItemBase item, string interviewSession)
        {
            return new Runtime.Questionnaire.QuestionnaireSession(item, interviewSession, _questionnaireManager);
        }

        public override void RegisterNewItem(IItemBase item)
        {
            var versionBinding = new QuestionnaireVersionBinding(item);
            // Any binding other than NoBinding, whether from the item's custom data or the runtime
            // configuration, leaves the item unchanged.
            if (versionBinding.GetBinding() != QuestionnaireBinding.NoBinding)
                return;

            // Parsing supplies the form name that the active-version lookup needs.
            IPlanningRef planningRef = ParsePlanningRef(item.PlanningRef);

            // The chosen version is stored on the item through BoundVersion, which writes it as a
            // string into the item's dynamic data.
            Guid questionnaireVersion = _questionnaireManager.GetActiveQuestionnaireVersion(planningRef.FormName);
            versionBinding.BoundVersion = questionnaireVersion;
        }
        
    }
}
