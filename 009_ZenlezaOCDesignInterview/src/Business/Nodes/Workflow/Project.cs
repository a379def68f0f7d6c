/*
 * Represents the root node of a workflow tree. It holds workflow groups as ordinary children, but
 * keeps roles in a separate collection. It hands permission work to an owned NodeSecurityResource
 * and re-raises that resource's events with the project as sender. It also stores the script
 * references, custom data and display settings. Both public constructors run Init to build the
 * role, security, custom-data and script state. The private constructor instead rebuilds that
 * state from a SerializationInfo and rewires the event handlers itself. OnDeserialization then
 * gives each restored role this project as its parent.
 */
namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Collections;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Security.Permissions;

	using Zenleza.OC.Design.Common.Controls.PropertyViewer;
	using Zenleza.OC.Design.Common.Icons;
	using Zenleza.OC.Design.Common.LegacyFramework;
	using Zenleza.OC.Design.Interview.Business.Commands;
	using Zenleza.OC.Design.Interview.Business.Conversion;
	using Zenleza.OC.Design.Interview.Business.ImportExport;
	using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
	using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
	using Zenleza.OC.Design.Interview.Business.Nodes.Security;
	using Zenleza.OC.Design.Interview.Business.Services;
	using Zenleza.OC.Design.Interview.Interface.Nodes;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
	using Zenleza.OC.OCMS.Localization;

	/// <summary>
	/// Project
	/// </summary>
	[Serializable]
	public sealed class Project : RootnodeBase, IProject {

		/// <summary>
		/// Starts as the invariant culture; the deserialization constructor replaces it with the
		/// stored culture.
		/// </summary>
		private CultureInfo _culture = CultureInfo.InvariantCulture;
		private string _defaultPurposes;
		private bool _enableSignCheck = true;
		private bool _enableSuperSensitiveSignCheck = true;
		private bool _hidden;
		/// <summary>
		/// Holds the version of the executing assembly when the project is created in memory; the
		/// deserialization constructor overwrites it with the stored string.
		/// </summary>
		private string _ocmsVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		private bool _projectWasConvertedFromPreviousVersion;
		private NodeCollection _roles;
		private ContentIdCollection _scripts;
		private ScriptBehaviour _scriptBehaviour;
		private NodeSecurityResource _securityResource;
		private bool _showPhases = true;
		private bool _showGroups = true;
		private CustomDataCollection _customData;
		/// <summary>
		/// GetObjectData writes neither this list nor _categories, so after deserialization both
		/// come back as the empty values from these initializers.
		/// </summary>
		private readonly List<string> _manualPurposes = new List<string>();
		private string[] _categories = new string[0];

		public Project() {
			Init();
		}

		public Project(string id)
			: base(id) {
			Init();
		}

		/// <summary>
		/// Init is not called on this path, so every field that Init would set up is read from the
		/// stream here instead. The string keys must match the ones GetObjectData writes.
		/// </summary>
		private Project(SerializationInfo info, StreamingContext context)
			: base(info, context) {

			this._showPhases = info.GetBoolean("_showPhases");
			this._showGroups = info.GetBoolean("_showGroups");
			// Assigning through the property hooks ScriptIdChanged onto the restored collection; a
			// stored null would throw ArgumentNullException here.
			this.Scripts = (ContentIdCollection)info.GetValue("_scripts", typeof(ContentIdCollection));
			this.ScriptBehaviour = (ScriptBehaviour)info.GetValue("_scriptBehaviour", typeof(ScriptBehaviour));
			this._securityResource = (NodeSecurityResource)info.GetValue("_securityResource", typeof(NodeSecurityResource));
			// These handlers are not serialized with the resource, so they are reattached here;
			// without this the project's PermissionChanged and PermissionsCleared would never fire
			// after a load.
			this._securityResource.PermissionChanged += new PermissionBindingEventHandler(this.OnPermissionChanged);
			this._securityResource.PermissionsCleared += new EventHandler(this.OnPermissionsCleared);
			// The roles' Parent links are restored later, in OnDeserialization.
			this._roles = (NodeCollection)info.GetValue("_roles", typeof(NodeCollection));
			this._enableSignCheck = info.GetBoolean("_enableSignCheck");
			this._enableSuperSensitiveSignCheck = info.GetBoolean("_enableSuperSensitiveSignCheck");
			this._hidden = info.GetBoolean("_hidden");
			this._culture = (CultureInfo)info.GetValue("_culture", typeof(CultureInfo));
			this._ocmsVersion = info.GetString("_ocmsVersion");
			this._projectWasConvertedFromPreviousVersion = info.GetBoolean("_projectWasConvertedFromPreviousVersion");
			this._defaultPurposes = info.GetString("_defaultPurposes");
			this._customData = (CustomDataCollection)info.GetValue("_customData", typeof (CustomDataCollection));
		}

		/// <summary>
		/// The only external resources reported are the script content ids, yielded lazily in
		/// collection order.
		/// </summary>
		public override IEnumerable<ContentId> GetExternalResources() {
			foreach (var scriptId in Scripts)
				yield return scriptId;
		}

		public override ICommand CreateCommand(string commandName) {
			// Returns no save command when the project's content id has no environment name; every
			// other command name goes to the base class.
			if (commandName == "save") {
				return this.ContentId.GetContentEnvironmentName() == null ? null : (ICommand)new SaveProjectCommand(this);
			}

			return base.CreateCommand(commandName);
		}

		/// <summary>
		/// Version of OCS that creates this project.
		/// </summary>
		[Browsable(false)]
		public string OcmsVersion {
			get {
				return _ocmsVersion;
			}
			set {
				_ocmsVersion = value;
			}
		}

		/// <summary>
		/// <c>true</c> if this project description was converted from previous version. Otherwise <c>false</c>.
		/// </summary>
		[Browsable(false)]
		public bool ProjectWasConvertedFromPreviousVersion {
			get {
				return _projectWasConvertedFromPreviousVersion;
			}
			set {
				_projectWasConvertedFromPreviousVersion = value;
			}
		}

		public IEnumerable<IContentItem> GetAllEmbeddedContentItems(IContentEnvironment<IContentItem> environment, IContentVersionProvider versionProvider) {
			List<IContentItem> result = new List<IContentItem>();

			// Walks every node in preorder and collects its embedded items into one list that is
			// built eagerly.
			foreach (NodeBase node in this.Preorder)
				result.AddRange(node.GetEmbeddedContentItems(environment, versionProvider));

			return result;
		}

		/// <summary>
		/// Ignores duplicates and keeps first-insertion order; GetPurposesToAdd hands back this
		/// same list rather than a copy.
		/// </summary>
		public void ManualyAddPurpose(string purpose) {
			if (!_manualPurposes.Contains(purpose))
				_manualPurposes.Add(purpose);
		}

		public IEnumerable<string> GetPurposesToAdd() {
			return _manualPurposes;
		}

		/// <summary>
		/// The first role in the collection acts as the project starter, so InsertRole or
		/// SetRoleIndex at index 0 changes it. Returns null when there are no roles or when the
		/// first entry is not an IRole.
		/// </summary>
		public IRole GetProjectStarter() {
			if (this._roles.Count > 0) {
				return this._roles[0] as IRole;
			} return null;
		}

		/// <summary>
		/// Culture to use when displaying questionnaire's dataelements.
		/// </summary>
		[LocalizedDescription("Culture_desc", typeof(Project))]
		[LocalizedName("Culture_txt", typeof(Project))]
		public CultureInfo Culture {
			get {
				return this._culture;
			}
			set {
				// Like the other editable setters, this raises OnChanged without comparing against
				// the old value, so assigning the same value still marks the project changed.
				this._culture = value;
				OnChanged(EventArgs.Empty);
			}
		}

		[LocalizedDescription("Hidden_desc", typeof(Project))]
		[LocalizedName("Hidden_txt", typeof(Project))]
		public bool Hidden {
			get {
				return this._hidden;
			}
			set {
				this._hidden = value;
				OnChanged(EventArgs.Empty);
			}
		}

		[LocalizedName("DefaultPurposes_txt", typeof(Project))]
		[LocalizedDescription("DefaultPurposes_desc", typeof(Project))]
		public string DefaultPurposes {
			get {
				return this._defaultPurposes;
			}
			set {
				this._defaultPurposes = value;
				OnChanged(EventArgs.Empty);
			}
		}
		
		[LocalizedDescription("Categories_desc", typeof (Project))]
		[Editor(typeof (CategoryEditor), typeof (System.Drawing.Design.UITypeEditor))]
		[LocalizedName("Categories_txt", typeof (Project))]
		[TypeConverter(typeof (CategoryTypeConverter))]
		public string[] Categories {
			get {
				return this._categories;
			}
			set {
				// Stores the caller's array reference, so changing its elements later raises no
				// change notification.
				this._categories = value;
				OnChanged(EventArgs.Empty);
			}
		}

		[LocalizedName("ShowPhases_txt", typeof(Project))]
		[LocalizedDescription("ShowPhases_desc", typeof(Project))]
		public bool ShowPhases {
			get { return _showPhases; }
			set {
				_showPhases = value;
				OnChanged(EventArgs.Empty);
			}
		}

		[LocalizedDescription("ShowGroups_desc", typeof(Project))]
		[LocalizedName("ShowGroups_txt", typeof(Project))]
		public bool ShowGroups {
			get { return _showGroups; }
			set {
				_showGroups = value;
				OnChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public bool EnableSignCheck {
			get {
				return this._enableSignCheck;
			}
			set {
				this._enableSignCheck = value;
				OnChanged(EventArgs.Empty);
			}
		}

		[Browsable(false)]
		public bool EnableSuperSensitiveSignCheck {
			get {
				return this._enableSuperSensitiveSignCheck;
			}
			set {
				this._enableSuperSensitiveSignCheck = value;
				OnChanged(EventArgs.Empty);
			}
		}

		public IEnumerable<ITransaction> GetTransactions() {
			// Each child is cast to ITransaction as it is enumerated; a child whose GetTransaction
			// returns another type throws InvalidCastException at that point.
			foreach (INode node in Children)
				yield return (ITransaction)node.GetTransaction();
		}


		[Browsable(false)]
		public bool WEChanged { get; set; }

		/// <summary>
		/// Event triggered when a <c>Role</c> is added to the collection.
		/// </summary>
		[Browsable(false)]
		public event RoleEventHandler RoleAdded;

		/// <summary>
		/// Event triggered when a <c>Role</c> is removed from the collection.
		/// </summary>
		[Browsable(false)]
		public event RoleEventHandler RoleRemoved;

		/// <summary>
		/// Event triggered when a <c>Role</c> is moved from one index to another in the <c>Role</c> collection.
		/// </summary>
		[Browsable(false)]
		public event RoleEventHandler RoleMoved;

		/// <summary>
		/// Adds a <c>Role</c>.
		/// </summary>
		/// <param name="role">The <c>Role</c> to be added.</param>
		public int AddRole(IRole role) {
			if (role == null) {
				throw new ArgumentNullException("role");
			}
			// The index returned by the collection is passed to RoleAdded handlers and returned to
			// the caller.
			int index = this._roles.Add(role);

			if (this.RoleAdded != null)
				this.RoleAdded(this, new RoleEventArgs(role, index));

			this.OnChanged(EventArgs.Empty);
			return index;
		}

		/// <summary>
		/// Inserts a <c>Role</c> that is added the collection.
		/// </summary>
		/// <param name="index">The position where the <c>Role</c> will be inserted.</param>
		/// <param name="role">The <c>Role</c> to be added.</param>
		public void InsertRole(int index, IRole role) {
			if (role == null) {
				throw new ArgumentNullException("role");
			}
			// An insert raises RoleAdded, not a separate event, and reports the index the caller
			// asked for.
			this._roles.Insert(index, role);

			if (this.RoleAdded != null)
				this.RoleAdded(this, new RoleEventArgs(role, index));

			this.OnChanged(EventArgs.Empty);
		}

		public override int Add(INode node) {
			// Roles are routed into _roles instead of Children, so Children never counts them. A
			// node with the role type id that is not an IRole becomes null and makes AddRole throw
			// ArgumentNullException.
			if (node.GetNodeTypeId() == Role.NodeTypeId) {
				return AddRole(node as IRole);
			}

			return base.Add(node);
		}

		/// <summary>
		/// Removes a <c>Role</c>.
		/// </summary>
		/// <param name="role">The <c>Role</c> to be removed.</param>
		public int RemoveRole(IRole role) {
			if (role == null) {
				throw new ArgumentNullException("role");
			}
			// The index is read before removal so that OnDelete and the RoleRemoved handlers see
			// the position the role had.
			int index = this._roles.IndexOf(role);
			this._roles.Remove(role);
			role.OnDelete(this, index);

			if (this.RoleRemoved != null)
				this.RoleRemoved(this, new RoleEventArgs(role, index));

			this.OnChanged(EventArgs.Empty);
			return index;
		}

		public IRole[] GetRoles() {
			return (IRole[])this._roles.ToArray(typeof(IRole));
		}

		public IRole FindRole(string id) {
			foreach (IRole role in this._roles) {
				if (role.UniqueID == id)
					return role;
			}
			return null;
		}

		public int GetRoleIndex(IRole role) {
			if (role == null) {
				throw new ArgumentNullException("role");
			}
			return this._roles.IndexOf(role);
		}

		public void SetRoleIndex(IRole role, int index) {
			if (role == null) {
				throw new ArgumentNullException("role");
			}
			// Moves the role from its current index to the requested one, then raises RoleMoved
			// with the target index.
			this._roles.Move(this._roles.IndexOf(role), index);

			if (this.RoleMoved != null)
				this.RoleMoved(this, new RoleEventArgs(role, index));

		}

		public string CreateUniqueIdForRole(IRole role) {
			// The id is made unique only against the roles, not against the child nodes.
			return CreateUniqueIdForNode(role, _roles);
		}

		[LocalizedDescription("Scripts_desc", typeof(IActivity))]
		[TypeConverter(typeof(ScriptTypeConverter))]
		[LocalizedName("Scripts_txt", typeof(IActivity))]
		[Editor(typeof(ScriptCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedCategory("Extensibility")]
		[PropertyOrder(220)]
		public ContentIdCollection Scripts {
			get { return this._scripts; }
			set {
				if (value == null)
					throw new ArgumentNullException("value", "Scripts cannot be set to null");

				// The handler is detached from the old collection first, so edits to a replaced
				// collection stop marking this project as changed.
				if (this._scripts != null)
					this._scripts.Changed -= this.ScriptIdChanged;

				this._scripts = value;
				// Edits inside the collection reach OnChanged through ScriptIdChanged.
				this._scripts.Changed += this.ScriptIdChanged;
				this.OnChanged(EventArgs.Empty);
			}
		}

		[LocalizedName("ScriptBehaviour_txt", typeof(IActivity))]
		[LocalizedDescription("ScriptBehaviour_desc", typeof(IActivity))]
		[DefaultValue(ScriptBehaviour.Extend)]
		[PropertyOrder(230)]
		[LocalizedCategory("Extensibility")]
		public ScriptBehaviour ScriptBehaviour {
			get { return this._scriptBehaviour; }
			set {
				this._scriptBehaviour = value;
				this.OnChanged(EventArgs.Empty);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				// Unhooks the project from the script collection so that collection no longer
				// holds a reference back through the handler.
				this.Scripts.Changed -= this.ScriptIdChanged;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Yields the count first, then one FormIds entry per transaction, then one expected-submit
		/// count per form. For example, with forms 7 and 9 where form 7 has 3 data submission
		/// activities and form 9 has none, it yields NumberOfTransactions=2, FormIds[0]=7,
		/// FormIds[1]=9, Transactions[7].ExpectedSubmitCount=3 and
		/// Transactions[9].ExpectedSubmitCount=0. The transactions are copied into a list so the
		/// children are enumerated only once.
		/// </summary>
		public IEnumerable<KeyValuePair<string, string>> GetScriptArguments() {
			List<ITransaction> transactions = new List<ITransaction>(GetTransactions());
			yield return new KeyValuePair<string, string>("NumberOfTransactions", transactions.Count.ToString());
			for (int i = 0; i < transactions.Count; i++) {
				ITransaction transaction = transactions[i];
				yield return new KeyValuePair<string, string>("FormIds[" + i + "]", transaction.FormId.ToString());
			}
			for (int i = 0; i < transactions.Count; i++) {
				ITransaction transaction = transactions[i];
				int dataSubmittionActivitiesCount = 0;
				// Counts the activities by full enumeration because only an enumerable is
				// available.
				foreach (IDataSubmittionActivity dataSubmittionActivity in transaction.GetDataSubmittionActivities()) {
					dataSubmittionActivitiesCount++;
				}
				yield return new KeyValuePair<string, string>("Transactions[" + transaction.FormId + "].ExpectedSubmitCount", dataSubmittionActivitiesCount.ToString());
			}
		}

		[TypeConverter(typeof(CustomDataTypeConverter))]
		[LocalizedCategory("Extensibility")]
		[LocalizedName("CustomData_txt", typeof(IActivity))]
		[LocalizedDescription("CustomData_desc", typeof(IActivity))]
		[Editor(typeof(CustomDataCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public CustomDataCollection CustomData
		{
			get { return this._customData; }
			set {
				// Null is rejected, so CustomData can be enumerated without a null check.
				if (value == null)
					throw new ArgumentNullException("value", "Custom Data cannot be null.");

				this._customData = value;
			}
		}

		public void ApplyTemplate(TemplateFactory templateFactory, bool forceOverwrite) {
			// Old template references are stripped first, so repeated calls leave at most one
			// template reference.
			RemoveTemplates();
			// The start-up template is added unless the behaviour is Override and custom scripts
			// remain. For example, Override with one custom script adds nothing, while Extend, or
			// Override with no scripts, adds the template.
			if (ScriptBehaviour != ScriptBehaviour.Override || Scripts.Count == 0)
				Scripts.Add(templateFactory.GetTemplateItemReference("WorkflowDesigner_StartUp.occsx"));
		}


		/// <summary>
		/// Removes all template script references from the project
		/// </summary>
		public void RemoveTemplates() {
			// ToArray takes a snapshot, because removing items while the lazy Where is still
			// enumerating Scripts would break that enumeration.
			foreach (ContentId foundTemplate in Scripts.Where(item => item.IsTemplateId).ToArray())
				Scripts.Remove(foundTemplate);
		}

		public void Accept(IWorkflowNodeVisitor nodeVisitor) {
			nodeVisitor.VisitProject(this);
		}

		/// <summary>
		/// A project is no questionnaire node: like the workflow items it has no node visitor and
		/// no backend object.
		/// </summary>
		public override object Accept(NodeVisitor visitor, object[] parameters) {
			// Both questionnaire-node entry points throw, so callers must use the
			// IWorkflowNodeVisitor overload.
			throw new NotSupportedException();
		}

		public override object ConvertToBackendObject() {
			throw new NotSupportedException();
		}

		public override string GetNodeTypeId() {
			// This fixed type id is what node-type checks compare against.
			return "project";
		}

		public bool HasPermission(IRole role, PermissionType permissionType) {
			// This method and the permission methods that follow delegate to the security
			// resource. Only the IPermission overloads of Add and Remove, GrantWriteAccess and
			// GrantReadAccess also raise OnChanged here.
			return this._securityResource.HasPermission(role, permissionType);
		}


		public void AddPermission(IRole role, AccessType accessType, PermissionType permissionType) {
			this._securityResource.AddPermission(role, accessType, permissionType);
		}

		public void AddPermission(IRole role, IPermission permission) {
			this._securityResource.AddPermission(role, permission);
			this.OnChanged(EventArgs.Empty);
		}

		public void RemovePermission(IRole role, IPermission permission) {
			this._securityResource.RemovePermission(role, permission);
			this.OnChanged(EventArgs.Empty);
		}


		public IPermissionBinding GetPermissionBindingForRole(IRole role) {
			return this._securityResource.GetPermissionBindingForRole(role);
		}


		public IPermissionBinding[] GetAllPermissionBindings() {
			return this._securityResource.GetAllPermissionBindings();
		}

		[Browsable(false)]
		public event PermissionBindingEventHandler PermissionChanged;


		[Browsable(false)]
		public event EventHandler PermissionsCleared;


		public void RemoveAllPermissions() {
			this._securityResource.RemoveAllPermissions();
		}

		public void RemovePermissionsForRole(IRole role) {
			this._securityResource.RemovePermissionsForRole(role);
		}

		public void RemovePermissionsByType(PermissionType type) {
			this._securityResource.RemovePermissionsByType(type);
		}

		public void GrantWriteAccess(IRole role) {
			this._securityResource.GrantWriteAccess(role);
			OnChanged(EventArgs.Empty);
		}


		public void GrantReadAccess(IRole role) {
			this._securityResource.GrantReadAccess(role);
			OnChanged(EventArgs.Empty);
		}

		public void GrantSigningAccess(IRole role) {
			this._securityResource.GrantSigningAccess(role);
		}

		public void ReplacePermissions(IRole role, IPermission[] permissions) {
			this._securityResource.ReplacePermissions(role, permissions);
		}

		public override bool CanAdd(Type o) {
			if (o == null) {
				throw new ArgumentNullException("o");
			}

			// Only types that implement an interface named like IWorkflowGroup may be added as
			// children; a null type throws.
			return (o.GetInterface(typeof(IWorkflowGroup).Name) != null);
		}

		public override bool CanRemove(INode childnode) {
			// At least one child must remain. For example, with 3 children, removing 2 is allowed
			// (3 > 2), but removing all 3 is not.
			return (Children.Count > 1);
		}

		public override bool CanRemove(NodeCollection childNodes) {
			return (Children.Count > childNodes.Count);
		}

		/// <summary>
		/// Every key written here must match a key read by the deserialization constructor.
		/// _manualPurposes, _categories and WEChanged are not written.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		  info.AddValue("_scripts", this._scripts);
		  info.AddValue("_scriptBehaviour", this.ScriptBehaviour);
			info.AddValue("_securityResource", this._securityResource);
			info.AddValue("_showPhases", _showPhases);
			info.AddValue("_showGroups", _showGroups);
			info.AddValue("_roles", this._roles);
			info.AddValue("_enableSignCheck", this._enableSignCheck);
			info.AddValue("_enableSuperSensitiveSignCheck", this._enableSuperSensitiveSignCheck);
			info.AddValue("_hidden", this._hidden);
			info.AddValue("_culture", this._culture);
			info.AddValue("_ocmsVersion", this._ocmsVersion);
			info.AddValue("_projectWasConvertedFromPreviousVersion", this._projectWasConvertedFromPreviousVersion);
			info.AddValue("_defaultPurposes", this._defaultPurposes);
			info.AddValue("_customData", this.CustomData);
		}

		public override void OnDeserialization(object sender) {

			base.OnDeserialization(sender);

			// The deserialization constructor does not set parents, so each role is pointed back
			// at this project once the object graph is complete.
			foreach (INode node in this._roles) {
				node.Parent = this;
			}
		}

		/// <summary>
		/// Runs for both public constructors. The security resource and the roles get this project
		/// as owner. Scripts is assigned last, through the property, so its Changed handler is
		/// hooked.
		/// </summary>
		void Init() {
			this._securityResource = new NodeSecurityResource(this);
			this._securityResource.PermissionChanged += new PermissionBindingEventHandler(this.OnPermissionChanged);
			this._securityResource.PermissionsCleared += new EventHandler(this.OnPermissionsCleared);
			this._roles = new NodeCollection(this);
			this._customData = new CustomDataCollection(this);
			// The id of the content item cannot be changed, so initial it with the nddId of the project.
			ContentId = new ImportExport.ContentId(_id, ContentTypeIds.Project);
			this.Scripts = new ImportExport.ContentIdCollection();
		}

		void ScriptIdChanged(object sender, EventArgs e) {
			// Passes a change in the script collection on as a change of the project itself.
			this.OnChanged(e);
		}

		void OnPermissionsCleared(object sender, EventArgs e) {
			if (this.PermissionsCleared != null) {
				// Re-raises with the project as sender, so subscribers never see the internal
				// security resource.
				this.PermissionsCleared(this, e);
			}
		}

		void OnPermissionChanged(object sender, PermissionBindingEventArgs e) {
			if (this.PermissionChanged != null) {
				// Same forwarding as above, for a single permission binding.
				this.PermissionChanged(this, e);
			}
		}
	}
}
