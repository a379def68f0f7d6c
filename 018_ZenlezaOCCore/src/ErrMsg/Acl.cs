/*
 * Message constants for errors while initialising an access control list, its entries and its
 * project. The private constructor prevents instances, so the members are used through the class
 * name.
 */
namespace Zenleza.OC.Core.ErrMsg
{
    class Acl
    {
        public const string EntriesInitialized = "Acl Error: Error initializing entries. Entries already initialized.";
        public const string EntriesNull = "Acl Error: Error initializing entries. Entries was null.";
        public const string NoInitEntriesHandler = "Acl Error: Error initializeing acl. No entries initialization handler.";
        public const string NoProjectInitHandler = "Acl Error: Project was not initialized and no OnInitProject handler was set.";
        public const string ProjectNull = "Acl Error: Project was initialized to nul.";

        private Acl()
        {
        }
    }
}
