namespace Zenleza.OC.Core.ErrMsg
{
    /// <summary>
    /// This class lists error messages used for projects.
    /// </summary>
    static class Project
    {
        /// <summary>
        /// The project's conclusion issue collection hiss already been initialized.
        /// </summary>
        public const string ConclusionIssuesAlreadyInitialized =
            "Project Error: Trying to initialise the conclusion issue collection when it has already been initialised.";

        /// <summary>
        /// The project's conclusion issue collection has not been initialized.
        /// </summary>
        public const string ConclusionIssuesNull =
            "Project Error: Trying to initialise the project's conclusion issue collection to null.";

        /// <summary>
        /// The project's purpose colleciton has not been initialized.
        /// </summary>
        public const string ProjectPurposesNotInitialized =
            "Project Error: Project's purposes collection has not been initialised.";

        /// <summary>
        /// The project role collection has not been initialized.
        /// </summary>
        public const string ProjectRolesNotInitialized =
            "Project Error: Project's roles collection has not been initialized.";

        /// <summary>
        /// The root <see cref="System.Xml.XmlElement"/> was found to be null in combination with that the init handler was set.
        /// </summary>
        public const string NoRootInitHandler =
            "Project Error: Project's root element is null and no init handler has been set.";

        /// <summary>
        /// The project's purpose collection has already been initialized.
        /// </summary>
        public const string ProjectPurposesAlreadyInitialized =
            "Project Error: Trying to initialise the purpose collection when it has already been initialised.";

        /// <summary>
        /// The project's purpose collection has not been initialized.
        /// </summary>
        public const string ProjectPurposesNull =
            "Project Error: Trying to initialise the project's purpose collection to null.";
    }
}
