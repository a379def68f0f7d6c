namespace Zenleza.OC.Design.Interview.Business.Conversion.OC
{
    /// <summary>
    /// These keys are passed as strings to other services, so a changed value no longer matches
    /// what the other side expects.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Constant used when communicating with formService, setting the Purpose.
        /// </summary>
        public const string ResumeEmailSubject = "ResumeEmailSubject";

        /// <summary>
        /// Constant ExportType. Email Subject.
        /// </summary>
        public const string ResumeExportType = "ResumeExportType";

        /// <summary>
        /// Constant used when communicating with formService, setting the recipient.
        /// </summary>
        public const string RoleToInvite = "RoleToInvite";
        
        /// <summary>
        /// Constant used when configuring a data collection activity
        /// </summary>
        public const string IncludeRootElementInProjectVariables = "IncludeRootElementInProjectVariables";

        /// <summary>
        /// Key under which an activity's unique id is passed along; it carries the same text as its
        /// name.
        /// </summary>
        public const string ActivityUniqueId = "ActivityUniqueId";

        /// <summary>
        /// Constant used when configuring a data collection activity
        /// </summary>
        public const string BuilderProject = "BuilderProject";

        /// <summary>
        /// Constant format string used by invitation activity
        /// </summary>
        public const string InvitationEmailSubject = "Invitation.EmailSubject";

        /// <summary>
        /// Constant format string used by invitation activity
        /// </summary>
        public const string InvitationExportType = "Invitation.ExportType";

        /// <summary>
        /// Constant for role invitee
        /// </summary>
        public const string InviteeRole = "invitee";

        /// <summary>
        /// Constant used to describe that caching should be enabled when used in combination with an email resume link
        /// </summary>
        public const string CachingEnabled = "CachingEnabled";
        /// <summary>
        /// Constant used to decide whether to reget the OC content environment when using an email resume link
        /// </summary>
        public const string WEChanged = "WEChanged";
    }
}
