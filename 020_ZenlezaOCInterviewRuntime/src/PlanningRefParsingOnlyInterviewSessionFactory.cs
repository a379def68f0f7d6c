/*
 * Offers the same engine set and planning-reference lookup as the full session factory, but
 * without a questionnaire manager. Only parsing and creating planning references work here.
 * Registering items and creating sessions throw NotImplementedException. Engines are picked by
 * ownership of a reference string, by numeric id, or by case-insensitive name, just as in the full
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    public class PlanningRefParsingOnlyInterviewSessionFactory : IInterviewSessionFactory
    {
        private readonly Dictionary<string, IFormEngine> _enginesByName;

        public PlanningRefParsingOnlyInterviewSessionFactory()
        {
            // A null manager is passed. QuestionnaireFormEngine uses it only in CreateSession and
            // RegisterNewItem, and this class throws before reaching either.
            var questionnaireFormEngine = new QuestionnaireFormEngine(null);
            var infoPathFormEngine = new InfoPathFormEngine();

            // Engine names are keys compared ignoring case, and each engine's EngineName becomes
            // its key.
            _enginesByName = new Dictionary<string, IFormEngine>(StringComparer.OrdinalIgnoreCase)
                               {{questionnaireFormEngine.EngineName, questionnaireFormEngine},
                               {infoPathFormEngine.EngineName, infoPathFormEngine}};
        }

        public void RegisterNewItem(IItemBase item)
        {
            throw new NotImplementedException("This interviewsessionfactory is for planning ref parsing only.");
        }

        private IFormEngine GetFormEngineFromPlanningRef(string planningRef)
        {
            if (planningRef == null) throw new ArgumentNullException("planningRef");

            // A reference must be claimed by exactly one engine. No claimant leads to OCException,
            // and more than one makes SingleOrDefault throw InvalidOperationException.
            IFormEngine engine = _enginesByName.Values
                .Where(e => e.OwnsPlanningRef(planningRef)).SingleOrDefault();
            if (engine == null)
                throw new OCException("Unknown interview type:" + planningRef);

            return engine;
        }

        public IInterviewSession CreateSession(IItemBase item, string interviewSession)
        {
            throw new NotImplementedException("This interviewsessionfactory is for planning ref parsing only.");
        }

        public IPlanningRef ParsePlanningRef(string planningRef)
        {
            IFormEngine engine = GetFormEngineFromPlanningRef(planningRef);
            return engine.ParsePlanningRef(planningRef);
        }

        public IPlanningRef CreatePlanningRef(string formName, int engineId)
        {
            // Looks up by numeric id; the questionnaire engine reports 0.
            IFormEngine engine = _enginesByName.Values.Where(e => e.EngineId == engineId).SingleOrDefault();
            if (engine == null)
                throw new ArgumentException("Unsupported engineId " + engineId, "engineId");

            return engine.CreatePlanningRef(formName);
        }
        public IPlanningRef CreatePlanningRef(string formName, string engineName)
        {
            // Name lookup ignores case, so "INFOPATH"-style casing still matches an engine's name.
            if (!_enginesByName.ContainsKey(engineName))
                throw new ArgumentException("Unsupported engineName " + engineName, "engineName");

            return _enginesByName[engineName].CreatePlanningRef(formName);
        }
    }
}
