/*
 * Immutable value holding a form name, an engine name and an engine id. Equality and hashing
 * compare only the form name and engine name, ignoring case, and leave the id out.
 */
using System;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    public struct PlanningRef : IPlanningRef
    {
        private readonly string _formName;
        private readonly string _formEngine;
        private readonly int _formEngineId;

        public PlanningRef(string formName, string formEngine, int formEngineId)
        {
            _formName = formName;
            _formEngine = formEngine;
            _formEngineId = formEngineId;
        }

        public string FormName { get { return _formName; } }
        public string FormEngine { get { return _formEngine; } }
        public int FormEngineId { get { return _formEngineId; } }

        public override string ToString()
        {
            // Yields text such as "Questionnaire: Intake", with the engine name before the form
            // name.
            return string.Format("{0}: {1}", _formEngine, _formName);
        }

        #region Class overrides / helpers

        /// <summary>
        /// FormEngineId is not compared, so two references that differ only in id are equal.
        /// </summary>
        public bool Equals(IPlanningRef planningRef)
        {
            var stringcomparer = StringComparer.OrdinalIgnoreCase;

            return stringcomparer.Equals(planningRef.FormName, _formName) &&
                   stringcomparer.Equals(planningRef.FormEngine, _formEngine);
        }

        public override bool Equals(object obj)
        {
            // Any object that does not implement IPlanningRef, null included, gives false. Other
            // IPlanningRef implementations can compare equal to this struct.
            if (!(obj is IPlanningRef))
                return false;

            return Equals((IPlanningRef)obj);
        }

        public override int GetHashCode()
        {
            var stringcomparer = StringComparer.OrdinalIgnoreCase;

            unchecked
            {
                // Uses the same case-insensitive comparer as Equals so that equal references hash
                // alike, and a null field adds 0. Multiplying by 397 keeps swapped name and engine
                // values from colliding trivially. Unchecked lets the product wrap on overflow
                // instead of throwing.
                return ((_formName != null ? stringcomparer.GetHashCode(_formName) : 0) * 397) ^
                    (_formEngine != null ? stringcomparer.GetHashCode(_formEngine) : 0);
            }
        }

        #endregion
    }
}
