/*
 * Holds an access list for a project. Its owner project and entry collection are either set
 * directly or fetched lazily on first read through the OnInitProject and OnInitEntries handlers.
 * Each lazy read throws if no handler is set or if the handler returns null. Target can be
 * assigned once, and CheckPermission returns NoMatch for any user and permission without
 * consulting the entries.
 */
using Zenleza.OC.Shared;


namespace Zenleza.OC.Core
{
    public class Acl : SimpleEntity, IAcl
    {
        private EntityCollection _entries;
        private IProject _owner;
        private object _target;

        public event InitProjectHandler OnInitProject;
        public event InitEntityCollectionHandler OnInitEntries;

        public void InitNew(IProject owner)
        {
            _owner = owner;
            // A new list starts with an empty collection, so a later InitEntries call on it
            // throws.
            _entries = new EntityCollection();
            InitNew();
        }

        public void InitProject(IProject owner)
        {
            _owner = owner;
        }

        public void Init(object id)
        {
            InitID(id);
        }

        public void InitEntries(EntityCollection entries)
        {
            // Only one collection is accepted; a second call, or a call after InitNew, throws
            // instead of replacing the collection.
            if (_entries != null)
                throw new InitializationException("Acl Error: Error initializing entries. Entries already initialized.");
            _entries = entries;
        }

        public IProject Owner
        {
            get
            {
                if (_owner == null)
                {
                    if (OnInitProject == null)
                        throw new InitializationException("Acl Error: Project was not initialized and no OnInitProject handler was set.");
                    // The handler receives this list and null. Its result is cached, so the
                    // handler runs only until it yields a non-null project.
                    _owner = OnInitProject(this, null);
                    if (_owner == null)
                        throw new InitializationException("Acl Error: Project was initialized to nul.");
                }
                return _owner;
            }
        }

        public EntityCollection Entries
        {
            get
            {
                if (_entries == null)
                {
                    if (OnInitEntries == null)
                        throw new OCException("Acl Error: Error initializeing acl. No entries initialization handler.");
                    _entries = OnInitEntries(this);
                    if (_entries == null)
                        throw new OCException("Acl Error: Error initializing entries. Entries was null.");
                }
                return _entries;
            }
        }

        public object Target
        {
            get
            {
                return _target;
            }
            set
            {
                // Assigning while the target is still null always succeeds, even when the value is
                // null again. Once a non-null value is stored, every later set throws.
                if (_target != null)
                    throw new OCException("Acl Error: Setting target when target already set.");
                _target = value;
            }
        }

        public SecurityResult CheckPermission(IOCUser user, string permission)
        {
            return SecurityResult.NoMatch;
        }
    }
}
