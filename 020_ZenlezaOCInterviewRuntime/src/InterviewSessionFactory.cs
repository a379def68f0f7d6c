/*
 * Routes interview work to one of two form engines, a questionnaire engine backed by the given
 * manager and an InfoPath engine, both built once in the constructor. Calls that carry a planning
 * reference string find their engine by asking each one whether it owns that reference.
 * Planning-reference creation finds the engine by numeric id or by name instead. The chosen engine
 * then does the actual work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    public class InterviewSessionFactory : IInterviewSessionFactory
    {
        /// <summary>
        /// Keys are engine names compared without regard to case, so "questionnaire" finds the
        /// engine whose name is "Questionnaire".
        /// </summary>
        private readonly Dictionary<string, IFormEngine> _enginesByName;

        public InterviewSessionFactory(IQuestionnaireManager questionnaireManager)
        {
            if (questionnaireManager == null)
                throw new ArgumentNullException("questionnaireManager");

            QuestionnaireFormEngine questionnaireFormEngine = new QuestionnaireFormEngine(questionnaireManager);
            InfoPathFormEngine infoPathFormEngine = new InfoPathFormEngine();

            _enginesByName = new Dictionary<string, IFormEngine>(StringComparer.OrdinalIgnoreCase)
                               {{questionnaireFormEngine.EngineName, questionnaireFormEngine},
                               {infoPathFormEngine.EngineName, infoPathFormEngine}};
        }

        public void RegisterNewItem(IItemBase item)
        {
            // Items with a null or empty planning reference are skipped silently here.
            // CreateSession instead passes the value on, and a null there throws
            // ArgumentNullException in the lookup.
            if (string.IsNullOrEmpty(item.PlanningRef))
                return;

            var engine = GetFormEngineFromPlanningRef(item.PlanningRef);
            engine.RegisterNewItem(item);
        }

        private IFormEngine GetFormEngineFromPlanningRef(string planningRef)
        {
            if (planningRef == null) throw new ArgumentNullException("planningRef");

            // Exactly one engine may claim a reference. If none does, SingleOrDefault gives null
            // and OCException follows. If two do, SingleOrDefault itself throws
            // InvalidOperationException.
            IFormEngine engine = _enginesByName.Values
                .Where(e => e.OwnsPlanningRef(planningRef)).SingleOrDefault();
            if (engine == null)
                throw new OCException("Unknown interview type:" + planningRef);

            return engine;
        }

        public IInterviewSession CreateSession(IItemBase item, string interviewSession)
        {
            IFormEngine engine = GetFormEngineFromPlanningRef(item.PlanningRef);
            return engine.CreateSession(item, interviewSession);
        }

        public IPlanningRef ParsePlanningRef(string planningRef)
        {
            IFormEngine engine = GetFormEngineFromPlanningRef(planningRef);
            return engine.ParsePlanningRef(planningRef);
        }

        public IPlanningRef CreatePlanningRef(string formName, int engineId)
        {
            // This matches by numeric id, for example 0 for the questionnaire engine. As with the
            // planning-reference lookup, two engines sharing an id would make SingleOrDefault
            // throw.
            IFormEngine engine = _enginesByName.Values.Where(e => e.EngineId == engineId).SingleOrDefault();
            if (engine == null)
                throw new ArgumentException("Unsupported engineId " + engineId, "engineId");

            return engine.CreatePlanningRef(formName);
        }

        public IPlanningRef CreatePlanningRef(string formName, string engineName)
        {
            // The lookup is case-insensitive because of the dictionary's comparer. A null
            // engineName makes ContainsKey throw ArgumentNullException before this message is
            // built.
            if (!_enginesByName.ContainsKey(engineName))
                throw new ArgumentException("Unsupported engineName " + engineName, "engineName");

            return _enginesByName[engineName].CreatePlanningRef(formName);
        }
    }
}
