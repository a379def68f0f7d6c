/*
 * Holds string constants for event names: project, context, role and interview events first, then
 * item events. The value of each constant is the same text as its identifier. They serve as string
 * event names of the kind IItemBase.FireEvent and ExecuteScript take. Use these constants instead
 * of writing the literals, so a misspelled name becomes a compile error rather than a name that
 * matches nothing.
 */
namespace Zenleza.OC.Shared.Eventing
{
	/// <summary>
	/// Summary description for EventNames.
	/// </summary>
	public static class EventNames
    {
		public const string OnProjectTemplateImported = "OnProjectTemplateImported";

		public const string OnAddUserToRole = "OnAddUserToRole";

		public const string OnRemoveUserFromRole = "OnRemoveUserFromRole";

		public const string OnInitContext = "OnInitContext";

		public const string OnProjectStarted = "OnProjectStarted";

		public const string OnProjectLoaded = "OnProjectLoaded";

		/// <summary>
		/// OnProjectSave and OnProjectSaved are separate strings. A handler for one is not reached
		/// through the other.
		/// </summary>
		public const string OnProjectSave = "OnProjectSave";

		public const string OnProjectSaved = "OnProjectSaved";

		public const string OnProjectDeleted = "OnProjectDeleted";

		public const string OnReleaseContext = "OnReleaseContext";

        public const string OnInterviewImported = "OnInterviewImported";

        public const string OnInterviewStart = "OnInterviewStart";

        public const string OnInterviewPage = "OnInterviewPage";

        /// <summary>
        /// OnInterviewAnswer and OnInterviewAnswered differ only in their ending, so check which
        /// one is used before reusing either.
        /// </summary>
        public const string OnInterviewAnswer = "OnInterviewAnswer";
        
        public const string OnInterviewAnswered = "OnInterviewAnswered";

        public const string OnInterviewResult = "OnInterviewResult";

        public const string OnInterviewFinished = "OnInterviewFinished";
		#region Event names for item events

		/// <summary>
		/// The names below are used for item events, as opposed to project-wide events.
		/// </summary>
		public const string OnCreate = "OnCreate";

		public const string OnStart = "OnStart";

		public const string OnStartRunning = "OnStartRunning";

		public const string OnClose = "OnClose";

		public const string OnStopRunning = "OnStopRunning";

		public const string OnReopen = "OnReopen";

		public const string OnReset = "OnReset";

		public const string OnActivate = "OnActivate";

		public const string OnDeactivate = "OnDeactivate";

		public const string OnCanStartInterview = "OnCanStartInterview";

		/// <summary>
		/// This is its own name, not a variant of OnCanStartInterview, so it must be handled
		/// separately.
		/// </summary>
		public const string OnCanStartInterviewRevoked = "OnCanStartInterviewRevoked";

		public const string OnQueryCanStartInterview = "OnQueryCanStartInterview";

		public const string OnQueryCanStart = "OnQueryCanStart";

		public const string OnQueryIsEffectivelyActive = "OnQueryIsEffectivelyActive";

		public const string OnQueryCanClose = "OnQueryCanClose";

		public const string OnUserHasPermission = "OnUserHasPermission";

		#endregion
	}
}
