namespace Zenleza.OC.Design.Common.Exceptions
{
    using System;

    /// <summary>
    ///  Some exceptions inherited from this class must be possible to be translated into a form that it comprehensible for a respondent or can be displayed to the respondent at the frontend.
    /// </summary>
    public abstract class OnlineConsultantCommunicationException : OcmsFriendlyException
    {
        /// <summary>
        /// Abstract, so only subclasses build it; each supplies its own display title and
        /// description.
        /// </summary>
        protected OnlineConsultantCommunicationException(string title, string description, Exception innerException)
            : base(title, description, innerException)
        {
        }

        protected OnlineConsultantCommunicationException(string title, string description) : base (title, description)
        {
        }
    }
}
