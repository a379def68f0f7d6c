using System.Collections.Specialized;
using System.ComponentModel;

namespace Zenleza.OC.Design.Common {
    /// <summary>
    /// IInterviewProxy serves as the common interface between the
    /// methodXXX.QuestionnaireInterviewProxy and
    /// methodXXX.SimpleTreeInterviewProxy.
    /// 
    /// Holds information like display name and purpose names.
    /// </summary>
	public interface IInterviewProxy {
        /// <summary>
        /// Gets the Interview's DisplayName
        /// </summary>
        string DisplayName { get;  }

        /// <summary>
        /// 	Returns how this interview’s proxy is identified in file, using the pattern
        /// &lt;ProxyType&gt;:&lt;DisplayName&gt;
        /// e.g.,
        /// "Questionnaire: Old Plot 3"
        /// </summary>
        string InterviewRef { get;  }

        /// <summary>
		/// Gets or sets the "flat" properties of the interview (i.e. ignoring sections/path).
		/// These are used for display or delivery configuration.
		/// </summary>
		NameValueCollection Properties { get; }

        /// <summary>
        /// List of names of purposes assigned to this interview.
        /// </summary>
		EventFullStringCollection PurposeNames { get; }

		/// <summary>
		/// In the proxies shown, InterviewRef is built from DisplayName. Anything keyed on
		/// InterviewRef must therefore be refreshed when a DisplayName change is raised here.
		/// </summary>
		event PropertyChangedEventHandler PropertyChanged;
	}
}
