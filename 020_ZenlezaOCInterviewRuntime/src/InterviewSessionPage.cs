/*
 * Abstract base for one page of an interview session. Subclasses supply the questions, texts,
 * mode, page number and the next page. The base defaults to a visible page that never completes
 * itself, and it holds a validation message that callers set and read.
 */
using Zenleza.OC.Interview.Runtime.Questionnaire;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Interview.Runtime
{
    internal abstract class InterviewSessionPage : IInterviewSessionPage
    {
        /// <summary>
        /// Stays null until something assigns a message through ValidationError.
        /// </summary>
        private string _validationError;
        public abstract QuestionnaireSessionQuestion[] Questions { get; }
        public virtual bool Hidden
        {
            get { return false; }
        }
        public abstract string Name { get; }
        public abstract string Text { get; }
        public abstract string Description { get; }
        public abstract string CustomProperties { get; }
        public abstract PageMode Mode { get; }
        public abstract int PageNo { get; }

        /// <summary>
        /// Returns false unless a subclass overrides it.
        /// </summary>
        public virtual bool AutoComplete()
        {
            return false;
        }

        public string ValidationError 
        { 
            get
            {
                return _validationError;
            }
            set 
            { 
                _validationError = value; 
            }
        }

        public abstract IInterviewSessionPage MoveNext();
    }
}
