/*
 * Models one node in a tree of planning items owned by a project and drives its lifecycle: Create,
 * Start, StartInterview, CloseInterview, Close, Reopen, Reset, Activate and Deactivate. These
 * steps spread up to parents, down to children and across to successors. Each lifecycle step goes
 * through FireEvent, which raises the named event on the execution context and then runs the
 * item's own scripts and any propagated ancestor scripts. The query properties CanStart,
 * CanStartInterview, CanClose and IsEffectivelyActive compute a default and then let handlers
 * overwrite it through QueryEventArgs.Response. Interview work goes through an InterviewBridge
 * cached in _bridge, whose session string is kept in DynamicData. Owner, parent and the reference
 * collections must be set through InitNew, or through Init, InitOwner and the internal setters,
 * before the throwing getters are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Zenleza.OC.Core.Builders;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Eventing;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Logging;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core
{
    using System.Diagnostics.CodeAnalysis;
    using Zenleza.OC.Interview;


    /// <summary>
    /// Abstract base for every item kind; subclasses supply ClassName and the child type through
    /// NewChildItem, and may override the virtual lifecycle methods and On* hooks.
    /// </summary>
    public abstract class ItemBase : DataEntity, IItemBase
    {
        /// <summary>
        /// Never null after construction: a null context is replaced by
        /// NullExecutionContext.Instance, and DetachExecutionContext switches back to that
        /// instance.
        /// </summary>
        protected IOcExecutionContext _executionContext;

        #region Auto Generated properties
        private IAcl _acl = null;
        private bool _active = false;
        private bool? _autoCloseIfPossible = null;
        /// <summary>
        /// Cached interview bridge, built lazily by GetInterviewBridge and dropped on context
        /// detach, DoReset and ResetInterviewSession so the next use rebuilds it from
        /// InterviewSession.
        /// </summary>
        private InterviewBridge _bridge = null;
        private NamedEntityCollection _children = null;
        private string _customProperties = null;
        private IProject _owner = null;
        private IItemBase _parent = null;
        private bool _planningComplete = false;
        private EntityCollection _predecessorRefs = null;
        private EntityCollection _purposeRefs = null;
        private string _purposeRule = null;
        /// <summary>
        /// Filled on the first ExecuteScript(eventName, ref args) call and reused for every later
        /// call; nothing in this class clears it.
        /// </summary>
        private List<IScriptExecuter> _scriptExecutersCache = null;
        private ScriptReferenceCollection _scriptRef = null;
        private int _sortOrder = 0;
        private int _status = 0;
        private EntityCollection _successorRefs = null;
        private string _planningRef = null;
        /// <summary>
        /// Created lazily by CustomData over StaticData; _customDataSyncRoot guards that creation
        /// so only one dictionary is ever stored.
        /// </summary>
        private IDictionary<string, string> _customData = null;
        private readonly Object _customDataSyncRoot = new Object();
        private Guid? _itemGuid = null;
        #endregion

        public abstract string ClassName { get; }

        /// <summary>
        /// Factory used by CreateChildItem; each subclass decides which concrete item type its
        /// children are.
        /// </summary>
        internal abstract ItemBase NewChildItem();

        internal ItemBase()
            : this(null)
        {
        }

        internal ItemBase(IOcExecutionContext executionContext)
            : this(executionContext, null)
        {
        }

        /// <summary>
        /// All constructors end here; the script reference collection is created empty and watched
        /// for changes.
        /// </summary>
        internal ItemBase(IOcExecutionContext executionContext, bool? autoCloseIfPossible)
        {
            // The null-object context keeps later calls such as ExecutionContext.Events and
            // Services from needing null checks.
            AttachExecutionContext(executionContext ?? NullExecutionContext.Instance);

            _autoCloseIfPossible = autoCloseIfPossible;
            _scriptRef = new ScriptReferenceCollection();
            // Changes to the script list are reported as a PropertyChanged for "ScriptRef".
            _scriptRef.OnChange += ScriptRefOnChange;
            
        }

        /// <summary>
        /// Fires the OnCanStartInterview if this instance could not start the interview before, but can now as seen by ChangeMonitor
        /// Fires OnCanStartInterviewRevoked if this instance could start the interview before but can't now as seen by ChangeMonitor
        /// </summary>
        private void BeforeContextDispose(object sender, EventArgs e)
        {
            // Any other kind of change monitor, or none, makes this handler do nothing.
            var changeMonitor = ChangeMonitor as Oc52ItembaseChangeMonitor;
            if (changeMonitor == null)
                return;

            // The events fire on old false to present true (OnCanStartInterview) and on old true
            // to present false (OnCanStartInterviewRevoked).
            bool presentCanStartInterview = changeMonitor.PresentCanStartInterview;
            bool oldCanStartInterview = changeMonitor.OldCanStartInterview;

            if (!oldCanStartInterview && presentCanStartInterview)
                OnCanStartInterview();
            if (oldCanStartInterview && !presentCanStartInterview)
                OnCanStartInterviewRevoked();
        }

        /// <summary>
        /// Stores the context and, for a real context only, subscribes to its BeforeDispose and
        /// Disposed so the item reports interview-start changes and detaches itself when the
        /// context ends.
        /// </summary>
        public void AttachExecutionContext(IOcExecutionContext context)
        {
            _executionContext = context;

            if (!ReferenceEquals(context, NullExecutionContext.Instance))
            {
                _executionContext.BeforeDispose += BeforeContextDispose;
                _executionContext.Disposed += ContextDispose;
            }

        }

        /// <summary>
        /// Disposed handler: the item falls back to the null context once the real one is gone.
        /// </summary>
        private void ContextDispose(object sender, EventArgs e)
        {
            DetachExecutionContext();
        }

        /// <summary>
        /// Undoes AttachExecutionContext; a second call is a no-op because the stored context is
        /// then the null instance.
        /// </summary>
        public void DetachExecutionContext()
        {
            if (!ReferenceEquals(_executionContext, NullExecutionContext.Instance))
            {
                _executionContext.Disposed -= ContextDispose;
                _executionContext.BeforeDispose -= BeforeContextDispose;

                // The bridge belongs to the context's lifetime, so the next interview call builds
                // a fresh one from the persisted InterviewSession string.
                ClearTransientInterviewSession();

                // Passing the null instance stores it without subscribing to anything.
                AttachExecutionContext(NullExecutionContext.Instance);
            }
        }

        private void ClearTransientInterviewSession()
        {
            _bridge = null;
        }

        private void ScriptRefOnChange(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("ScriptRef"));
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value does not
        /// change.
        /// </summary>
        public Guid? ItemGuid
        {
            get
            {
                return _itemGuid;
            }
            internal set
            {
                _itemGuid = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ItemGuid"));
            }
        }

        /// <summary>
        /// Provides access to the Name:Value dictionary for subclass-specific data that is available to a scripting engine.
        /// </summary>
        /// <remarks>
        /// Keys of up to 255 characters in length and values of arbitrary length may be stored, as long
        /// as the total character count for the entire structure (including both keys and values) does not
        /// exceed about 2000 characters (exact limit depends on the database metadata and is stored
        /// independently for each item type).
        /// </remarks>
        public IDictionary<string, string> CustomData
        {
            // Returns null while StaticData is null; otherwise the first caller builds a
            // CustomDataDictionary over StaticData and later callers get that same instance.
            get
            {
                if (_customData == null)
                {
                    if (StaticData == null)
                        return null;
                    // Double-checked locking: the second null test inside the lock stops two
                    // threads that both passed the outer test from each creating a dictionary.
                    lock (_customDataSyncRoot)
                    {
                        if (_customData == null)
                        {
                            _customData = new CustomDataDictionary(StaticData);
                        }
                    }
                }
                return _customData;
            }
        }

        public virtual IOcExecutionContext ExecutionContext
        {
            get { return _executionContext; }
        }

        /// <summary>
        /// Design-time tri-state flag; null means no value was set for this item.
        /// </summary>
        [PropertyInfoAttribute("AutoCloseIfPossible", PropertyType.DesignTime)]
        public virtual bool? AutoCloseIfPossible
        {
            get
            {
                return _autoCloseIfPossible;
            }
            set
            {
                // Same value means no PropertyChanged; null compared with null counts as equal
                // here.
                if(_autoCloseIfPossible == value)
                    return;

                _autoCloseIfPossible = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AutoCloseIfPossible"));
            }
        }

        /// <summary>
        /// Status values are compared with &lt; and &gt;, so the code relies on ItemBaseStatus
        /// constants being ordered from Undefined through Defined and the running states to
        /// FinishedCertain.
        /// </summary>
        [PropertyInfoAttribute("Status", PropertyType.RunTime)]
        public virtual int Status
        {
            get
            {
                return _status;
            }

            // Every assignment raises PropertyChanged; lifecycle code goes through SetStatus,
            // which uses this setter.
            internal set
            {
                _status = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Status"));
            }
        }

        [PropertyInfoAttribute("SortOrder", PropertyType.DesignTime)]
        public virtual int SortOrder
        {
            get
            {
                return _sortOrder;
            }
            set
            {
                _sortOrder = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SortOrder"));
            }
        }

        [PropertyInfoAttribute("CustomProperties", PropertyType.DesignTime)]
        public virtual string CustomProperties
        {
            get
            {
                return _customProperties;
            }
            set
            {
                _customProperties = value;
                OnPropertyChanged(new PropertyChangedEventArgs("CustomProperties"));
            }
        }

        /// <summary>
        /// Throws InitializationException until InitNew or InitOwner has supplied a project.
        /// </summary>
        public virtual IProject Owner
        {
            get
            {
                if (_owner == null)
                    throw new InitializationException("Item Error: Error getting item owner. Initialized value was null.");
                return _owner;
            }
        }

        public virtual IList<ScriptReference> Scripts
        {
            get { return _scriptRef; }
        }

        [PropertyInfoAttribute("PurposeRule", PropertyType.DesignTime)]
        public virtual string PurposeRule
        {
            get
            {
                return _purposeRule;
            }
            set
            {
                _purposeRule = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PurposeRule"));
            }
        }

        [PropertyInfoAttribute("PlanningRef", PropertyType.DesignTime)]
        public virtual string PlanningRef
        {
            get
            {
                return _planningRef;
            }
            set
            {
                _planningRef = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PlanningRef"));
            }
        }

        /// <summary>
        /// Uses a fresh cache per read, so repeated reads recompute the whole subtree.
        /// </summary>
        public virtual bool IsEffectivelyActive
        {
            get { return IsEffectivelyActiveCached(new Dictionary<IItemBase, bool>()); }
        }

        /// <summary>
        /// True only when every item from AncestorsAndSelf() is Active and the item has no children
        /// or at least one effectively active child; a query handler may then change the answer.
        /// For example, an active parent whose two children are both inactive returns false. The
        /// shared cache stops sibling and parent calls from re-evaluating a subtree within one
        /// query.
        /// </summary>
        public virtual bool IsEffectivelyActiveCached(IDictionary<IItemBase, bool> resultCache)
        {
            bool result;
            if (!resultCache.TryGetValue(this, out result))
            {
                result = this.AncestorsAndSelf().All(a => a.Active) &&
                         (Children == null ||
                          Children.Count == 0 ||
                          Children.Cast<IItemBase>().Any(i => i.IsEffectivelyActiveCached(resultCache)));

                var qea = new QueryEventArgs { Response = result };
                OnQueryIsEffectivelyActive(qea);
                result = qea.Response;
                // Add throws if the key is already present, so the cached value is written only
                // once per item per query.
                resultCache.Add(this, result);
            }
            return result;
        }

        [PropertyInfoAttribute("Active", PropertyType.RunTime)]
        public virtual bool Active
        {
            get
            {
                return _active;
            }
            internal set
            {
                _active = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Active"));
            }
        }

        /// <summary>
        /// The base getter throws while unset; the null tests made by callers only matter for
        /// overrides that return null.
        /// </summary>
        public virtual IItemBase Parent
        {
            get
            {
                if (_parent == null)
                    throw new OCException("Item Error: Parent initialized to null. Parent must be defined.");
                return _parent;
            }
            internal set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Throws until InitNew or the internal setter has supplied a collection; Delete reads it
        /// to remove links.
        /// </summary>
        public virtual EntityCollection Predecessors
        {
            get
            {
                if (_predecessorRefs == null)
                    throw new OCException("Item Error: Predecessors initialised to null. Predecessors must be defined.");
                return _predecessorRefs;
            }
            internal set
            {
                _predecessorRefs = value;
            }
        }

        public virtual EntityCollection Successors
        {
            get
            {
                if (_successorRefs == null)
                    throw new OCException("Item Error: Successors initialised to null. Successors must be defined.");
                return _successorRefs;
            }
            internal set
            {
                _successorRefs = value;
            }
        }

        [PropertyInfoAttribute("PlanningComplete", PropertyType.RunTime)]
        public virtual bool IsPlanningComplete
        {
            get
            {
                return _planningComplete;
            }
            set
            {
                _planningComplete = value;
                OnPropertyChanged(new PropertyChangedEventArgs("PlanningComplete"));
            }
        }

        /// <summary>
        /// The internal setter raises PropertyChanged, unlike the Parent, Predecessors, Successors
        /// and Purposes setters.
        /// </summary>
        public virtual NamedEntityCollection Children
        {
            get
            {
                if (_children == null)
                    throw new OCException("Item Error: Children initialized to null. Children must be defined.");
                return _children;
            }
            internal set
            {
                _children = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Children"));
            }
        }

        #region CanStart
        /// <summary>
        /// Default is true when the item has no unfinished interview and CanStartInterview holds;
        /// OnQueryCanStart handlers then decide the final value.
        /// </summary>
        public bool CanStart
        {
            get
            {

                bool result = !this.HasUnfinishedInterview() && this.CanStartInterview;

                var qsa = new QueryEventArgs { Response = result };
                OnQueryCanStart(qsa);
                return qsa.Response;
            }
        }
        #endregion

        #region CanStartInterview
        /// <summary>
        /// Requires a defined status, effective activity, no unfinished predecessors and a
        /// startable parent; because Parent.CanStart calls back into the parent's
        /// CanStartInterview, the check climbs the whole ancestor chain.
        /// </summary>
        public bool CanStartInterview
        {
            get
            {
                
                // One cache per evaluation; the ancestor checks reached through Parent.CanStart
                // build their own.
                var cache = new Dictionary<IItemBase, bool>();
                
                bool result = this.Status != ItemBaseStatus.Undefined && 
                              this.IsEffectivelyActiveCached(cache) && 
                              !this.HasUnfinishedPredecessors() && 
                              (this.Parent == null || this.Parent.CanStart);

                var qsa = new QueryEventArgs { Response = result };
                OnQueryCanStartInterview(qsa);
                return qsa.Response;
            }
        }
        #endregion

        public EntityCollection Purposes
        {
            get
            {
                if (_purposeRefs == null)
                    throw new OCException("Item Error: Purposes initialised to null. Purposes must be defined.");
                return _purposeRefs;
            }
            internal set
            {
                _purposeRefs = value;
            }
        }

        /// <summary>
        /// Setting a new ACL deletes the previous one first and points the new one back at this
        /// item before reporting the change.
        /// </summary>
        public IAcl Acl
        {
            get
            {
                // Null while no ACL was set; the writers and editors test for that.
                return _acl;
            }
            set
            {
                //Check if allready defined
                if (_acl != null)
                    _acl.Delete();
                _acl = value;
                _acl.Target = this;
                OnPropertyChanged(new PropertyChangedEventArgs("Acl"));
            }
        }
        #region Interview

        /// <summary>
        /// Null when the item has no interview; otherwise the session object from the bridge, which
        /// is created on first use.
        /// </summary>
        public IInterviewSession Interview
        {
            get
            {
                if (!this.HasInterview())
                {
                    return null;
                }
                else
                {
                    return this.InitInterviewBridge().InterviewImplementation;
                }
            }
        }

        /// <summary>
        /// Persisted interview state lives in DynamicData under the key "InterviewSession"; a
        /// missing key reads as null.
        /// </summary>
        internal string InterviewSession
        {
            get
            {
                string result;
                return DynamicData.TryGetValue("InterviewSession", out result) ? result : null;
            }
            set
            {
                // Setting null stores a null value under the key rather than removing it.
                if (DynamicData.ContainsKey("InterviewSession"))
                    DynamicData["InterviewSession"] = value;
                else
                    DynamicData.Add("InterviewSession", value);

                OnPropertyChanged(new PropertyChangedEventArgs("InterviewSession"));
            }
        }
        #endregion Inverview

        /// <summary>
        /// Will return true if any non hiddenpages have been rendered. Will not work with keep in step
        /// </summary>
        /// <remarks>
        /// It is not possible to determine whether keep in step pages have been rendered or not.
        /// Use this property from the stop planning items construction script. As a rule it is really bad to
        /// have a construction script on the stop planning item, but this is the usecase.
        /// </remarks>
        public bool InterviewHasNonHiddenPages { get { return this._bridge.InterviewHasNonHiddenPages; } }

        /// <summary>
        /// Wires a fresh item into the tree: it checks that the parent belongs to the same project,
        /// resets state to status 0 and active, creates empty collections, and runs the
        /// parameterless InitNew.
        /// </summary>
        public void InitNew(IProject owner, IItemBase parent)
        {
            if (parent != null && !ReferenceEquals(parent.Owner, owner))
                throw new InitializationException("Item Error: Error tryig to initialize a new item. Parent's owner is not equal to ownere.");

            _owner = owner;
            _parent = parent;
            _status = 0;
            _active = true;
            _children = new NamedEntityCollection();
            _purposeRefs = new EntityCollection();
            _predecessorRefs = new EntityCollection();
            _successorRefs = new EntityCollection();

            InitNew();

            // Added to the parent's children last, so the parent only ever sees a fully
            // initialized item.
            if (parent != null)
                parent.Children.Add(this);
        }

        /// <summary>
        /// The source must be an ItemBase or the cast throws; links to purposes, predecessors and
        /// successors, the ACL, owner and parent are not copied.
        /// </summary>
        public override void CopyFrom(INamedEntity source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            base.CopyFrom(source);
            var item = (ItemBase) source;

            Active = item.Active;

            // Status is not taken from the source: every copy starts as Defined.
            SetStatus(ItemBaseStatus.Defined);

            IsPlanningComplete = item.IsPlanningComplete;
            PurposeRule = item.PurposeRule;
            PlanningRef = item.PlanningRef;

            // A new collection is built from the source's list, so later edits to one item's
            // scripts do not touch the other's collection.
            _scriptRef = new ScriptReferenceCollection(item.Scripts);
            CustomProperties = item.CustomProperties;
            SortOrder = item.SortOrder;

            // Each source child becomes a new child of this item, copied recursively, so a whole
            // subtree is duplicated.
            foreach (ItemBase child in item.Children)
            {
                IItemBase i = CreateChildItem();
                i.CopyFrom(child);
            }
            
        }

        /// <summary>
        /// Marks the item Defined once: ancestors are created first, then this item fires OnCreate,
        /// then each child is created.
        /// </summary>
        public virtual void Create()
        {
            if (Status > ItemBaseStatus.Undefined)
                return;

            var parent = Parent;
            if (parent != null)
                parent.Create();

            // Creating the parent also creates its children, this item among them, so the status
            // is checked again to keep OnCreate from firing twice.
            if (Status > ItemBaseStatus.Undefined)
                return;

            SetStatus(ItemBaseStatus.Defined);
            OnCreate();

            // The children are snapshotted with ToList so OnCreate or child creation can change
            // Children without breaking the loop.
            var items = this.Children.Cast<IItemBase>()
                .ToList();
            items.ForEach(item =>
            {
                item.Create();
            });
        }

        /// <summary>
        /// Does nothing for items already running or finished, or when CanStart is false; otherwise
        /// it starts the parent first so a child never runs under a stopped parent.
        /// </summary>
        public virtual void Start()
        {
            if (Status >= ItemBaseStatus.Running)
                return;

            if (!this.CanStart)
                return;

            if (Status < ItemBaseStatus.Running && Parent != null)
                Parent.Start();

            int oldStatus = Status;
            SetStatus(ItemBaseStatus.Running);

            // OnStartRunning fires only on a transition from a stopped status, not when going from
            // RunningInterview to Running.
            if (ItemBaseStatus.IsStoppedStatus(oldStatus))
                OnStartRunning();

            OnStart();

            // An item with no open, effectively active children closes at once; for example a leaf
            // with no children has CanClose true and finishes right after OnStart unless a handler
            // answers false.
            if (CanClose)
                Close();
        }

        /// <summary>
        /// An empty rule means "OR"; the rule is upper-cased with the invariant culture, so "and"
        /// selects the AND branch. Any other text is treated as an expression for
        /// EvaluatePurposeRule.
        /// </summary>
        public void CheckPurposes()
        {

            var rule = !string.IsNullOrEmpty(PurposeRule)
                            ? PurposeRule.ToUpper(CultureInfo.InvariantCulture)
                            : "OR";

            switch (rule)
            {
                case "AND":
                    CheckPurposesAndRule();
                    break;
                case "OR":
                    CheckPurposesOrRule();
                    break;
                default:
                    try
                    {
                        //Parse and use purpose rule.
                        var purposeRuleOk = this.EvaluatePurposeRule(rule);
                        // Only a change of state triggers Activate or Deactivate, so a true rule
                        // on an active item and a false rule on an inactive one do nothing.
                        bool currentActive = Active;

                        if (purposeRuleOk && !currentActive)
                            Activate();
                        else if (!purposeRuleOk)
                        {
                            if (currentActive)
                                Deactivate();
                        }
                    }
                    catch (PurposeRuleException p)
                    {
                        string errorText = "Could not parse purpose rule: \"";
                        errorText += PurposeRule;
                        errorText += "\" Item type: ";
                        errorText += ToString();
                        errorText += " Item ID: ";
                        errorText += ActivityId;
                        errorText += ". Parse error: ";
                        errorText += p.Message;
                        throw new OCException(errorText, p);
                    }
                    break;
            }
        }

        /// <summary>
        /// No-op when already inactive. Active is cleared before OnDeactivate so handlers see the
        /// new state.
        /// </summary>
        public void Deactivate()
        {
            if (!Active)
                return;

            Active = false;
            OnDeactivate();

            // A running parent is given a chance to close, because CanClose only counts
            // effectively active children and this one may have been the last blocker.
            var parent = Parent;
            if (parent != null && parent.Status == ItemBaseStatus.Running)
                parent.Close();
        }

        /// <summary>
        /// Reopens the item and makes the successors open too.
        /// If the item has a script associated, items with this script should also be reopened.
        /// </summary>
        public void Activate()
        {
            if (Active)
                return;

            // Active is set before OnActivate, so handlers and the later Reopen calls see this
            // item as active.
            Active = true;
            OnActivate();

            if (Status != ItemBaseStatus.FinishedCertain) // If already closed/finished, don't undo that action or reset successors
            {
                ResetSuccessors();

                // Reopen all ancestors - they might just have been finished
                // If this item is finished, then that is no longer true.
                for (IItemBase ancestor = Parent; ancestor != null; ancestor = ancestor.Parent)
                    ancestor.Reopen();
            }
        }

        /// <summary>
        /// Defined or Undefined items are skipped unless planning is complete. For example, a
        /// Defined item with planning complete skips DoReset, which returns at once for that
        /// status, but still resets its successors.
        /// </summary>
        public virtual void Reset()
        {
            if (Status == ItemBaseStatus.Defined || Status == ItemBaseStatus.Undefined)
            {
                if (!IsPlanningComplete)
                    return;
            }

            DoReset();
            ResetSuccessors();
        }

        /// <summary>
        /// Reopens the item if not already open. If the status changes from closed to open, children and parent are also updated.
        /// </summary>
        /// <remarks>
        /// Use Reopen() if you need to evaluate purpose conditions, predecessor conditions, script conditions etc.
        /// </remarks>
        public virtual void Reopen()
        {
            if (Status != ItemBaseStatus.FinishedCertain)
                return;

            if (CanClose)
                return;

            int oldStatus = Status;
            SetStatus(ItemBaseStatus.Running);

            // OnStartRunning fires only when the old status counts as stopped.
            if (ItemBaseStatus.IsStoppedStatus(oldStatus))
                OnStartRunning();

            OnReopen();
            ResetSuccessors();

            ReopenParent();
        }

        /// <summary>
        /// The parent is captured before any status change and used both to start the parent ahead
        /// of this item and to try to close it afterwards, so closing cascades upward.
        /// </summary>
        public virtual void Close()
        {
            var currentParent = Parent;

            if (!CanClose)
                return;

            if (Status == ItemBaseStatus.FinishedCertain)
                return;

            // Starting the parent first keeps a child from finishing under a parent that never
            // ran.
            if (currentParent != null)
                currentParent.Start();

            // A Defined item that cannot start stays Defined instead of jumping straight to
            // finished.
            if (Status == ItemBaseStatus.Defined && !CanStart)
                return;

            int oldStatus = Status;
            SetStatus(ItemBaseStatus.FinishedCertain);

            OnClose();

            // OnStopRunning fires only if the old status counted as running, so a Defined item
            // closing directly raises OnClose only.
            if (ItemBaseStatus.IsRunningStatus(oldStatus))
                OnStopRunning();

            if (currentParent != null)
                currentParent.Close();
        }

        #region CanClose
        /// <summary>
        /// True when no child is both not closed and effectively active; an item without children
        /// can always close unless an OnQueryCanClose handler answers false.
        /// </summary>
        public bool CanClose
        {
            get
            {
                // Does every child that is effective *and* not closed also have a close condition that evaluates to 'true' and not 'undefined'?
                var effectivelyActiveCache = new Dictionary<IItemBase, bool>();
                // One cache is shared across all children so common subtrees are evaluated once
                // per query.
                bool canClose = !(from IItemBase c in Children
                                  where !c.IsClosed() && c.IsEffectivelyActiveCached(effectivelyActiveCache)
                                  select c).Any();

                var qca = new QueryEventArgs { Response = canClose };
                OnQueryCanClose(qca);
                return qca.Response;
            }
        }
        #endregion

        /// <summary>
        /// Acts only on Undefined or Defined items, and starts the parent first. Without a
        /// PlanningRef the item just starts; otherwise it enters RunningInterview when
        /// CanStartInterview allows.
        /// </summary>
        public virtual void StartInterview()
        {
            if (Status > ItemBaseStatus.Defined)
                return;

            Parent.Start();

            if (string.IsNullOrEmpty(PlanningRef))
                Start();
            else if (this.CanStartInterview)
            {
                int oldStatus = Status;
                SetStatus(ItemBaseStatus.RunningInterview);

                if (ItemBaseStatus.IsStoppedStatus(oldStatus))
                    OnStartRunning();

                OnInterviewStart();

            }
        }

        /// <summary>
        /// Closes the interview, sets planning complete to true.
        /// Also gives purposes and starts item if it can.
        /// </summary>
        public virtual void CloseInterview()
        {
            // Only an item in RunningInterview whose interview may still be started is closed;
            // otherwise nothing happens and planning stays incomplete.
            if (Status != ItemBaseStatus.RunningInterview)
                return;

            if (!CanStartInterview)
                return;

            IsPlanningComplete = true;

            // Handlers receive the cached bridge, or a newly built one when none is cached.
            OnInterviewFinished(new InterviewEventArgs { InterviewBridge = GetInterviewBridge() });

            if (CanStart)
                Start();
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        public override void Delete()
        {
            if (!(this is Project))
            {
                // ToList snapshots each collection because deleting a reference takes it out of
                // the collection being walked.
                foreach (IPredecessorRef predecessor in Successors.Cast<IPredecessorRef>().ToList())
                    predecessor.Delete();
                foreach (IPredecessorRef successor in Predecessors.Cast<IPredecessorRef>().ToList())
                    successor.Delete();
                foreach (PurposeRef purpose in Purposes.Cast<PurposeRef>().ToList())
                    purpose.Delete();
                foreach (ItemBase child in Children)
                    child.Delete();
            }

            base.Delete();
        }

        /// <summary>
        /// Creates a child of the subclass's child type, attaches it with this item's owner, then
        /// calls Reopen so a finished item that now has an open child runs again.
        /// </summary>
        public IItemBase CreateChildItem()
        {
            IItemBase item = NewChildItem();
            item.InitNew(Owner, this);

            Reopen();

            return item;
        }

        /// <summary>
        /// Adding a purpose that is already linked, matched by reference, does nothing; the rule
        /// evaluation is left to CheckPurposes.
        /// </summary>
        public void AddPurpose(IPurpose purpose)
        {
            if (purpose == null)
                throw new ArgumentNullException("purpose");

            EntityCollection entity = Purposes;
            foreach (PurposeRef p in entity)
                if (ReferenceEquals(p.Purpose, purpose)) // Already has reference to that purpose
                    return;

            CreatePurposeRef(purpose);
        }

        /// <summary>
        /// Finds a link to the purpose by reference, keeping the last match, and deletes it after
        /// the loop so the collection is not changed while enumerated.
        /// </summary>
        public void RemovePurpose(IPurpose purpose)
        {
            if (purpose == null)
                throw new ArgumentNullException("purpose");

            PurposeRef purposeRef = null;

            foreach (PurposeRef p in Purposes)
            {
                if (ReferenceEquals(p.Purpose, purpose))
                    purposeRef = p;
            }

            if (purposeRef != null)
                purposeRef.Delete();
        }

        /// <summary>
        /// Writes interview information into the given XML element; items without a PlanningRef add
        /// nothing. The tracing region is disposed when the method leaves, including on the thrown
        /// exception.
        /// </summary>
        public void GetInterviewInfo(XmlElement rootNode)
        {
            using (ITraceSourceProxy source = Tracing.GetSourceRegion("ItemBase.GetInterviewInfo"))
            {
                if (rootNode == null)
                {
                    throw new ArgumentNullException("RootNode");
                }
                if (string.IsNullOrEmpty(PlanningRef))
                {
                    return;
                }
                InterviewBridge bridge = GetInterviewBridge();
                bridge.GetInterviewInfo(rootNode);
            }
        }

        /// <summary>
        /// Starts the interview if possible, lets OnInterviewPage handlers swap the bridge, renders
        /// the page and saves the bridge's session string to InterviewSession.
        /// </summary>
        public XmlNode GetInterviewPage(int pageNo, bool readOnly)
        {
            StartInterview();

            if (string.IsNullOrEmpty(PlanningRef))
                return null;

            IInterviewBridge bridge = InitInterviewBridge();

            var newArgs = new InterviewPageEventArgs { PageNo = pageNo, InterviewBridge = bridge };

            OnInterviewPage(newArgs);
            // If a handler kept the same bridge it is fetched again through InitInterviewBridge,
            // so a cache cleared by a handler, for example through ResetInterviewSession, yields a
            // fresh bridge.
            bridge = ReferenceEquals(newArgs.InterviewBridge, bridge)
                         ? InitInterviewBridge()
                         : newArgs.InterviewBridge;

            var interviewPage = bridge.GetInterviewPage(pageNo, readOnly);

            SetItemInterviewSession(bridge.Session);

            return interviewPage;
        }

        /// <summary>
        /// Executes the answer events, sets the interviewSession dynamic data
        /// If the statecontroller is changed, it also enables its success events.
        /// </summary>
        /// <param name="answers"></param>
        /// <returns></returns>
        public int SetInterviewAnswers(String answers)
        {
            // If answers are set while item is finished, the item is reset
            if (Status == ItemBaseStatus.FinishedCertain || Status == ItemBaseStatus.Running)
                Reset();

            // If answers are set while item is defined, non-running, the item is set to 'running'.
            StartInterview();

            // A return of -1 covers both these early exits and a finished interview reported by
            // the bridge.
            if (Status < ItemBaseStatus.RunningInterview)
                return -1;

            if (string.IsNullOrEmpty(PlanningRef))
                return -1;

            int lastPageNo;
            IInterviewBridge bridge = InitInterviewBridge();
            
            // Fire item on Answer Event
            var newArgs = new InterviewAnswerEventArgs() { Answers = answers, InterviewBridge = bridge };
            OnInterviewAnswer(newArgs);
            // Unlike GetInterviewPage, any bridge left in the event arguments is used directly.
            bridge = newArgs.InterviewBridge;

            // Fire surveyOnAnswer event
            var scResult = bridge.SetInterviewAnswers(answers, out lastPageNo, Owner);

            SetItemInterviewSession(bridge.Session);

            // A true result from the bridge resets successors whose links ask for nested reset.
            if (scResult)
                ResetSuccessors();

            // Fire item on Answered Event
            OnInterviewAnswered(newArgs);

            // -1 means interview is finished
            if (lastPageNo == -1)
            {
                InterviewResult(bridge);
            }

            return lastPageNo;
        }

        /// <summary>
        /// Items for which IsScriptPlaceholderItem is true skip the interview and just try to start
        /// and close. Other items try to auto-close their interview session and, on success,
        /// process its result.
        /// </summary>
        public void AttemptAutocloseInterview()
        {
            if (this.IsScriptPlaceholderItem())
            {
                // get all validation state.
                bool orginalState = Active;

                // force item it to be effectively active
                _active = true;

                // Can we start ... and close / or just validate the rules
                if (this.CanStartInterview)
                {
                    this.Start();
                    this.Close();
                }

                _active = orginalState;

                return;
            }

            StartInterview();

            if (Status < ItemBaseStatus.RunningInterview)
                return;

            if (string.IsNullOrEmpty(PlanningRef))
                return;

            var bridge = InitInterviewBridge();
            var session = bridge.InterviewImplementation;

            // Attempt to close and execute Datavalidation event
            if (session.AttemptAutoClose())
                InterviewResult(bridge);
        }

        #region Clone (duplicate)
        /// <summary>
        /// Clones an existing item as an immediate child of this items parent.
        /// </summary>
        /// <returns>The cloned item</returns>
        public IItemBase Clone()
        {
            if (Parent == null)
                throw new OCException("ItemBase Error: Cannot clone a project object");

            var item = Parent.CreateChildItem();
            item.CopyFrom(this);
            return item;
        }

        /// <summary>
        /// The new parent must be of exactly the same runtime type as the current parent, otherwise
        /// ArgumentException is thrown.
        /// </summary>
        public IItemBase Clone(IItemBase newParent)
        {
            if (newParent.GetType() != Parent.GetType())
                throw new ArgumentException("Item Error: Trying to pass a parent object of the wrong class.");

            var item = newParent.CreateChildItem();
            item.CopyFrom(this);
            return item;
        }
        #endregion

        /// <summary>
        /// Forgets persisted and cached interview state; the next bridge starts without a stored
        /// session.
        /// </summary>
        public void ResetInterviewSession()
        {
            InterviewSession = null;
            _bridge = null;
        }

        public XmlNode GetFollowingInterviewPage(int pageNo, bool readOnly, XmlDocument xmlDocument)
        {
            // Delegates to the current interview session object from Interview.
            IInterviewSession session = Interview;
            return session.GetFollowingInterviewPage(pageNo, readOnly);
        }

        public XmlNode GetPreviousInterviewPage(int pageNo, bool readOnly, XmlDocument xmlDocument)
        {
            IInterviewSession session = Interview;
            return session.GetPreviousInterviewPage(pageNo, readOnly);
        }

        /// <summary>
        /// Creates a purpose ref and defines its purpose and this parent.
        /// </summary>
        /// <remarks>
        /// The creation of this purpose ref may cause the purpose rule to make the item non-active.
        /// The execution of this method will only take the purpose, not the result of the purpose
        /// rule evaluation into consideration.
        /// </remarks>
        /// <param name="purpose"></param>
        /// <returns></returns>
        internal virtual PurposeRef CreatePurposeRef(IPurpose purpose)
        {
            PurposeRef purposeRef = new PurposeRef();
            purposeRef.InitNew(purpose, this);
            return purposeRef;
        }

        #region Internal usage methods
        /// <summary>
        /// Loads stored values straight into the fields, so no PropertyChanged events fire; owner,
        /// parent and the reference collections are supplied separately through InitOwner and the
        /// internal setters.
        /// </summary>
        internal void Init(string name, string text, string description, bool active, int status, bool planningComplete, string purposeRule, string planningRef, Guid planningVersion, ScriptReferenceCollection scriptRef, string interviewSession, string customProperties, int sortOrder, IDataRessource staticData, IDataRessource dynamicData)
        {
            // The purposeRule and planningRef arguments are stored, but planningVersion and
            // interviewSession are accepted and never stored.
            Init(name, text, description, staticData, dynamicData);
            _active = active;
            _status = status;
            _planningComplete = planningComplete;
            _scriptRef = scriptRef;
            _customProperties = customProperties;
            _sortOrder = sortOrder;
            _purposeRule = purposeRule;
            _planningRef = planningRef;
        }

        /// <summary>
        /// Sets the owner without the parent consistency check that InitNew performs.
        /// </summary>
        internal void InitOwner(IProject owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Resets all successors (inluding nested successors) to this item's state.
        /// </summary>
        internal void ResetSuccessors()
        {
            foreach (IPredecessorRef p in Successors)
                if (p.NestedReset)
                    p.Successor.Reset();
        }
        #endregion

        #region Events
        /// <summary>
        /// Fires the item event "OnActivate". Called when item is activated
        /// </summary>
        /// <remarks>
        /// Sublass can override this method to add theirs own logic when the method is called.
        /// </remarks>
        protected virtual void OnActivate()
        {
            // Like every On* hook below, this raises the context event of the same name and then
            // runs matching item scripts through FireEvent.
            FireEvent("OnActivate", EventArgs.Empty);
        }

        /// <summary>
        /// Fires the item event "OnDeactivate". Called when item is deactivated
        /// </summary>
        /// <remarks>
        /// Sublass can override this method to add theirs own logic when the method is called.
        /// </remarks>
        protected virtual void OnDeactivate()
        {
            FireEvent("OnDeactivate", EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when it becomes true that an interview can be started.
        /// </summary>
        protected virtual void OnCanStartInterview()
        {
            // Raised from BeforeContextDispose when the change monitor sees CanStartInterview go
            // from false to true.
            FireEvent("OnCanStartInterview", EventArgs.Empty);
        }

        /// <summary>
        /// Handlers of this and the other OnQuery* hooks can overwrite eventArgs.Response, and the
        /// caller returns that value.
        /// </summary>
        protected virtual void OnQueryCanStartInterview(QueryEventArgs eventArgs)
        {
            FireEvent("OnQueryCanStartInterview", eventArgs);
        }

        protected virtual void OnQueryCanStart(QueryEventArgs eventArgs)
        {
            FireEvent("OnQueryCanStart", eventArgs);
        }

        protected virtual void OnQueryIsEffectivelyActive(QueryEventArgs eventArgs)
        {
            FireEvent("OnQueryIsEffectivelyActive", eventArgs);
        }
        protected virtual void OnQueryCanClose(QueryEventArgs eventArgs)
        {
            FireEvent("OnQueryCanClose", eventArgs);
        }

        /// <summary>
        /// Occurs when it becomes false that an interview can be started.
        /// </summary>
        protected virtual void OnCanStartInterviewRevoked()
        {
            FireEvent("OnCanStartInterviewRevoked", EventArgs.Empty);
        }

        protected virtual void OnInterviewStart()
        {
            FireEvent("OnInterviewStart", EventArgs.Empty);
        }

        protected virtual void OnInterviewPage(InterviewPageEventArgs eventArgs)
        {
            FireEvent("OnInterviewPage", eventArgs);
        }

        protected virtual void OnInterviewAnswer(InterviewAnswerEventArgs eventArgs)
        {
            FireEvent("OnInterviewAnswer", eventArgs);
        }

        protected virtual void OnInterviewAnswered(InterviewAnswerEventArgs eventArgs)
        {
            FireEvent("OnInterviewAnswered", eventArgs);
        }

        protected virtual void OnInterviewResult(InterviewEventArgs eventArgs)
        {
            FireEvent("OnInterviewResult", eventArgs);
        }

        protected virtual void OnInterviewFinished(InterviewEventArgs eventArgs)
        {
            FireEvent("OnInterviewFinished", eventArgs);
        }

        protected virtual void OnCreate()
        {
            FireEvent("OnCreate", System.EventArgs.Empty);
        }

        protected virtual void OnStart()
        {
            FireEvent("OnStart", EventArgs.Empty);
        }

        protected virtual void OnClose()
        {
            FireEvent("OnClose", EventArgs.Empty);
        }

        protected virtual void OnReopen()
        {
            FireEvent("OnReopen", EventArgs.Empty);
        }

        protected virtual void OnReset()
        {
            FireEvent("OnReset", EventArgs.Empty);
        }

        /// <summary>
        /// Raised by Start, Reopen and StartInterview only when the old status was a stopped one.
        /// </summary>
        protected virtual void OnStartRunning()
        {
            FireEvent("OnStartRunning", EventArgs.Empty);
        }

        /// <summary>
        /// Raised by Close and DoReset only when the old status was a running one.
        /// </summary>
        protected virtual void OnStopRunning()
        {
            FireEvent("OnStopRunning", EventArgs.Empty);
        }
        #endregion Events

        #region private methods
        /// <summary>
        /// Goes through the Status setter so every status change raises PropertyChanged.
        /// </summary>
        private void SetStatus(int status)
        {
            Status = status;
        }

        /// <summary>
        /// Returns a started or finished item to Defined: it drops interview state, fires OnReset
        /// and, if it was running, OnStopRunning, clears planning completion, resets children, then
        /// reopens the parent. For example, a Running item ends Defined with IsPlanningComplete
        /// false.
        /// </summary>
        private void DoReset()
        {
            if (Status == ItemBaseStatus.Defined || Status == ItemBaseStatus.Undefined)
                return;

            InterviewSession = null;
            ClearTransientInterviewSession();

            int oldStatus = Status;
            SetStatus(ItemBaseStatus.Defined);

            OnReset();

            if (ItemBaseStatus.IsRunningStatus(oldStatus))
                OnStopRunning();

            IsPlanningComplete = false;

            // Children are reset before the parent is reopened, so the parent's CanClose check in
            // Reopen sees the reset children.
            ResetChildren();
            ReopenParent();
        }

        /// <summary>
        /// Each child's Reset applies the same status rules, so the reset spreads down the subtree.
        /// </summary>
        private void ResetChildren()
        {
            foreach (ItemBase child in Children)
                child.Reset();
        }

        /// <summary>
        /// An item without a parent reopens its owning project instead.
        /// </summary>
        private void ReopenParent()
        {
            IItemBase parent = Parent;
            if (parent == null)
                ((IItemBase) Owner).Reopen();
            else
                parent.Reopen();
        }

        /// <summary>
        /// Returns the cached bridge if one exists; otherwise, when the item has an interview,
        /// builds one from the stored InterviewSession string and caches it.
        /// </summary>
        private InterviewBridge GetInterviewBridge()
        {
            if (_bridge != null)
                return _bridge;

            // Does this item have an interview?
            if (!this.HasInterview())
                return null;

            var bridge = new InterviewBridge(this, this.InterviewSession);

            _bridge = bridge;

            return bridge;
        }

        /// <summary>
        /// Checks HasInterview before the cache, so a cached bridge is not returned once the item
        /// has no interview.
        /// </summary>
        private InterviewBridge InitInterviewBridge()
        {
            if (!this.HasInterview())
                return null;

            if (_bridge != null)
                return _bridge;

            GetInterviewBridge();
            return _bridge;
        }

        /// <summary>
        /// Order matters: result handlers run first, then purposes are updated, then CloseInterview
        /// marks planning complete and may start the item.
        /// </summary>
        private void InterviewResult(IInterviewBridge bridge)
        {
            OnInterviewResult(new InterviewEventArgs { InterviewBridge = bridge });

            AddRemoveAndResetPurposesFromInterview(bridge);

            //Close the interview
            CloseInterview();
        }

        /// <summary>
        /// Purpose names from the bridge are trimmed and looked up in the owner's ProjectPurposes;
        /// a null lookup is skipped. Adds are applied first, then removals, then resets.
        /// </summary>
        private void AddRemoveAndResetPurposesFromInterview(IInterviewBridge bridge)
        {
            string[] purposesAdded, purposesRemoved, purposesReset;
            bridge.GetPurposes(out purposesAdded, out purposesRemoved, out purposesReset);

            //Add all added purposes
            foreach (string purposeName in purposesAdded)
            {
                IPurpose purpose = (IPurpose) Owner.ProjectPurposes[purposeName.Trim()];
                if (purpose != null)
                    purpose.Add();
            }
            //Remove all removed purposes
            foreach (string purposeName in purposesRemoved)
            {
                IPurpose purpose = (IPurpose) Owner.ProjectPurposes[purposeName.Trim()];
                if (purpose != null)
                    purpose.Remove();
            }
            //Reset the purposes reset
            foreach (string purposeName in purposesReset)
            {
                IPurpose purpose = (IPurpose) Owner.ProjectPurposes[purposeName.Trim()];
                if (purpose != null)
                    purpose.Reset();
            }
        }

        /// <summary>
        /// Executes the script on this itembase. The named script must be associated with this itembase's scripts collection
        /// </summary>
        /// <param name="scriptName"></param>
        /// <param name="eventName"></param>
        /// <param name="args">optionally the eventargs</param>
        public object ExecuteScript(string scriptName, string eventName, ref object[] args)
        {
            // Builds an executer for the named script on each call; these executers are not
            // cached.
            var factory = GetScriptExecuterFactory();
            var executer = factory.GetExecuter(this, new ScriptReferenceUncompiled(scriptName, false));
            return executer.Execute(eventName, ref args);
        }

        /// <summary>
        /// Executes the scripts on this itembase. replacing "me" with this
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="args">optionally the eventargs</param>
        public object ExecuteScript(string eventName, ref object[] args)
        {
            // Items without scripts return null. Otherwise the item's own scripts run first, then
            // scripts propagated from ancestors, all sharing the same args array by reference, so
            // one script's changes to it are seen by the next.
            if (!this.HasScript())
                return null;

            if (_scriptExecutersCache == null)
            {
                var factory = GetScriptExecuterFactory();

                _scriptExecutersCache = new List<IScriptExecuter>();

                foreach (ScriptReference sr in Scripts)
                    _scriptExecutersCache.Add(factory.GetExecuter(this, sr));

                _scriptExecutersCache.AddRange(GetParentScriptExecuters(factory, this));
            }

            var scriptresults = new List<object>();

            foreach (IScriptExecuter se in _scriptExecutersCache)
                scriptresults.Add(se.Execute(eventName, ref args));

            // Enumerable.Min over objects uses the default comparer and ignores null results; an
            // empty list yields null.
            return scriptresults.Min();
        }

        private IScriptExecuterFactory GetScriptExecuterFactory()
        {
            // The factory comes from the current context's services, so it depends on which
            // context is attached.
            return _executionContext.Services.GetService<IScriptExecuterFactory>();
        }

        /// <summary>
        /// Walks every ancestor up to the root and yields only scripts marked PropagateToChildren,
        /// each executer bound to the descendant item rather than the ancestor; the sequence is
        /// lazy and runs when enumerated.
        /// </summary>
        private static IEnumerable<IScriptExecuter> GetParentScriptExecuters(IScriptExecuterFactory scriptExecuterFactory, ItemBase itembase)
        {
            IItemBase parent = itembase.Parent;
            while (parent != null)
            {
                foreach (ScriptReference scriptReference in parent.Scripts)
                {
                    if (scriptReference.PropagateToChildren)
                        yield return scriptExecuterFactory.GetExecuter(itembase, scriptReference);
                }
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// The context event of this name fires first, then the item's scripts; EventArgs.Empty,
        /// checked by reference, passes no script arguments, and any other args object becomes the
        /// single argument.
        /// </summary>
        public void FireEvent(string eventName, EventArgs args)
        {
            ExecutionContext.Events[eventName].Fire(this, args);

            object[] argsO;
            if (args == EventArgs.Empty)
            {
                argsO = new object[0];
                ExecuteScript(eventName, ref argsO);
            }
            else
            {
                argsO = new object[] { args };
                ExecuteScript(eventName, ref argsO);
            }
        }

        private void SetItemInterviewSession(string interviewSession)
        {
            InterviewSession = interviewSession;
        }

        private void CheckPurposesOrRule()
        {
            bool anyPurposesActive = Purposes.Count > 0;

            foreach (PurposeRef p in Purposes)
            {
                IPurpose purpose = p.Purpose;
                if (purpose.Active)
                {
                    anyPurposesActive = false;
                    break;
                }
            }
            if (anyPurposesActive)
                Deactivate();
            if (!anyPurposesActive)
                Activate();
        }

        /// <summary>
        /// With no purposes linked, allPurposesActive stays true, so an inactive item is activated.
        /// For example, three purposes with one inactive deactivate an active item and leave an
        /// inactive one alone.
        /// </summary>
        private void CheckPurposesAndRule()
        {
            bool allPurposesActive = true;

            foreach (PurposeRef p in Purposes)
            {
                IPurpose purpose = p.Purpose;
                if (!purpose.Active)
                {
                    allPurposesActive = false;
                    break;
                }
            }

            bool currentActive = Active;
            if (currentActive && !allPurposesActive)
                Deactivate();
            if (!currentActive && allPurposesActive)
                Activate();
        }

        #endregion private methods

        #region Properties

        /// <summary>
        /// Numeric identifier used in error texts such as the purpose rule parse error and returned
        /// by the obsolete ID property.
        /// </summary>
        public long ActivityId { get; internal set; }

        #endregion

        #region Obsoleted members
        /// <summary>
        /// Deprecated
        /// </summary>
        [Obsolete("Use Itembase.ActivityId instead.")]
        public override object ID { get { return ActivityId; } }
        #endregion


    }
}
