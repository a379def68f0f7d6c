namespace Zenleza.OC.Shared.Interview.Runtime
{
	using System;
	using System.Xml;
	using System.Collections.Generic;

	/// <summary>
	/// Called to validate the answers of an interview page.
	/// </summary>
	public delegate object ValidateEventHandler(object sender, string scriptName, string functionName,
		ref object[] args,
		IDictionary<string, string> projectVars, IDictionary<string, string> userVars);

    /// <summary>
    /// An interview engine; the factory chooses an engine by EngineId or EngineName.
    /// </summary>
    public interface IFormEngine
    {
        string EngineName
        { get; }

        int EngineId
        { get; }

        /// <summary>
        /// Called for a newly created item before a session is made for it.
        /// </summary>
        void RegisterNewItem(IItemBase item);

        /// <summary>
        /// Rebuilds a session from the session state string stored on the item.
        /// </summary>
        IInterviewSession CreateSession(IItemBase item, string interviewSession);
		
		/// <summary>
		/// Parses a planning reference owned by this engine.
		/// </summary>
		IPlanningRef ParsePlanningRef(string planningRef);

        /// <summary>
        /// Whether this engine can handle the reference; used to choose the engine.
        /// </summary>
        bool OwnsPlanningRef(string planningRef);
		
		/// <summary>
		/// Builds a planning reference for the named form.
		/// </summary>
		IPlanningRef CreatePlanningRef(string formName);
	}

	/// <summary>
	/// Engine implementation that bridges the execution of the interview session and
	/// the item. 
	/// </summary>
	/// <remarks>
	/// This class has been centralized to improve maintenance. Normally, the engine
	/// can do the validation in the ValidateXXX methods and call the project store
	/// and lock the session while this is happening. However, with the new architecture
	/// the concept of testing question answers has been introduced. Since this is
	/// very test specific, they are kept out of the ValidateXXXPage methods and
	/// instead reside here.
	///
	/// Basically the ValidateXXXPage methods return false if validation of the
	/// answers on a page failed. The implementation here then ensures that calls
	/// to the project store and session use the locks they should.
	/// </remarks>
    public interface IInterviewBridge
    {
		/// <summary>
		/// Gets the interview session
		/// </summary>
        string Session
        { get;}

		/// <summary>
		/// Gets the variables of the project
		/// </summary>
        IDictionary<string, string> ProjectVars
        { get;}

		/// <summary>
		/// Gets the session variables of the logged in user. For an anonymous user this
		/// collection is empty.
		/// </summary>
		IDictionary<string, string> UserVars
		{get;}

		/// <summary>
		/// Gets the engine's specific interview implementation
		/// </summary>
        IInterviewSession InterviewImplementation
        { get;}

		/// <summary>
		/// True if the interview has non-hidden pages.
		/// </summary>
		bool InterviewHasNonHiddenPages
		{get;}

		/// <summary>
		/// Gets the interview info
		/// </summary>
		/// <param name="rootNode"></param>
		void GetInterviewInfo(XmlElement rootNode);

		/// <summary>
		/// Gets an interview page
		/// </summary>
		/// <param name="pageNo"></param>
		/// <param name="readOnly"></param>
		/// <returns></returns>
        XmlNode GetInterviewPage(int pageNo, bool readOnly);

		/// <summary>
		/// Used to set interview session answer values.
		/// </summary>
		/// <param name="answers">An xml string containing the interview answers.</param>
		/// <param name="pageNo">Receives the number of the page the user ended up on</param>
		/// <returns>true if the item needs to be saved later.</returns>
		bool SetInterviewAnswers(string answers, out int pageNo, IProject owner);

		/// <param name="purposesToAdd"></param>
		/// <param name="purposesToRemove"></param>
		/// <param name="purposesToReset"></param>
		void GetPurposes(out string[] purposesToAdd, out string[] purposesToRemove, out string[] purposesToReset);

		/// <summary>
		/// Has the same signature as ValidateEventHandler so that it can be attached to OnValidate.
		/// </summary>
		object ValidatePage(object sender, string scriptName, string functionName,
			ref object[] args,
			IDictionary<string, string> projectVars, IDictionary<string, string> userVars);
		/// <summary>
		/// The name of the interview.
		/// </summary>
		string InterviewName { get; }
    }

	/// <summary>
	/// Summary description for IInterviewSession.
	/// </summary>
	public interface IInterviewSession
    {
        #region Abstract methods and properties

        /// <summary>
        /// The name of the page to show first.
        /// </summary>
        string IntroPage
        { get;}

		/// <summary>
		/// True if the interview should <b>not</b> show its first page.
		/// </summary>
		bool ShowIntroPage
		{ get;}

		/// <summary>
		/// Returns the custom properties of the questionnaire as a semi-colon seperated
		/// set of key/property pairs.
		/// </summary>
		string CustomProperties
		{get;}

        /// <summary>
        /// The current interview state.
        /// </summary>
        string SessionString
        { get;}

        /// <summary>
        /// Session GUID ID
        /// </summary>
        Guid Version
        { get;}

		/// <summary>
		/// True if the interview has non-hidden pages.
		/// </summary>
		bool InterviewHasNonHiddenPages
		{get;}

		/// <summary>
		/// Gets the purposes the current state of the interview implies.
		/// </summary>
		/// <param name="purposesToAdd"></param>
		/// <param name="purposesToRemove"></param>
		/// <param name="purposesToReset"></param>
		void GetPurposes(out string[] purposesToAdd, out string[] purposesToRemove, out string[] purposesToReset);

		/// <summary>
		/// Sets interview session answer values
		/// </summary>
		/// <remarks>
		/// This method provides an interview state cache and tries to eliminate
		/// extra service calls. So, first the session state is checked to see if
		/// the specific page is cached or not. If it is not, it'll be fetched from
		/// the service for you. Then from within the ValidatePage method, the
		/// cached state is being checked against the new state that is being tried
		/// set. It this fails, no call will be made to the service.
		/// </remarks>
		/// <param name="xmlDoc">XML document with new answers</param>
		/// <param name="pageNo">How many pages we're moving (+/-) from the one that is current</param>
		/// <param name="changed">Set to true if a change has been applied to the session.</param>
		IInterviewSessionPage SetInterviewAnswers(XmlDocument xmlDoc, int pageNo, IProject owner, ref bool changed);

		/// <summary>
        /// Notifies of a change in the value of an answer field.
        /// </summary>
        event ValidateEventHandler OnValidate;
        
		/// <summary>
		/// Attempts to farrive at the end at the interview.
		/// </summary>
        bool AttemptAutoClose();
        
		/// <summary>
        /// Gets an interview page. It is guaranteed to be non-hideable and non-revert.
        /// </summary>
        XmlNode GetInterviewPage(int pageNo, bool readOnly);
 
		/// <summary>
		/// Moves n non-hidden pages from the currently cached page.
		/// </summary>
		/// <param name="pageNo">
		/// The number of pages (number may be negative) to get the page offset from
		/// the currently cached page.
		/// </param>
		IInterviewSessionPage MoveNext(int pageNo);

		/// <summary>
		/// Works the same way as GetInterviewPage, except the pageNo is computed based
		/// on what's in the interview engine's XML document and is incremented by one.
		/// </summary>
		XmlNode GetFollowingInterviewPage(int pageNo, bool readOnly);

		/// <summary>
		/// Works the same way as GetInterviewPage, except the pageNo is computed based
		/// on what's in the interview engine's XML document and is decremented by one.
		/// </summary>
		XmlNode GetPreviousInterviewPage(int pageNo, bool readOnly);

		/// <summary>
		/// Gets the number of pages in the questionnaire
		/// </summary>
		int GetNumberOfPages();
		#endregion
	}

	/// <summary>
	/// Summary description for IInterviewSessionFactory
	/// </summary>
	public interface IInterviewSessionFactory
	{
		/// <param name="item"></param>
		/// <param name="interviewSession"></param>
		/// <returns></returns>
		IInterviewSession CreateSession(IItemBase item, string interviewSession);

		/// <param name="planningRef"></param>
		IPlanningRef ParsePlanningRef(string planningRef);

		/// <summary>
		/// Creates a planningRef with the specified form name and form engine id
		/// </summary>
		/// <returns></returns>
		IPlanningRef CreatePlanningRef(string formName, int engineId);

		/// <summary>
		/// Creates a planningRef with the specified form name and form engine id
		/// </summary>
		/// <returns></returns>
		IPlanningRef CreatePlanningRef(string formName,	string engineName);

		/// <param name="item"></param>
		void RegisterNewItem(IItemBase item);
	}

	///<remarks>
	/// <see cref="IInterviewSession"/>
	///</remarks>
	public interface IInterviewSessionPage
    {
        /// <summary>
        /// The name of the page in the engine.
        /// </summary>
        string Name
        {get;}

		/// <summary>
		/// Natural language used for navigation between pages in the interview.
		/// </summary>
		string Text
		{get;}

		/// <summary>
		/// Longer string describing the objective of the page.
		/// </summary>
        string Description
        { get;}

		/// <summary>
		/// A collection of custom properties for the interview page.
		/// </summary>
		string CustomProperties
		{ get;}

		/// <summary>
		/// The panorama mode of the page.
		/// </summary>
		PageMode Mode
		{get;}

		/// <summary>
		/// Index of the page relative to the current page.
		/// </summary>
		int PageNo
		{get;}

		/// <summary>
		/// True if this is a hidden page and false otherwise.
		/// </summary>
		bool Hidden
		{get;}

		/// <summary>
		/// Moves to the next page of the interview. Returns 0 if at the end.
		/// </summary>
		IInterviewSessionPage MoveNext();

		/// <summary>
		/// Autocompletes the interview if the page allows it.
		/// </summary>
		bool AutoComplete();

		/// <summary>
		/// Holds the page-specific error message if validation has failed.
		/// </summary>
		string ValidationError
		{get;set;}
    }
    
	/// <summary>
	/// Indication of whether more than one smallUI is to be shown at the time.
	/// </summary>
	public enum PageMode
    {
		/// <summary>
		/// Indicates that only one smallUI is to be shown at a time.
		/// </summary>
		Guide=0,

		/// <summary>
		/// Indicates that several smallUI's are to be shown simultaniously
		/// </summary>
		Panorama=1,

		/// <summary>
		/// Generates a audit log.
		/// </summary>
		Result=2
    }
}
