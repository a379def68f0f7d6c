/*
 * Base class for form engines. Subclasses supply a name, a numeric id, item registration and
 * session creation. The shared members here turn planning-ref strings of the form "name:formName"
 * into planning refs that carry this engine's name and id.
 */
using System;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    public abstract class FormEngine : IFormEngine
    {
        #region Abstract

        public abstract string EngineName { get; }

        public abstract void RegisterNewItem(IItemBase item);

        public abstract int EngineId { get; }

        public abstract IInterviewSession CreateSession(IItemBase item, string interviewSession);

        #endregion

        #region IFormEngine Members

        /// <summary>
        /// Example: with EngineName "infopath", "infopath: forms/a.xsn" is split at its first colon
        /// only, so later colons stay in the form name, and it yields a ref for "forms/a.xsn".
        /// </summary>
        public IPlanningRef ParsePlanningRef(string planningRef)
        {
            if (planningRef == null) throw new ArgumentNullException("planningRef");
            if (OwnsPlanningRef(planningRef) == false)
            {
                throw new ArgumentException("Unsupported planning ref " + planningRef, "planningRef");
            }
            string[] parts = planningRef.Split(new[] { ':' }, 2);
            return CreatePlanningRef(parts[1].Trim());
        }

        /// <summary>
        /// The prefix must equal EngineName exactly, case included and with no trimming. A string
        /// with no colon is not owned.
        /// </summary>
        public bool OwnsPlanningRef(string planningRef)
        {
            if (planningRef == null) throw new ArgumentNullException("planningRef");
            string[] parts = planningRef.Split(new[] { ':' }, 2);
            if (parts.Length != 2) return false;
            if (parts[0] != EngineName) return false;
            return true;
        }

        public IPlanningRef CreatePlanningRef(string formName)
        {
            return new PlanningRef(formName, EngineName, EngineId);
        }

        #endregion
    }
}
