using System.ComponentModel;
using System.Linq;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// A named flag of a project. Items refer to it through <see cref="PurposeRef"/>s and, by the
    /// purpose rules, are active only while their purposes are. Add and Remove switch the flag and
    /// make the project's items check their purposes again.
    /// </summary>
    public class Purpose : NamedEntity, IPurpose
    {
        private readonly EntityCollection _items = new EntityCollection();
        private bool _active;
        private IProject _owner;

        /// <summary>
        /// Sets the owner and adds this purpose to the project's purposes.
        /// </summary>
        public void InitNew(IProject owner)
        {
            _owner = owner;
            _owner.ProjectPurposes.Add(this);
            InitNew();
        }

        /// <summary>
        /// The owner can be set only once.
        /// </summary>
        public void InitProject(IProject owner)
        {
            if (_owner != null)
                throw new InitializationException(ErrMsg.Purpose.ProjectAlreadyInitialized);
            _owner = owner;
        }

        public IProject Owner
        {
            get
            {
                if (_owner == null)
                    throw new InitializationException(ErrMsg.Purpose.OwnerProjectNull);
                return _owner;
            }
        }

        /// <summary>
        /// The references of the items that carry this purpose.
        /// </summary>
        public EntityCollection Items
        {
            get { return _items; }
        }

        [PropertyInfo("Active", PropertyType.RunTime)]
        public bool Active
        {
            get { return _active; }
        }

        /// <summary>
        /// The database id of the purpose name; null while the purpose was never stored.
        /// </summary>
        public long? NameId { get; set; }

        /// <summary>
        /// Sets the stored state without raising events or checking items, for loading.
        /// </summary>
        internal void InitState(long? nameId, bool active)
        {
            NameId = nameId;
            _active = active;
        }

        /// <summary>
        /// Activates the purpose.
        /// </summary>
        public void Add()
        {
            SetActive(true);
        }

        /// <summary>
        /// Deactivates the purpose.
        /// </summary>
        public void Remove()
        {
            SetActive(false);
        }

        /// <summary>
        /// Resets every item that carries this purpose.
        /// </summary>
        public void Reset()
        {
            foreach (PurposeRef purposeRef in _items.Cast<PurposeRef>().ToList())
                purposeRef.Item.Reset();
        }

        public override void Delete()
        {
            foreach (PurposeRef purposeRef in _items.Cast<PurposeRef>().ToList())
                purposeRef.Delete();
            base.Delete();
        }

        /// <summary>
        /// A change of the flag is applied to the items that carry the purpose and to the items
        /// whose purpose rule is an expression, as that may name this purpose.
        /// </summary>
        private void SetActive(bool active)
        {
            if (_active == active)
                return;
            _active = active;
            OnPropertyChanged(new PropertyChangedEventArgs("Active"));

            if (_owner == null)
                return;
            foreach (IItemBase item in _owner.Subtree().ToList())
            {
                if (IsCarriedBy(item) || HasExpressionRule(item))
                    item.CheckPurposes();
            }
        }

        private bool IsCarriedBy(IItemBase item)
        {
            return item.Purposes.Cast<PurposeRef>().Any(p => ReferenceEquals(p.Purpose, this));
        }

        private static bool HasExpressionRule(IItemBase item)
        {
            string rule = item.PurposeRule;
            return !string.IsNullOrEmpty(rule) && !rule.Equals("AND", System.StringComparison.OrdinalIgnoreCase) &&
                   !rule.Equals("OR", System.StringComparison.OrdinalIgnoreCase);
        }

        [System.Obsolete("Use Purpose.NameId instead.")]
        public override object ID
        {
            get { return NameId; }
        }
    }
}
