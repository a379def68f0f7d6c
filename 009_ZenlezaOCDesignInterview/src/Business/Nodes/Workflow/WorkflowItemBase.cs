using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Security;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.OCMS.Localization;


namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    [Serializable]
    [TypeConverter(typeof(NodeIdentityPathTypeConverter))]
    public abstract class WorkflowItemBase : NodePropertiesObjectBase, IWorkflowItem,ISecurityResource
	{
		#region Node Specifics

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowItemBase"/> class.
		/// </summary>
		protected WorkflowItemBase()
		{
			_Init();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowItemBase"/> class.
		/// </summary>
		/// <param name="id">The input ID.</param>
		protected WorkflowItemBase(string id) : base(id)
		{
			_Init();
		}

        /// <summary>
        /// Builds a copy of another item. Custom data, predecessor references and role permissions
        /// are re-created entry by entry, so the copy does not share those collections with the
        /// source.
        /// </summary>
        protected WorkflowItemBase(IWorkflowItem copyFrom)
            : base(copyFrom)
        {
            this._Init();
            WorkflowItemBase workflowItemBase;
            if ((workflowItemBase = (copyFrom as WorkflowItemBase)) != null)
            {
                // Scripts are copied only when the source derives from this base class; for any
                // other IWorkflowItem the empty collection set up by _Init is kept.
                this.Scripts = new ContentIdCollection(copyFrom.Scripts);
            }
            foreach (CustomDataItem customDataItem in copyFrom.CustomData)
            {
                this.CustomData.Add(new KeyValuePair<string, string>(customDataItem.Key, customDataItem.Value));
            }
            foreach (IPredecessor predecessor in copyFrom.Predecessors)
            {
                // Each PredecessorRef is built from the source reference, so which item it names
                // as successor depends on that constructor.
                this.InnerPredecessorList.Add(new PredecessorRef(predecessor));
            }
            foreach (IPermissionBinding permissionBinding in ((ISecurityResource)copyFrom).GetAllPermissionBindings())
            {
                foreach (IPermission permission in permissionBinding.GetPermissions())
                {
                    // Permissions are added directly on the resource, with the third argument
                    // false, and without calling OnChanged, so building a copy does not raise a
                    // change.
                    this._securityResource.AddPermission(permissionBinding.Role, permission, false);
                }
            }
        }
	    #region Serialization

	    /// <summary>
	    /// Deserialising constructor
	    /// </summary>
	    /// <param name="info"></param>
	    /// <param name="context"></param>
	    protected WorkflowItemBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Handlers are not serialized, so both security events must be re-subscribed here.
			// Without this, permission changes made after loading would not be forwarded to this
			// item's listeners.
			this._securityResource = (NodeSecurityResource)info.GetValue("_securityResource", typeof(NodeSecurityResource));
			this._securityResource.PermissionChanged += new PermissionBindingEventHandler(this.OnPermissionChanged);
			this._securityResource.PermissionsCleared += new EventHandler(this.OnPermissionsCleared);
			
            _purposeRule = info.GetString("_purposeRule");

		    this.Scripts = (ContentIdCollection)info.GetValue("_scripts", typeof (ContentIdCollection));
		    this.ScriptBehaviour = (ScriptBehaviour)info.GetValue("_scriptBehaviour", typeof (ScriptBehaviour));

			// Only predecessor UniqueIDs are stored, never the items themselves. They are resolved
			// back to live items later, in PostImportProcessing, once the whole project exists.
			this._predecessorUniqueIds = (string[])info.GetValue("_predecessors", typeof(string[]));
			this._cascadedResets = (bool[])info.GetValue("_cascadedResets", typeof(bool[]));
		    _customData = (CustomDataCollection) info.GetValue("_customData", typeof (CustomDataCollection));
		}


		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_securityResource", this._securityResource);
            
            info.AddValue("_purposeRule", this._purposeRule);
			info.AddValue("_scripts", this.Scripts);
			info.AddValue("_scriptBehaviour", this.ScriptBehaviour);
			
			// Each predecessor is written as its UniqueID, the colon-dash path built from the
			// chain of workflow-node parents. For example, a parent "Flow1" and an item "Sign"
			// give "Flow1:-Sign".
			var ids = InnerPredecessorList
                .Select(predecessor => ((INode) predecessor.Predecessor).UniqueID)
                .ToArray();
			info.AddValue("_predecessors", ids);

            info.AddValue("_cascadedResets", InnerPredecessorList.Select(predecessor => predecessor.CascadedReset).ToArray());
            info.AddValue("_customData", CustomData);
		}

		/// <summary>
		/// Post import export processing.
		/// </summary>
		public override void PostImportProcessing()
		{
			base.PostImportProcessing();

			var project = this.FindProject();
			if (project == null)
			{
				// PostImportProcessing requires the root node to be a project. The cast in
				// FindProject throws first if the root is some other node type, so this branch is
				// reached only when there is no root.
				throw new NotSupportedException();
			}
			// The deserialized resource still holds the role objects it was saved with. It is
			// swapped for a fresh one, and each binding is copied over only when its role id
			// resolves to a role in this project. Bindings whose role is not in the project are
			// silently dropped.
			var tempBindings = _securityResource;
			InitSecurityResource();

			foreach (var binding in tempBindings.GetAllPermissionBindings())
			{
				var role = project.FindRole(binding.Role.Id);
				if (role == null)
				{
					continue;
				}

				// The project's role is reparented to the project before permissions are bound to
				// it.
				role.Parent = project;
				foreach (var permission in binding.GetPermissions())
				{
					this._securityResource.AddPermission(role, permission, false);
				}
			}

			// Predecessors are only rebuilt when the project found is the same instance this
			// item's root reports, so an item imported into a different project keeps no
			// predecessor links. Each id is looked up in the project, ids that resolve to nothing
			// are dropped, and CanAddPredecessor filters out links that would cross parents or
			// form a cycle.
			if (this._predecessorUniqueIds != null && project.InstanceId == this.RootInstanceId && this._predecessorUniqueIds.Length > 0)
			{
				for (int i = 0; i < this._predecessorUniqueIds.Length; ++i)
				{
					string uniqueId = this._predecessorUniqueIds[i];
					var predecessor = (IWorkflowItem)project.FindNodeByUniqueID(uniqueId);
					if (predecessor != null)
					{
						if (this.CanAddPredecessor(predecessor))
						{
							// The two saved arrays are parallel: the reset flag at index i belongs
							// to the id at index i, because GetObjectData builds both from the
							// same list in the same order. If either array is reordered or
							// filtered on its own, flags land on the wrong predecessor.
							this.AddPredecessor(predecessor).CascadedReset = this._cascadedResets[i];
						}
					}
				}
			}
		}

		#endregion

		#region Properties

		#region Id
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value></value>
		/// <returns>Node ID.</returns>
		[LocalizedCategory("BasicData")]
		[LocalizedDescription("Id_desc", typeof(INode))]
		[PropertyOrder(130)]
		[LocalizedName("Id_txt", typeof(INode))]
		public override string Id
		{
			get
			{
				return base.Id;
			}
			set
			{
			    // The new id is stored even after ValidationFailed is called, unless
			    // ValidationFailed throws.
			    if ( ! Services.Validation.ValidateElementID( value ) )
					ValidationFailed( ErrorCode.IllegalCharacterInIdentifier );
				base.Id = value;
			}
		}
		#endregion Id

		#region ScriptBehaviour
        /// <summary>
		/// Gets or sets the scripts.
		/// </summary>
		/// <value>The scripts.</value>
		[LocalizedName("Scripts_txt", typeof(IActivity))]
		[TypeConverter(typeof(ScriptTypeConverter))]
		[Editor(typeof(ScriptCollectionEditor), typeof(UITypeEditor))]
		[LocalizedCategory("Extensibility")]
		[PropertyOrder(220)]
		[LocalizedDescription("Scripts_desc", typeof(IActivity))]
		public ContentIdCollection Scripts
		{
			get
			{
				return this._scripts;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Scripts cannot be set to null");
				}

				// If there is an old script collection we want to remove the changed event handler
				if (this._scripts != null)
				{
					this._scripts.Changed -= this.ScriptIdChanged;
				}

				// The handler is moved from the old collection to the new one, so edits inside the
				// new collection still reach OnChanged and the old collection no longer holds a
				// reference to this item.
				this._scripts = value;

				// Register the new script collection
				this._scripts.Changed += this.ScriptIdChanged;

				this.OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the script behaviour.
		/// </summary>
		/// <value>The script behaviour.</value>
		[DefaultValue(ScriptBehaviour.Extend)]
		[LocalizedDescription("ScriptBehaviour_desc", typeof(IActivity))]
		[LocalizedCategory("Extensibility")]
		[PropertyOrder(230)]
		[LocalizedName("ScriptBehaviour_txt", typeof(IActivity))]
		public ScriptBehaviour ScriptBehaviour
		{
			get
			{
				return this._scriptBehaviour;
			}

			set
			{
				this._scriptBehaviour = value;
                OnChanged(EventArgs.Empty);
			}
		}

		#region Dispose/Finalize
		/// <summary>
		/// The script handler is detached only when disposing. The security resource subscriptions
		/// are left as they are.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Dispose all managed resources
				this._scripts.Changed -= ScriptIdChanged;
			}

			base.Dispose(disposing);
		}

		public virtual void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite)
		{
		    // Do nothing in default implementation
		}

        public virtual void RemoveTemplates()
        {
            // Do nothing in default implementation
        }

		#endregion  Dispose/Finalize

		#endregion ScriptBehaviour

		#region Security

		#region Private members
		private readonly bool[] _cascadedResets;
		private readonly string[] _predecessorUniqueIds;
		private ContentIdCollection _scripts;
	    private ScriptBehaviour _scriptBehaviour;
		private NodeSecurityResource _securityResource;

		#region Events

		[field: NonSerialized]
		private event PermissionBindingEventHandler permissionChanged;

		[field: NonSerialized]
		private event EventHandler permissionsCleared;
		#endregion Events
		#endregion Private members

		#region Implementation of ISecurityResource
		/// <summary>
		/// Returns true if the current instance has permission.
		/// </summary>
		/// <returns>
		/// True if the permission type exists for the given role, otherwise false.
		/// </returns>
		/// <param name="role">Role to check permissions for</param>
		/// <param name="permissionType"><see cref="PermissionType"/> to check for</param>
		public bool HasPermission(IRole role, PermissionType permissionType)
		{
			return _securityResource.HasPermission(role, permissionType);
		}

		/// <summary>
		/// Add AccessType permission with PermissionType for the given role.
		/// </summary>
		/// <param name="role">The role to add the permission for</param>
		/// <param name="accessType">The AccessType for the permission</param>
		/// <param name="permissionType">The PermissionType for the permission</param>
		public void AddPermission(IRole role, AccessType accessType, PermissionType permissionType)
		{
			_securityResource.AddPermission(role, accessType, permissionType);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Add permission to the given role.
		/// </summary>
		/// <param name="role">The role to add the permission to</param>
		/// <param name="permission">The permission to add</param>
		public void AddPermission(IRole role, IPermission permission)
		{
			_securityResource.AddPermission(role, permission);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Remove permission for the given role.
		/// </summary>
		/// <param name="role">The role to remove the permission from</param>
		/// <param name="permission">The permission to remove</param>
		public void RemovePermission(IRole role, IPermission permission)
		{
			_securityResource.RemovePermission(role, permission);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets the permission binding for role.
		/// </summary>
		/// <param name="role">The role to retrieve the permission binding for</param>
		/// <returns>
		/// Returns the permission binding.
		/// </returns>
		public IPermissionBinding GetPermissionBindingForRole(IRole role)
		{
			return _securityResource.GetPermissionBindingForRole(role);
		}

		/// <summary>
		/// Gets the all permission bindings.
		/// </summary>
		/// <returns>
		/// Returns all permissionbindings in the <see cref="ISecurityResource"/>
		/// </returns>
		public IPermissionBinding[] GetAllPermissionBindings()
		{
			return _securityResource.GetAllPermissionBindings();
		}

		/// <summary>
		/// Occurs when a permission is changed.
		/// </summary>
		public event PermissionBindingEventHandler PermissionChanged
		{
			add
			{
				this.permissionChanged = (PermissionBindingEventHandler)Delegate.Combine(this.permissionChanged, value);
			}

			remove
			{
				this.permissionChanged = (PermissionBindingEventHandler)Delegate.Remove(this.permissionChanged, value);
			}
		}

		/// <summary>
		/// Occurs when in the security resource all permissions are cleared.
		/// </summary>
		public event EventHandler PermissionsCleared
		{
			add
			{
				this.permissionsCleared = (EventHandler)Delegate.Combine(this.permissionsCleared, value);
			}

			remove
			{
				this.permissionsCleared = (EventHandler)Delegate.Remove(this.permissionsCleared, value);
			}
		}

		/// <summary>
		/// Removes all permissions.
		/// </summary>
		public void RemoveAllPermissions()
		{
			_securityResource.RemoveAllPermissions();
		}

		/// <summary>
		/// Removes permission for the given role.
		/// </summary>
		/// <param name="role">The role to remove permission for</param>
		public void RemovePermissionsForRole(IRole role)
		{
			_securityResource.RemovePermissionsForRole(role);
		}

		/// <summary>
		/// Removes the given type permissions.
		/// </summary>
		/// <param name="type">The permissiontype to remove</param>
		public void RemovePermissionsByType(PermissionType type)
		{
			_securityResource.RemovePermissionsByType(type);
		}

		/// <summary>
		/// Grants write access for the given role
		/// </summary>
		/// <param name="role">The role to grant write access to.</param>
		public void GrantWriteAccess(IRole role)
		{
			_securityResource.GrantWriteAccess(role);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Grants read access for the given role
		/// </summary>
		/// <param name="role">The role to grant grant read access to.</param>
		public void GrantReadAccess(IRole role)
		{
			_securityResource.GrantReadAccess(role);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Grants signing access for the given role
		/// </summary>
		/// <param name="role">The role to grant grant read access to.</param>
		public void GrantSigningAccess(IRole role)
		{
			_securityResource.GrantSigningAccess(role);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Replaces all existing permissions with input permissions
		/// </summary>
		/// <param name="role">The role to replace permissions to.</param>
		/// <param name="permissions">list of permission</param>
		public void ReplacePermissions(IRole role, IPermission[] permissions)
		{
			_securityResource.ReplacePermissions(role, permissions);
			this.OnChanged(EventArgs.Empty);
		}

		#endregion Implementation of ISecurityResource

		#endregion Security

		public abstract IEnumerable<KeyValuePair<string, string>> GetScriptArguments();

		public abstract void Accept(IWorkflowNodeVisitor nodeVisitor);
	    #endregion

	    #endregion Node Specifics

        /// <summary>
        /// Scripts are reported as external resources, evaluated lazily over the current
        /// collection.
        /// </summary>
        public override IEnumerable<ContentId> GetExternalResources()
        {
            foreach (var scriptId in this.Scripts)
            {
                yield return scriptId;
            }
        }

        #region IWorkflowNode Members

        /// <summary>
        /// Converts a sequence to and from a comma-separated display string for the property grid.
        /// Each item is converted through TItemType's own converter.
        /// </summary>
        protected class EnumerableTypeConverter<TEnumerableType, TItemType> : TypeConverter where TItemType : TEnumerableType
		{
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					IEnumerable enumerable = (IEnumerable)value;
					StringBuilder builder = new StringBuilder();

					if (enumerable != null)
					{
						foreach (TEnumerableType item in enumerable)
						{
							TypeConverter converter = TypeDescriptor.GetConverter(item);
							builder.Append((string)converter.ConvertTo(context, culture, item, destinationType));
							builder.Append(", ");
						}
					}

					// The trailing ", " separator is trimmed: two items "A" and "B" become "A, B",
					// and an empty or null sequence becomes an empty string.
					if (builder.Length > 0)
						// Remove the last ",
						return builder.ToString(0, builder.Length - 2);
					else
						return string.Empty;
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string);
			}

			private static IEnumerable<TEnumerableType> GetItemEnumerableNoDublicates(ITypeDescriptorContext context, CultureInfo culture, string stringList)
			{
				if (string.IsNullOrEmpty(stringList))
				{
					yield break;
				}

                List<string> foundNames = new List<string>();
				Dictionary<TItemType, TItemType> foundPredecessors = new Dictionary<TItemType, TItemType>();
				// Both commas and spaces are separators, so item texts cannot themselves contain
				// either character. Empty pieces from runs such as ", " are skipped.
				string[] items = stringList.Split(',', ' ');

				foreach (string item in items)
				{
					TItemType predecessor;
					// Duplicates are removed twice: first by identical text, then by the resolved
					// item, in case different strings resolve to the same item. Texts the
					// converter cannot resolve to an item are skipped without an error.
					if (string.IsNullOrEmpty(item) || foundNames.Contains(item) || !GetItem(context, culture, item, out predecessor)) continue;

					foundNames.Add(item);
					if (foundPredecessors.ContainsKey(predecessor)) continue;
					foundPredecessors.Add(predecessor, predecessor);

					yield return (TEnumerableType)(object)predecessor;
				}
			}

			private static IEnumerable<TEnumerableType> GetItemEnumerable(ITypeDescriptorContext context, CultureInfo culture, string stringList)
			{
				if (string.IsNullOrEmpty(stringList))
				{
					yield break;
				}

				string[] items = stringList.Split(',', ' ');

				foreach (string item in items)
				{
					TItemType it;
					if (string.IsNullOrEmpty(item) || !GetItem(context, culture, item, out it)) continue;

					yield return (TEnumerableType)(object)it;
				}
			}

			/// <summary>
			/// The result is a lazily evaluated sequence, so parsing, and any converter exceptions,
			/// happen when the sequence is enumerated, for example by the Predecessors setter.
			/// </summary>
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				// AllowDublicates has no setter call here, so it keeps its default of false and
				// the duplicate-removing path is the one used.
				if (this.AllowDublicates)
				{
					return GetItemEnumerable(context, culture, (string)value);
				}
				else
				{
					return GetItemEnumerableNoDublicates(context, culture, (string)value);
				}
			}

			private static bool GetItem(ITypeDescriptorContext context, CultureInfo culture, string itemString, out TItemType item)
			{
				TypeConverter predecessorConverter = TypeDescriptor.GetConverter(typeof(TItemType));
				var value = predecessorConverter.ConvertFrom(context, culture, itemString);
				if (value != null)
				{
					item = (TItemType)value;
					return true;
				}

				item = default(TItemType);
				return false;
			}

            private bool AllowDublicates
			{
				get;
				set;
			}
		}

	    #region Private Members


		private readonly NodeReferenceCollection<IPredecessor> _innerPredecessorList = new NodeReferenceCollection<IPredecessor>();
        private string _purposeRule;
	    private CustomDataCollection _customData;
        #endregion Private Members


	    #region Properties
        [Category("Flow")]
        [LocalizedDescription("PurposeRule_desc", typeof(IActivity))]
        [PropertyOrder(310)]
        [LocalizedName("PurposeRule_txt", typeof(IActivity))]
        public string PurposeRule
        {
            get { return _purposeRule; }
            set
            {
                // The rule is validated before it is stored; an invalid value throws and leaves
                // the previous rule in place. The null handling depends on PurposeRuleParser.
                if (!PurposeRuleParser.Instance.TryParse(value))
                    throw new InvalidOperationException(string.Format(@"""{0}"" is an invalid purpose rule.", value));
                _purposeRule = value;
            }
        }


        /// <summary>
        /// Gets or sets the predecessors.
        /// </summary>
        /// <value>The predecessors.</value>
        [LocalizedDescription("Predecessors_desc", typeof(IActivity))]
        [LocalizedName("Predecessors_txt", typeof(IActivity))]
        [PropertyOrder(320)]
        [TypeConverter(typeof(EnumerableTypeConverter<IPredecessor, PredecessorRef>))]
        [Category("Flow")]
        public IEnumerable<IPredecessor> Predecessors
        {
            get { return InnerPredecessorList.ToArray(); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // The list is cleared before the items are validated. If any item throws, the item
                // is left with only the predecessors accepted before that point.
                InnerPredecessorList.Clear();
                foreach (IPredecessor predecessor in value)
                {
                    if (predecessor == null)
                    {
                        throw new ArgumentNullException("value", "value contains null values");
                    }
                    // Each incoming reference must point back to this item as its successor, and
                    // must pass the same parent and cycle checks as AddPredecessor.
                    if (predecessor.Predecessor == this)
                    {
                        throw new ArgumentException("A workflow item cannot be its own predecessor.");
                    }
                    if (predecessor.Successor != this)
                    {
                        throw new ArgumentException("Invalid argument. The successor must be this object.");
                    }
                    this.ValidatePredecessor(predecessor.Predecessor);

                    // The check compares the stored reference's Predecessor against the incoming
                    // reference's Predecessor. When it matches, the incoming reference is skipped
                    // and the remaining items are still processed.
                    bool alreadyPresent = false;
                    foreach (IPredecessor innerPredecessor in InnerPredecessorList)
                    {
                        if (innerPredecessor.Predecessor == predecessor.Predecessor)
                            alreadyPresent = true;
                    }
                    if (alreadyPresent)
                        continue;
                    InnerPredecessorList.Add(predecessor);
                }
                this.OnChanged(EventArgs.Empty);
            }
        }

        private NodeReferenceCollection<IPredecessor> InnerPredecessorList
        {
            get { return _innerPredecessorList; }
        }
        #endregion

        #region Predecessor Handling
        /// <summary>
        /// Introduces the workflow item as predecessor.
        /// </summary>
        /// <param name="predecessor">The item to introduce as predecessor.</param>
        /// <returns>The existing or new introduced <see cref="IPredecessor"/> </returns>
        public IPredecessor AddPredecessor(IWorkflowItem predecessor)
        {
            if (predecessor == null)
            {
                throw new ArgumentNullException("predecessor");
            }
            if (predecessor == this)
            {
                throw new ArgumentException("A workflow item cannot be its own predecessor.");
            }

            // Validation runs before the duplicate check, so re-adding an existing predecessor
            // still throws if that item has since moved to a different parent.
            this.ValidatePredecessor(predecessor);

            // Adding is idempotent: an item that is already a predecessor returns its existing
            // reference, and no change event is raised.
            foreach (IPredecessor existingPredecessor in InnerPredecessorList)
            {
                if (existingPredecessor.Predecessor == predecessor)
                {
                    return existingPredecessor;
                }
            }

            IPredecessor returnPredecessor = new PredecessorRef(predecessor, this);
            InnerPredecessorList.Add(returnPredecessor);
            this.OnChanged(EventArgs.Empty);
            return returnPredecessor;
        }

        /// <summary>
        /// Determines whether the provided <see cref="IWorkflowItem"/> is a predecessor
        /// to this instance.
        /// </summary>
        /// <param name="workflowItem">The item to check for predecessor status</param>
        /// <returns>True if the input <see cref="IWorkflowItem"/> is a predecessor</returns>
        public bool IsPredecessor(IWorkflowItem workflowItem)
        {
            return workflowItem.IsSuccessor(this);
        }

		#region Implementation of IWorkflowNode
		/// <summary>
		/// Determines whether the given <see cref="IWorkflowItem"/> is a successor.
		/// </summary>
		/// <param name="workflowItem">The <see cref="IWorkflowItem"/> to check if is a successor.</param>
		/// <returns>True if the <see cref="IWorkflowItem"/> is a successor</returns>
		public bool IsSuccessor(IWorkflowItem workflowItem)
		{
			// This is a recursive depth-first walk over the predecessor graph. It terminates only
			// because the cycle check on every add keeps the graph acyclic. A diamond-shaped graph
			// can visit the same node more than once.
			foreach (IPredecessor predecessor in this.InnerPredecessorList)
			{
				if (predecessor.Predecessor == workflowItem)
				{
					return true;
				}

				if (predecessor.Predecessor.IsSuccessor(workflowItem))
				{
					return true;
				}
			}

			return false;
		}

		private static readonly Image AttachedShadowIcon = Zenleza.IconSweatshop.ImageFacade.GetIcon("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Icons.AttachedShaddow.png");
		[Browsable(false)]
		public virtual Image Icon
		{
			get
			{
				return AttachedShadowIcon;
			}
		}

		private static readonly Image AttachedFlatIcon = Zenleza.IconSweatshop.ImageFacade.GetIcon("Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Icons.AttachedFlat.png");
		[Browsable(false)]
		public virtual Image MouseOverIcon
		{
		    get
		    {
				return AttachedFlatIcon;
		    }
		}


		#endregion

		/// <summary>
		/// Removes the predecessor.
		/// </summary>
		/// <param name="predecessorItem">The provided <see cref="IPredecessor"/> to be removed.</param>
		public void RemovePredecessor(IPredecessor predecessorItem)
		{
			InnerPredecessorList.Remove(predecessorItem);
			this.OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Removes the predecessor.
		/// </summary>
		/// <param name="predecessor">The predecessor.</param>
		public void RemovePredecessor(IWorkflowItem predecessor)
		{
			IPredecessor returnPredecessor = null;
			foreach (IPredecessor existingPredecessor in InnerPredecessorList)
			{
				if (existingPredecessor.Predecessor == predecessor)
				{
					returnPredecessor = existingPredecessor;
				}
			}

			if (returnPredecessor != null)
			{
				RemovePredecessor(returnPredecessor);
			}
		}


        /// <summary>
        /// Determines whether the specified workflow item can become a predecessor. 
        /// This method is convenient for verifing that generally predecessor relationships cannot be introduced, e.g. due to an existing
        /// successor dependency.
        /// </summary>
        /// <param name="workflowItem">The workflow item to check.</param>
        /// <returns><c>true</c> if the specified workflow item can become a predecessor; otherwise, <c>false</c>.</returns>
        public bool CanAddPredecessor(IWorkflowItem workflowItem)
        {
            string errorText;
            return CanAddPredecessor(workflowItem, out errorText);
        }

        /// <summary>
        /// Determines whether the specified workflow item can become a predecessor. 
        /// This method is convenient for verifing that generally predecessor relationships cannot be introduced, e.g. due to an existing
        /// successor dependency.
        /// </summary>
        /// <param name="workflowItem">The workflow item to check.</param>
        /// <param name="reason">If the predecessor could not be added, this field will be populated with an error description.</param>
        /// <returns>True, if the given workflow item can be added as predecessor to the current one; otherwise false.</returns>
        public bool CanAddPredecessor(IWorkflowItem workflowItem, out string reason)
        {
            if (workflowItem == null)
            {
                throw new ArgumentNullException("workflowItem");
            }

            // Parents are compared by reference, so only siblings under the same parent node can
            // be linked.
            if (workflowItem.Parent != this.Parent)
            {
                reason = "Predecessors must have same parent.";
                return false;
            }

            if (workflowItem == this)
            {
                reason = "An item cannot be a predecessor to itself.";
                return false;
            }

            // A cycle would form if this item is already upstream of the candidate. IsPredecessor
            // asks the candidate whether this item appears among its transitive predecessors.
            if (this.IsPredecessor(workflowItem))
            {
                reason = "Introducing this item as a predecessor would create a cyclic predecessor dependency.";
                return false;
            }
            reason = string.Empty;
            return true;
        }

	    [PropertyOrder(210)]
        [LocalizedCategoryAttribute("Extensibility")]
        [Editor(typeof(CustomDataCollectionEditor), typeof(UITypeEditor))]
        [LocalizedName("CustomData_txt", typeof(IActivity))]
        [LocalizedDescription("CustomData_desc", typeof(IActivity))]
        [TypeConverter(typeof(CustomDataTypeConverter))]
        public CustomDataCollection CustomData
        {
            get { return this._customData; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "Custom Data cannot be null.");
                }
                // The change event is raised before the new collection is stored. Listeners that
                // read CustomData during the event still see the old value.
                this.OnChanged(EventArgs.Empty);
                this._customData = value;
                // TypeDescriptor.Refresh clears the cached property descriptors, so the property
                // grid picks up the new collection.
                TypeDescriptor.Refresh(this);
            }
        }

        #endregion
        #endregion
        #region IWorkflowItem Members

        [Browsable(false)]
        public override string UniqueID
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                INode node = this.Parent;

                // Only ancestors that are workflow nodes are prefixed, so the path stops at the
                // first ancestor that is not one. This makes the id unique only within that
                // enclosing scope.
                while (node is IWorkflowNode)
                {
                    builder.Insert(0, node.Id + ":-");
                    node = node.Parent;
                }

                builder.Append(this.Id);
                return builder.ToString();
            }
        }
		#endregion

		#region Private Members

		private void ValidatePredecessor(IWorkflowItem predecessor)
		{
		    string reason;
            if (!CanAddPredecessor(predecessor, out reason))
            {
                throw new InvalidOperationException(string.Format("Cannot add predecessor {0} to {1}. Reason: {2}", predecessor.IdentityPath, IdentityPath, reason));
            }
		}

		/// <summary>
		/// Is called when the permission are changed.
		/// </summary>
		/// <param name="sender">instance which called event</param>
		/// <param name="e">EventArguments</param>
		private void OnPermissionsCleared(object sender, EventArgs e)
		{
			if (this.permissionsCleared != null)
			{
				this.permissionsCleared(this, e);
			}
		}

		/// <summary>
		/// Is called when the permissionbinding is changed.
		/// </summary>
		/// <param name="sender">instance which called event</param>
		/// <param name="e">EventArguments</param>
		private void OnPermissionChanged(object sender, PermissionBindingEventArgs e)
		{
			if (this.permissionChanged != null)
			{
				this.permissionChanged(this, e);
			}
		}

		/// <summary>
		/// Shared setup for every non-deserializing constructor. Scripts goes through its setter so
		/// the collection's change handler is attached.
		/// </summary>
		private void _Init()
		{
			InitSecurityResource();
			Scripts = new ContentIdCollection();
		    _customData = new CustomDataCollection(this);
		}

		private void InitSecurityResource()
		{
			_securityResource = new NodeSecurityResource(this);
			_securityResource.PermissionChanged += new PermissionBindingEventHandler(this.OnPermissionChanged);
			_securityResource.PermissionsCleared += new EventHandler(this.OnPermissionsCleared);
		}

		/// <summary>
		/// Called when [script id changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The e.</param>
		private void ScriptIdChanged(object sender, EventArgs e)
		{
			this.OnChanged(e);
		}

		#endregion Private Members

	    #region Additional code

	    protected IProject FindProject()
	    {
			return (IProject)this.FindRoot();
	    }
        #endregion

        #region Legacy support
        /// <summary>
        /// These node-level operations are sealed to throw, so no workflow item supports them.
        /// </summary>
        public sealed override object Accept(NodeVisitor visitor, object[] parameters)
        {
            throw new NotSupportedException();
        }

        public sealed override object ConvertToBackendObject()
        {
            throw new NotSupportedException();
        }
	    
        #endregion
	}
}
