/*
 * Holds questionnaire questions in an untyped ArrayList, in insertion order, and exposes them by
 * position, by exact name or by case-insensitive name, together with count, add and remove. Add
 * accepts only QuestionnaireQuestion, so the casts in the indexers and enumeration never see
 * another type.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zenleza.OC.Interview.Questionnaire
{
    public class QuestionnaireQuestionCollection : System.Collections.IEnumerable
    {
        // variable declaration
        private System.Collections.ArrayList _Questions = new System.Collections.ArrayList();

        public QuestionnaireQuestionCollection()
        {
        }
		
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _Questions.GetEnumerator();
        }

        public QuestionnaireQuestion this[int index]
        {
            get
            {
                // An index outside 0..Count-1 makes the ArrayList throw
                // ArgumentOutOfRangeException.
                return (QuestionnaireQuestion)_Questions[index];
            }
        }

        public QuestionnaireQuestion this[string name]
        {
            get {
                // A linear scan that returns the first question whose Name equals name exactly;
                // when two questions share a name, the later ones are never returned here, and no
                // match gives null.
                foreach(QuestionnaireQuestion question in _Questions)
                    if (question.Name == name)
                        return question;
                return null;
            }
        }

        public QuestionnaireQuestion this[string name, bool ignoreCase]
        {
            get
            {
                // With ignoreCase false this is the exact-name lookup; otherwise names are
                // compared with the invariant culture, so "Q1" finds a question named "q1"
                // whatever the current culture is.
                if (ignoreCase == false)
                    return this[name];
                // create compare instance that does not care about case
                CaseInsensitiveComparer _Compare = new CaseInsensitiveComparer(System.Globalization.CultureInfo.InvariantCulture);
                foreach (QuestionnaireQuestion question in _Questions)
                    if (_Compare.Compare(question.Name, name) == 0)
                        return question;
                return null;
            }
        }        

        public int Count
        {
            get { return _Questions.Count; }
        }

        public void Remove(QuestionnaireQuestion question)
        {
            // Removes the first entry equal to question; the question class shown has no Equals
            // override, so this is reference equality, and an absent question leaves the list
            // unchanged.
            _Questions.Remove(question);
        }

        public int Add(QuestionnaireQuestion question)
        {
            // Returns the zero-based index the question was stored at, which equals Count before
            // the call.
            return _Questions.Add(question);
        }
    }
}
