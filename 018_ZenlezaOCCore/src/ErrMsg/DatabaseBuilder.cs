/*
 * Error texts for building projects from a database. Fixed constants cover integrity and
 * reader-state problems, and factory methods append the offending value to a fixed prefix. The
 * class cannot be instantiated; every member is static or constant.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class DatabaseBuilder
    {
        public const string InvalidProjectIDType = "Data integrity error. The project ID was not an int.";
        public const string MultipleRoots = "DatabaseBuilder Error: Project integrity error. Project contains more that on root element.";
        public const string NoRoot = "DatabaseBuilder Error: Project integrity error. Project does not contain a root workflow element.";
        public const string AlreadyInitialized = "The ProjectReader object has already been initialized.";
        public const string NotInitialized = "The ProjectReader object has not been initialized.";
        public const string EntityNotStored = "DatabaseBuilder Error: StoreEntity() error - entity has not been marked as saved.";

        private DatabaseBuilder()
        {
        }

        /// <summary>
        /// String concatenation calls ToString on the value, so 42 gives '...invalid project id:
        /// 42'. A null value appends nothing, leaving the text ending in 'id: '.
        /// </summary>
        public static string InvalidProjectID(object projectID)
        {
            return "DatabaseBuilder Error: Trying to load a project with invalid project id: " + projectID;
        }

        /// <summary>
        /// The id parameters here and below are typed object, so int, Guid or any other key type is
        /// reported the same way.
        /// </summary>
        public static string InvalidPhaseID(object phaseID)
        {
            return "DatabaseBuilder Error: Trying to get a phase with invalid phase id: " + phaseID;
        }

        public static string InvalidActivitySetID(object id)
        {
            return "DatabaseBuilder Error: Trying to get an activity with invalid id: " + id;
        }

        public static string InvalidActivityID(object id)
        {
            return "DatabaseBuilder Error: Trying to get an activity with invalid id: " + id;
        }

        public static string InvalidActionID(object id)
        {
            return "DataseBuilder Error: Trying to get an action with invalid id: " + id;
        }

        public static string InvalidSource(string source)
        {
            return "Start project error: Invalid project source: " + source;
        }

        /// <summary>
        /// Name-based variants take strings, which are concatenated directly; a null name also
        /// appends nothing.
        /// </summary>
        public static string InvalidItemName(string name)
        {
            return "DatabaseBuilder Error: Error trying to get item. Invalid class name was passed: " + name;
        }

        public static string InvalidProjectName(string name)
        {
            return "DatabaseBuilder Error: Error loading project. Invalid project name: " + name;
        }
    }
}
