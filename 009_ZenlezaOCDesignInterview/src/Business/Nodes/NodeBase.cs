using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Commands;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Exceptions;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.OCMS.Localization;
using System.Runtime.InteropServices;
using Attribute = System.Attribute;
using AttributeCollection = System.ComponentModel.AttributeCollection;
using ErrorCode = Zenleza.OC.Design.Interview.Business.Services.ErrorCode;
using StatusInfo = Zenleza.OC.Design.Interview.Business.Services.StatusInfo;

namespace Zenleza.OC.Design.Interview.Business.Nodes
{
	/// <summary>
	/// This base class exposes the properties essential for all nodes.
	/// </summary>
	[TypeConverter(typeof(PropertySorter))]
	[Serializable]
	[PropertyDisplayable(typeof (Services.INodePropertyDisplayable))]
	public abstract class NodeBase : ICustomTypeDescriptor, INode, IDisposable, IIconable, IPropertyDisplayableObject, IReferencedObject, IDeserializationCallback, ISerializable
	{
		public abstract object Accept(NodeVisitor visitor, object[] parameters);

		public abstract bool CanAdd(Type o);

		public abstract bool CanRemove(INode childnode);

		public abstract bool CanRemove(NodeCollection childNodes);

		public abstract object ConvertToBackendObject();

		public abstract string GetNodeTypeId();

		/// <summary>
		/// Constructor used for serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected NodeBase(SerializationInfo info, StreamingContext context)
		{

			// Event handlers on the child collection are not wired here; OnDeserialization
			// attaches them once the whole graph has been read.
			_referencesCache = new List<IReference>();
			_children = (NodeCollection)info.GetValue("_children", typeof(NodeCollection));
			_text = info.GetString("_text");
			_id = info.GetString("_id");
			_description = info.GetString("_description");
			_messages = (List<string>)info.GetValue("_messages", typeof (List<string>));
			_disableValidation = info.GetBoolean("_disableValidation");
			_legacyProperties = (Dictionary<string, object>) info.GetValue("_legacyProperties", typeof (Dictionary<string, object>));
			// The root instance id is stored at save time and read back here; a node saved outside
			// a tree carries Guid.Empty.
			_rootInstanceId = (Guid)info.GetValue("_rootInstanceId", typeof (Guid));
			_externalId = info.GetUInt32("_externalId");
			_showOnlyWhen = info.GetString("_showOnlyWhen");
		}

		/// <summary>
		/// Creates a new <see cref="NodeBase"/> instance.
		/// </summary>
		/// <param name="id">identifier id.</param>
		protected NodeBase(string id)
			: this()
		{
			// Validation is turned off while the id is set so that the uniqueness check cannot
			// throw during construction.
			DisableValidation = true;
			UniqueID = id;
			DisableValidation = false;
		}


		protected Guid RootInstanceId
		{
			get { return _rootInstanceId; }
		}
		/// <summary>
		/// Creates a new <see cref="NodeBase"/> instance.
		/// </summary>
		/// <param name="id">identifier id.</param>
		/// <param name="text">displayed text.</param>
		protected NodeBase(string id, string text) : this(id, text, "")
		{
		}

		/// <summary>
		/// Creates a new <see cref="NodeBase"/> instance.
		/// </summary>
		/// <param name="id">identifier id.</param>
		/// <param name="text">displayed text.</param>
		/// <param name="description">Description.</param>
		protected NodeBase(string id, string text, string description) : this()
		{
			// Description and Text are set with validation off, so construction never rejects HTML
			// content; _text is written directly and raises no change events.
			DisableValidation = true;
			Description = description;
			_text = text;
			UniqueID = id;
			DisableValidation = false;
		}

		/// <summary>
		/// Creates a new <see cref="NodeBase"/> instance.
		/// </summary>
		protected NodeBase()
		{
			_children = new NodeCollection(this);
			_children.NodeAdded += OnNodeAdded;
			_children.NodeRemoved += OnNodeRemoved;
			_children.NodeMoved += OnNodeMoved;
			_children.RangeMoved += OnRangeMoved;
			_children.RangeAdded += OnRangeAddedOrInserted;
		}


		/// <summary>
		/// Creates a new <see cref="NodeBase"/> instance as a copy of the specified node.
		/// </summary>
		/// <param name="copyFrom">The node that is the source of the copy operation.</param>
		protected NodeBase(INode copyFrom)
		{
			// This copy constructor does not chain to the parameterless constructor, so it wires the
			// child collection's events itself; children are not copied.
			DisableValidation = true;
			_children = new NodeCollection(this);
			_children.NodeAdded += OnNodeAdded;
			_children.NodeRemoved += OnNodeRemoved;
			_children.NodeMoved += OnNodeMoved;
			_children.RangeMoved += OnRangeMoved;
			_children.RangeAdded += OnRangeAddedOrInserted;
			_text = copyFrom.Text;
			_parent = null;
			Description = copyFrom.Description;
			// Writing the field skips the sibling uniqueness check and the IDChanged and Changed
			// events that the Id setter would raise.
			_id = copyFrom.Id; //ok to use field since this action does not raise id changed event
			_externalId = copyFrom.ExternalId;
			DisableValidation = false;
		}


		protected virtual void OnRangeAddedOrInserted(object sender, NodeRangeEventArgs e)
		{
			// Every child from the first inserted index to the end shifts position, so each of
			// them and its whole subtree gets a new identity path.
			FireIdentityPathChangedOnSubtree(e.IndexOrOffset, Children.Count);
		}

		protected virtual void OnRangeMoved(object sender, NodeRangeEventArgs e)
		{
			var count = Children.Count;
			// A rotation by a multiple of the child count leaves every child at its old index, so
			// no path changes; any other offset may renumber all children. Count is never zero
			// when a range was moved, so the modulo is defined.
			var remainder = -e.IndexOrOffset % count;
			if (remainder != 0)
			{
				FireIdentityPathChangedOnSubtree(0, count);
			}
		}

		private readonly Dictionary<string, object> _legacyProperties = new Dictionary<string, object>();
		private string _description = string.Empty;
		protected string _id = string.Empty;
		private string _text = string.Empty;

		/// <summary>
		/// Set to true to bypass certain validation. This property can be used
		/// when building tree structure and setting properties in a specific
		/// order. Set this property to false when building is completed, thus
		/// ensuring that the tree has integrity. 
		/// </summary>
		[Browsable(false)]
		public bool DisableValidation
		{
			get { return _disableValidation; }
			set { _disableValidation = value; }
		}

		[Browsable(false)]
		public uint ExternalId
		{
			get { return _externalId; }
			set
			{
				_externalId = value;
				OnChanged(EventArgs.Empty);
			}
		}


		/// <summary>
		/// Return the attributes for this object.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// Returns the class name of this object.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		String ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		/// <summary>
		/// Returns the component name of this object.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		/// <summary>
		/// Returns the type converter for this object.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// Returns the default event.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		/// <summary>
		/// Returns the default property.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		/// <summary>
		/// Returns an editor of the specified type supported by this object.  The
		/// default implementation simply calls into TypeDescriptor's version,
		/// which does its own default reflection.
		/// </summary>
		/// <param name="editorBaseType"></param>
		/// <returns></returns>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Returns the events supported by this object.  The default implementation
		/// simply calls into TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <returns></returns>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Returns the events supported by this instance using the specified
		/// events as a filter.  The default implementation simply calls into
		/// TypeDescriptor's version, which does its own
		/// default reflection.
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Returns the properties supported on this instance.  The default
		/// implementation calls through to TypeDescriptor's version which
		/// first checks for a type descriptor and then falls back to the
		/// default reflection mechanism.
		/// </summary>
		/// <returns></returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		/// <summary>
		/// Returns the properties supported on this instance using the
		/// specified attribute array as a filter.  The default
		/// implementation calls through to TypeDescriptor's version which
		/// first checks for a type descriptor and then falls back to the
		/// default reflection mechanism.
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// Descriptors are built once per instance and reused; FlushPropertyCache must be
			// called when a subclass changes what OnPropertyConstructing would return.
			if (_properties == null)
			{
				var list = new List<PropertyDescriptorAdapter>();
				var type = GetType();
				foreach (var pi in type.GetProperties())
				{
					var constructorAttributes = new List<Attribute>(Array.ConvertAll(pi.GetCustomAttributes(true), o => (Attribute)o));
					// Read-only starts from the ReadOnly(true) attribute and may be changed by the
					// override before it is applied.
					var readOnly = constructorAttributes.Contains(ReadOnlyAttribute.Yes);
					if (OnPropertyConstructing(pi, ref readOnly, constructorAttributes))
					{
						continue;
					}
					var descriptor = PropertyDescriptorAdapter.Create(pi, type, constructorAttributes);
					list.Add(descriptor);
					// The read-only flag is set after creation because the adapter constructor
					// only reads it from attributes, which ignores the override's decision.
					descriptor.ReadOnly = readOnly;
				}
				_properties = list.ToArray();
			}
			return new PropertyDescriptorCollection(_properties);
		}

		/// <summary>
		/// Returns the property owner.  The default returns this.
		/// </summary>
		/// <param name="pd"></param>
		/// <returns></returns>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// Called when the object is desirialized. Implemented so that we can reattach event handles
		/// since events will be null after deserialization of an object WITH eventhandles attached.
		/// </summary>
		/// <param name="sender"></param>
		public virtual void OnDeserialization(object sender)
		{
			_children.NodeAdded += OnNodeAdded;
			_children.NodeRemoved += OnNodeRemoved;
			_children.NodeMoved += OnNodeMoved;
			_children.RangeMoved += OnRangeMoved;
			_children.RangeAdded += OnRangeAddedOrInserted;

			// Parent is set on each direct child after deserialization; each child restores its
			// own children in its own callback.
			ResetParentPropertyOnAllChildren();
		}

		internal void ResetParentPropertyOnAllChildren()
		{
			foreach (INode node in Children)
			{
				node.Parent = this;
			}
		}


		/// <summary>
		/// Returns the root node of the three.
		/// </summary>
		/// <returns></returns>
		public virtual IRootnode FindRoot()
		{
			if (Parent != null)
			{
				return Parent.FindRoot();
			}
			return null;
		}

		public void Touch()
		{
			
		}

		public void FlushPropertyCache()
		{
			_properties = null;
		}

		public virtual void ImportNodes(IEnumerable<INode> nodes)
		{
			if (nodes == null)
			{
				throw new ArgumentNullException("nodes");
			}
			// Children are added before post-processing, so each imported node already has its
			// parent and position when PostImportProcessing runs on it and its whole subtree.
			Children.AddRange(nodes);
			foreach (var node in nodes)
			{
				foreach (var childNode in node.Preorder)
				{
					childNode.PostImportProcessing();
				}
			}
		}

		public virtual void ImportNodes(int position, IEnumerable<INode> nodes)
		{
			Trace.Assert(nodes != null, "nodes != null");

			// Nodes are inserted from position onward, and the same post-import pass then runs
			// over every node in each imported subtree.
			Children.InsertRange(position, nodes);
			foreach (var node in nodes)
			{
				foreach (var childNode in node.Preorder)
				{
					childNode.PostImportProcessing();
				}
			}
		}


		/// <summary>
		/// Overridden in nodes that need to post process settings after import.
		/// Will be called for all child nodes is a subtree that has been imported.
		/// </summary>
		public virtual void PostImportProcessing()
		{
			//By default nothing done. Subclasses may add some processing.
		}


		/// <summary>
		/// Calls <see cref="InnerFindContainer" />. If <see cref="Parent" /> is <see langword="null" />, <see langword="null" />
		/// is returned.
		/// </summary>
		/// <seealso cref="InnerFindContainer" />
		/// <returns>
		/// A value corresponding to <see cref="InnerFindContainer" />.
		/// </returns>
		public virtual ILayoutableContainer FindContainer()
		{
			return Parent == null ? null : ((NodeBase)Parent).InnerFindContainer();
		}

		/// <summary>
		/// Calls <see cref="FindContainingPage"/> on <see cref="Parent"/>. If <see cref="Parent"/> is <see langword="null" />, <see langword="null" /> is returned.
		/// </summary>
		public virtual IPage FindContainingPage()
		{
			return Parent != null ? Parent.FindContainingPage() : null;
		}


		[Browsable(false)]
		public IEnumerable<INode> Preorder
		{
			get { return EnumeratorFactory.CreatePreorderEnumerator(this); }
		}

		[Browsable(false)]
		public IEnumerable<INode> Postorder
		{
			get { return EnumeratorFactory.CreatePostorderEnumerator(this); }
		}

		/// <summary>
		/// Tries to find a node with the specified unique id.
		/// </summary>
		/// <param name="uniqueId">The id to search for.</param>
		/// <returns>The first node found with the specified id or null if no node is found.</returns>
		public INode FindNodeByUniqueID(string uniqueId)
		{			
			if(UniqueID == uniqueId)
			{
				return this;
			}

			// The search is depth-first in child order and stops at the first match.
			return Children.Select(node => node.FindNodeByUniqueID(uniqueId)).FirstOrDefault(foundNode => foundNode != null);
		}

		public bool IsIdUnique(string id)
		{
			// Only direct children are checked, not the whole tree.
			return Children[id] == null;
		}

		/// <summary>
		/// Since the GetType().Name isn't always unique (f.ex. QuestionText/AssumedAnswerText) this method does nothing but call GetType().Name for all nodes
		/// that use this method as theire node type. For those nodes that needs to be unique (f.ex. QuestionText and AssumedAnswerText)
		/// they must override this method!
		/// </summary>
		/// <returns></returns>
		public virtual string GetNodeTypeName()
		{
			return GetType().Name;
		}


		/// <summary>
		/// All external resources references by children. By default there are no external resources.
		/// </summary>
		/// <returns></returns>
		public virtual IEnumerable<ContentId> GetExternalResources()
		{
			yield break;
		}


		/// <summary>
		/// Create a unique Id for the specified node within the this nodes child nodes
		/// </summary>
		/// <param name="node">The node to test</param>
		/// <returns>A string representing the unique id</returns>
		public string CreateUniqueIdForNode(INode node)
		{
			return CreateUniqueIdForNode(node, Children);
		}

		/// <summary>
		/// Create a unique Id for the specified node given the specified childnodes that will be its context
		/// </summary>
		/// <param name="node">The node to test</param>
		/// <param name="nodes">The context container for the node to belong to</param>
		/// <returns>A string representing the unique id</returns>
		/// <exception cref="ArgumentNullException"></exception>
		public string CreateUniqueIdForNode(INode node, NodeCollection nodes)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			if (nodes == null)
			{
				throw new ArgumentNullException("nodes");
			}


			string id = node.Id;
			if (string.IsNullOrEmpty(id))
			{
				id = node.GetNodeTypeName();
			}

			//Check if we have have a trailing number in the id
			int suffixNumber = 1;
			string prefixId = id;

			// The prefix is greedy and the suffix needs at least one digit, so only the last digit
			// is taken as the number: "Q12" splits into "Q1" and "2" and the next candidate is
			// "Q13".
			var match = Regex.Match(id, @"^(?<id_prefix>.*)(?<number_suffix>[0-9]+)$");


			if (match.Success)
			{
				suffixNumber = int.Parse(match.Groups["number_suffix"].Value) + 1;
				prefixId = match.Groups["id_prefix"].Value;
			}
			else
			{
				//Add trailing #1 if necessary
				id = id + suffixNumber;
			}

			// A clash with the node itself is not a clash, so a node already in the collection
			// keeps its current id. Blank ids are always replaced.
			while (id.Trim().Length == 0 || ((nodes[id] != null) && (nodes[id] != node)))
			{
				// Candidates count upward from the parsed suffix plus one; with "Q1" taken by
				// another node the loop tries "Q2", then "Q3" and so on until one is free.
				id = prefixId + (suffixNumber++).ToString(CultureInfo.InvariantCulture);
			}

			return id;
		}

		/// <summary>
		/// Implemented to display a custom text instead of the "Text" property. 
		/// </summary>
		/// <param name="displayType"></param>
		/// <returns></returns>
		public virtual string GetDisplayText(DisplayTypeEnum displayType)
		{
			return Text;
		}


		[Browsable(false)]
		public NodeCollection Children
		{
			get { return _children; }
		}


		public IEnumerable<INode> GetDescendants()
		{
			// Descendants are collected depth-first, each node placed before its own descendants.
			var returnList = new NodeCollection();
			foreach (var node in Children)
			{
				returnList.Add(node);
				returnList.AddRange(node.GetDescendants());
			}
			return returnList;
		}


		public IEnumerable<INode> GetAncestors()
		{
			var node = Parent;
			while (node != null)
			{
				yield return node;
				node = node.Parent;
			}
		}


		[Browsable(false)]
		public IList<string> Messages
		{
			get
			{
				if (_messages == null)
				{
					return null;
				}
				return _messages;
			}
		}


		/// <summary>
		/// Called to add a validation message to the list of "error/warning/messages" that might be displayed after
		/// validating this node.
		/// </summary>
		/// <param name="message"></param>
		/// <returns>index of element</returns>
		public int AddMessage(string message)
		{
			if (_messages == null)
			{
				_messages = new List<string>();
			}
			// The root is told its message list is stale so it can refresh; a node with no root
			// just keeps the message.
			var root = FindRoot();
			if (root != null)
			{
				root.DirtyMessages();
			}

			_messages.Add(message);
			// The returned index is valid only until an earlier message is removed.
			return _messages.Count - 1;
		}


		/// <summary>
		/// Removes a message from the node.
		/// </summary>
		/// <param name="index"></param>
		public string RemoveMessage(int index)
		{
			if (_messages != null)
			{
				// An index out of range throws before anything is removed or the root is marked
				// dirty.
				var message = _messages[index];
				_messages.RemoveAt(index);

				var root = FindRoot();
				if (root != null)
				{
					root.DirtyMessages();
				}
				return message;
			} 
			return null;
		}

		/// <summary>
		/// Indicates if the current node is "below" the specified parent node.
		/// </summary>
		/// <param name="parent">The proposed parent node.</param>
		/// <returns></returns>
		public bool IsChildOf(INode parent)
		{
			for (INode node = Parent; node != null; node = node.Parent)
			{
				if (ReferenceEquals(parent, node))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Uniquely identifies this node within the current tree
		/// </summary>
		/// <returns>a unique string</returns>
		[Browsable(false)]
		public virtual string UniqueID
		{
			get
			{
				var buffer = new StringBuilder();

				// Only group ancestors contribute to the unique id, joined with ":-"; for a node
				// "Q1" inside group "G" inside a page, the result is "G:-Q1".
				for (INode node = Parent; (node is IGroup) || (node is IWorkflowGroup); node = node.Parent)
				{
					buffer.Insert(0, node.Id + ":-");
				}
				buffer.Append(Id);
				return buffer.ToString();
			}
			set
			{
				if (value != null)
				{
					// Only the part after the last ":-" becomes the Id, so setting "G:-Q1" stores
					// "Q1"; the group prefix is implied by the node's position.
					int lastIndexOf = value.LastIndexOf(":-", StringComparison.InvariantCulture);

					Id = value.Substring(lastIndexOf == -1 ? 0 : lastIndexOf + 2);
				}
				else
				{
					Id = null;
				}
			}
		}


		[Browsable(false)]
		public virtual string IdentityPath
		{
			get
			{
				string result;
				if (Parent != null)
				{
					var index = Parent.Children.IndexOf(this);
					var parentIndex = Parent.IdentityPath;
					if (parentIndex == String.Empty)
					{
						// Paths are one-based and dotted, so the third child of the second
						// top-level child reads "2.3". A node without a parent has an empty path,
						// which its children treat as having no prefix.
						result = (index + 1).ToString(CultureInfo.InvariantCulture);
					}
					else
					{
						result = parentIndex + "." + (index + 1);
					}
				}
				else
				{
					result = String.Empty;
				}
				// The first computed path is cached so that OnIdentityPathChanged has an old value
				// to compare against; later reads never overwrite it.
				if (_identityPath == null)
				{
					_identityPath = result;
				}
				return result;
			}
		}

		/// <summary>
		/// Raised when the identity path has changed.
		/// </summary>
		private EventHandler<NodeEventArgs> IdentityPathChangedEvent;
		private string _identityPath;
		private List<string> _messages;
		private INode _parent;
		[NonSerialized] private PropertyDescriptor[] _properties;
		[NonSerialized]private IPropertyDisplayable _propertyDisplayable;
		[NonSerialized]private object _propertyObject;
		[NonSerialized]private object _tag;
		private readonly Guid _rootInstanceId;
		private string _showOnlyWhen;
		private uint _externalId;
		private readonly NodeCollection _children;
		private bool _disableValidation;


		/// <summary>
		/// Occurs when Identity path (f.ex. 1.2.5) has changed. 
		/// </summary>
		public event EventHandler<NodeEventArgs> IdentityPathChanged
		{
			add { IdentityPathChangedEvent += value; }
			remove { IdentityPathChangedEvent -= value; }
		}

		public void FireIdentityPathChanged()
		{
			OnIdentityPathChanged(new NodeEventArgs(this));
		}

		public virtual XsltReceiptDisplayType GetXsltReceiptDisplayType()
		{
			return XsltReceiptDisplayType.Ignore;
		}

		/// <summary>
		/// Id of the current node
		/// </summary>
		[LocalizedCategory("BasicData")]
		[LocalizedName("Id_txt", typeof(INode))]
		[LocalizedDescription("Id_desc", typeof(INode))]
		[PropertyOrder(130)]
		public virtual string Id
		{
			get { return _id; }
			set
			{
				if (Parent != null)
				{
					// A duplicate id among siblings throws only while validation is enabled; with
					// validation off the duplicate is stored.
					foreach (var node in Parent.Children)
					{
						if ((node.Id == value) && (!ReferenceEquals(node, this)))
						{
							ValidationFailed(ErrorCode.IdentifierMustBeUnique);
						}
					}
				}
				_id = value;
				OnIDChanged(EventArgs.Empty);
				OnChanged(EventArgs.Empty);
			}
		}


		/// <summary>
		/// Text property.
		/// </summary>
		[LocalizedCategory("BasicData")]
		[LocalizedName("Text_txt", typeof(INode))]
		[LocalizedDescription("Text_desc", typeof(INode))]
		[PropertyOrder(110)]
		public virtual string Text
		{
			get { return _text; }
			set
			{
				if (!DisableValidation)
				{
					// An invalid value is rejected without raising events and the old text is
					// kept, but only when validation is enabled; with validation off any text is
					// stored.
					if (!Validation.ValidateText(_text, value))
					{
							ValidationFailed(ErrorCode.InvalidHTMLInsideText);
							return;
					}
				}				
				_text = value;
				OnTextChanged(EventArgs.Empty);
				OnChanged(EventArgs.Empty);
			}
		}


		/// <summary>
		/// Description of this node. This is informational and has no effekt on the final product.
		/// </summary>
		[LocalizedCategory("BasicData")]
		[LocalizedName("Description_txt", typeof(INode))]
		[LocalizedDescription("Description_desc", typeof(INode))]
		[PropertyOrder(120)]
		public string Description
		{
			get { return _description; }
			set
			{
				if (!DisableValidation)
				{
					if (!Validation.ValidateText(_description, value))
					{
						ValidationFailed(ErrorCode.InvalidHTMLInsideText);
						return;
					}
				}
				_description = value;
				OnDescriptionChanged(new EventArgs());
				OnChanged(EventArgs.Empty);
			}
		}


		public virtual bool CanMoveUpDown(INode childNode)
		{
			return ! Children.IsReadOnly;
		}

		public virtual bool CanMoveUpDown(NodeCollection childNodes)
		{
			return !Children.IsReadOnly;
		}


		/// <summary>
		/// Adds a new node to the children of this node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public virtual int Add(INode node)
		{
			return _children.Add(node);
		}

		/// <summary>
		/// Adds a new node to the children of this node.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public int Add(INode node, bool skipIntegrityCheck)
		{
			return _children.Add(node, skipIntegrityCheck);
		}

		/// <summary>
		/// Insert the node just below the specified siblingnode. I.e. the node comes right after the specified node.
		/// </summary>
		public virtual int AddBelow(INode sibling)
		{
			if (sibling == null)
			{
				throw new ArgumentNullException("sibling");
			}
			if (Parent == null)
			{
				throw new InvalidOperationException("Parent cannot be null when calling AddBelow");
			}
			// The new sibling goes right after this node in the parent's children, so this node
			// must already be one of them.
			int index = Parent.Children.IndexOf(this) + 1;
			Parent.Children.Insert(index, sibling);

			return index;
		}


		/// <summary>
		/// Parent node of this node
		/// </summary>
		[Browsable(false)]
		public INode Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				// ParentChanging fires before the field changes and ParentChanged after, and both
				// get the new parent, not the old one.
				OnParentChanging(new NodeEventArgs(value));
				_parent = value;
				OnParentChanged(new NodeEventArgs(value));
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Mainly intended for adding temporary associations between objects.
		/// </summary>
		[Browsable(false)]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		/// <summary>
		/// Returns icon associated with node.
		/// Icon name is Type.Name of the node by Default
		/// </summary>
		[Browsable(false)]
		public virtual string IconName
		{
			get
			{
				return GetType().Name;
			}
		}


		[Browsable(false)]
		public virtual object PropertyObject
		{
			get { return _propertyObject; }
			set { _propertyObject = value; }
		}

	    [Browsable(false)]
	    public int InitialOrder { get; set; }


	    public void Dispose()
		{
			// Disposed fires after cleanup, and its handlers are then dropped so they are not kept
			// alive by the disposed node.
			Dispose(true);
			OnDisposed(EventArgs.Empty);
			Disposed = null;
		}

		[Browsable(false)]
		public virtual IPropertyDisplayable PropertyDisplayable
		{
			get { return _propertyDisplayable; }
			set { _propertyDisplayable = value; }
		}

		public virtual ICommand CreateCommand(string commandName)
		{
			if(commandName == "save")
			{
				var root = FindRoot();
				if(root != null)
				{
					return ((IPropertyDisplayableObject)root).CreateCommand(commandName);
				}
			}
			return null;
		}

		public virtual ICommand CreateSetCommand(string propertyName, object newValue)
		{
			return new SetValueCommand(this, newValue, propertyName);
		}

		public virtual ICommand CreateSetCommand(PropertyInfo property, object newValue)
		{
			return new SetValueCommand(this, newValue, property);
		}

		[Browsable(false)]
		public IDictionary<string, object> LegacyProperties
		{
			get { return _legacyProperties; }
		}

		public virtual ITransaction GetTransaction()
		{
			if (Parent != null)
			{
				return Parent.GetTransaction();
			}
			return null;
		}

		public bool CanCreateCommand(string commandName)
		{
			if ("save" == commandName)
			{
				var root = FindRoot(); 
				// Saving is offered only when the root belongs to a content environment with a
				// name.
				return root != null && root.ContentId.GetContentEnvironmentName() != null;
			}
			return false;
		}

		public int GetNestingLevel()
		{
			if (Parent == null)
			{
				return 0;
			}

			return 1 + Parent.GetNestingLevel();
		}

		/// <summary>
		/// Serialization code.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Listeners get a chance to flush cached state into the fields before the fields are
			// written.
			OnFlushCache();

			info.AddValue("_children", _children);
			info.AddValue("_text", _text);
			// The Id property is written rather than the field, so a subclass override of Id
			// decides what gets saved.
			info.AddValue("_id", Id);
			info.AddValue("_description", _description);
			info.AddValue("_messages", _messages);
			info.AddValue("_disableValidation", _disableValidation);
			info.AddValue("_legacyProperties", _legacyProperties);
			var root = FindRoot();
			// Guid.Empty marks a node that had no root when it was serialized.
			info.AddValue("_rootInstanceId", root != null ? root.InstanceId : Guid.Empty);
			info.AddValue("_externalId", _externalId);
			info.AddValue("_showOnlyWhen", _showOnlyWhen);
		}


		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler Changed;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler<NodeEventArgs> ParentChanging;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler<NodeEventArgs> ParentChanged;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler DescriptionChanged;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler FlushCache;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler TextChanged;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler IDChanged;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler Saved;

		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler Disposed;

		[Browsable(false)]
		public IList<IReference> ReferencesCache
		{
			get { return _referencesCache; }
		}

		public IList<IReference> GetAllReferences()
		{
			var retList = new List<IReference>();
			foreach (var node in Preorder)
			{
				retList.AddRange(((IReferencedObject)node).ReferencesCache);
			}
			return retList;
		}

		public virtual IEnumerable<string> GetUsedPurposes()
		{
			yield break;
		}

		public void OnFlushCache()
		{
			if (FlushCache != null)
			{
				FlushCache(this, EventArgs.Empty);
			}
		}


		internal void OnSaved(EventArgs args)
		{
			// Children are notified before this node, so a Saved handler sees its whole subtree
			// already notified.
			foreach (NodeBase child in Children)
			{
				child.OnSaved(args);
			}
			if (Saved != null)
			{
				Saved(this, args);
			}
		}

		protected void OnIconNameChanged(EventArgs args)
		{
			if (IconNameChanged != null)
			{
				IconNameChanged(this, args);
			}
		}


		private readonly List<IReference> _referencesCache = new List<IReference>();


		[field: NonSerialized]
		[Browsable(false)]
		public event EventHandler IconNameChanged;

		protected virtual void OnChanged(EventArgs args)
		{
			if (Changed != null)
			{
				Changed(this, args);
			}
		}

		protected virtual void OnTextChanged(EventArgs args)
		{
			if (TextChanged != null)
			{
				TextChanged(this, args);
			}
		}

		protected virtual void OnParentChanged(NodeEventArgs args)
		{
			if (ParentChanged != null)
			{
				ParentChanged(this, args);
			}

			if (Parent != null)
			{
				// The end index is exclusive, so Children.Count includes the last child in this
				// renumbering.
				FireIdentityPathChangedOnSubtree(0, Children.Count);
			}
		}

		protected virtual void OnParentChanging(NodeEventArgs args)
		{
			if (ParentChanging != null)
			{
				ParentChanging(this, args);
			}
		}

		protected virtual void OnDescriptionChanged(EventArgs e)
		{
			if (DescriptionChanged != null)
			{
				DescriptionChanged(this, e);
			}
		}

		protected virtual void OnIDChanged(EventArgs e)
		{
			if (IDChanged != null)
			{
				IDChanged(this, e);
			}
		}

		protected virtual void OnDisposed(EventArgs e)
		{
			if (Disposed != null)
			{
				Disposed(this, e);
			}
		}


		/// <summary>
		/// Implement this method to respond to lookup requests to find the two of nodes that implement
		/// <see cref="ILayoutableContainer" />.
		/// </summary>
		/// <seealso cref="FindContainer" />
		/// <returns>The found container or <see langword="null" />.</returns>
		protected virtual ILayoutableContainer InnerFindContainer()
		{
			return Parent == null ? null : Parent.FindContainer();
		}


		protected void OnIdentityPathChanged(NodeEventArgs args)
		{
			// The cached path is updated only when a handler is attached; without listeners the
			// cache keeps its first value and a later subscriber sees the change on the next call.
			var newPath = IdentityPath;
			if ((_identityPath != newPath) && (IdentityPathChangedEvent != null))
			{
				_identityPath = newPath;
				IdentityPathChangedEvent(this, args);
			}
		}

		public virtual string GetDefaultLayout()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Add the new node after a certain child node.
		/// </summary>
		/// <param name="childNode">An existing node in this node's children collection</param>
		/// <param name="nodeToAdd">The node to add to this node's children collection</param>
		/// <returns>The index of the added node.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="nodeToAdd"/> is null</exception>
		/// <exception cref="ArgumentException"><paramref name="childNode"/> is not a child to this item.</exception>        
		public int AddBelow(INode childNode, INode nodeToAdd)
		{
			if (nodeToAdd == null)
			{
				throw new ArgumentNullException("nodeToAdd");
			}
			if (!_children.Contains(childNode))
			{
				throw new ArgumentException(string.Format("{0} is not a child node to this node.", childNode));
			}
			// The returned index is where nodeToAdd now sits, one past childNode.
			int index = _children.IndexOf(childNode) + 1;
			_children.Insert(index, nodeToAdd);

			return index;
		}

		/// <summary>
		/// This throws only while validation is enabled; with validation off callers carry on as if
		/// the check had passed.
		/// </summary>
		protected void ValidationFailed(ErrorCode code, params object[] args)
		{
			if (!DisableValidation)
			{
				throw new ValidationException(new StatusInfo(this, code, StatusFlag.Error), args);
			}
		}

		/// <summary>
		/// Formats the object in a readable manner - used during debugging.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Group.ToFriendlyId(UniqueID);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				Tag = null;
				Changed = null;
				ParentChanged = null;
				ParentChanging = null;
				DescriptionChanged = null;
				IDChanged = null;
				FlushCache = null;
				Saved = null;
				if (Children != null)
				{
					Children.Dispose();
				}
				if (_propertyDisplayable != null)
				{
					((IDisposable)_propertyDisplayable).Dispose();
				}
				_propertyDisplayable = null;
				_tag = null;
			}
		}

		protected virtual void OnNodeMoved(object sender, NodeMovedEventArgs e)
		{
			if (e.FromIndex < e.ToIndex)
			{
				// Moving down from index 2 to 5 shifts children 2 through 5, so the loop runs over
				// indexes 2..5 by passing an exclusive end of 6.
				FireIdentityPathChangedOnSubtree(e.FromIndex, e.ToIndex + 1);
				return;
			}
			// Moving up from 5 to 2 touches the same span, indexes 2..5, with 2 as start and 6 as
			// exclusive end.
			FireIdentityPathChangedOnSubtree(e.ToIndex, e.FromIndex + 1);
		}

		protected virtual void OnNodeAdded(object sender, NodeEventArgs args)
		{
			// The index is looked up after insertion, so every sibling from the new node to the
			// end is renumbered.
			var index = Children.IndexOf(args.Node);
			FireIdentityPathChangedOnSubtree(index, Children.Count);
		}

		protected virtual void OnNodeRemoved(object sender, NodeRemovedEventArgs args)
		{
			// The removed slot is now taken by the next sibling, so renumbering starts at the
			// removed index.
			FireIdentityPathChangedOnSubtree(args.Index, Children.Count);
		}

		/// <summary>
		/// The second argument is an exclusive end index, not a count; callers pass Children.Count
		/// to reach the last child.
		/// </summary>
		private void FireIdentityPathChangedOnSubtree(int startIndex, int count)
		{
			for (var i = startIndex; i < count; i++)
			{
				var child = (NodeBase)Children[i];
				// The event fires only when the cached path differs from the recomputed one, so
				// calling this on unchanged children raises nothing.
				child.FireIdentityPathChanged();
				child.FireIdentityPathChangedOnSubtree(0, child.Children.Count);
			}
		}

		private sealed class PropertyDescriptorAdapter : PropertyDescriptor
		{
			private readonly Type _componentType;

			/// <summary>
			/// Default value of the property as specified by the <see cref="DefaultValueAttribute"/>, or null if no attribute is defined.
			/// </summary>
			private readonly object _defaultValue;
			private readonly PropertyInfo _property;

			PropertyDescriptorAdapter(PropertyInfo property, Type componentType, Attribute[] attributes)
				: base(property.Name, attributes)
			{
				if (property == null)
				{
					throw new ArgumentNullException("property");
				}

				if (componentType == null)
				{
					throw new ArgumentNullException("componentType");
				}

				var attribute = (DefaultValueAttribute)Attributes[typeof(DefaultValueAttribute)];
				if (attribute != null)
				{
					_defaultValue = attribute.Value;
				}

				ReadOnly = Attributes.Matches(ReadOnlyAttribute.Yes);

				_property = property;
				_componentType = componentType;
			}

			public override Type ComponentType
			{
				get { return _componentType; }
			}

			public override bool IsReadOnly
			{
				get { return ReadOnly; }
			}

			public bool ReadOnly { get; set; }

			public override Type PropertyType
			{
				get { return _property.PropertyType; }
			}


			public static PropertyDescriptorAdapter Create(PropertyInfo property, Type componentType, List<Attribute> properties)
			{
				// Only the first ConditionalBrowsable attribute is turned into a Browsable
				// attribute; the break also stops the loop from visiting the item just appended.
				for (var i = 0; i < properties.Count; i++)
				{
					var attr = properties[i];
					var conditionalBrowsableAttribute = attr as ConditionalBrowsableAttribute;
					if (conditionalBrowsableAttribute != null)
					{
						properties.Add(new BrowsableAttribute(conditionalBrowsableAttribute.Browsable));
						break;
					}
				}

				var attributes = properties.ToArray();
				return new PropertyDescriptorAdapter(property, componentType, attributes);
			}


			public override bool CanResetValue(object component)
			{
				if (_defaultValue == null)
				{
					return false;
				}

				var currentValue = GetValue(component);
				// A null current value is reported as not resettable even when a default exists.
				return currentValue != null && !currentValue.Equals(_defaultValue);
			}

			public override object GetValue(object component)
			{
				return _property.GetValue(component, new object[0]);
			}

			public override void ResetValue(object component)
			{
				SetValue(component, _defaultValue);
			}

			public override void SetValue(object component, object value)
			{
				// Values set on nodes go through a command on the root's command stack so the
				// change can be undone; other components are set directly by reflection.
				var node = component as NodeBase;
				if (node != null)
				{
					var setCommand = node.CreateSetCommand(_property, value);
					var root = node.FindRoot();
					if (root == null)
					{
						// A node not yet attached to a tree with a root cannot be edited through
						// the property grid, because there is no command stack to record the
						// change.
						throw new NotSupportedException("Cannot set the value of a node that does not have a root.");
					}
					var commandStackService = (ICommandStackService) ((IServiceProvider) root).GetService(typeof (ICommandStackService));
					if (commandStackService == null)
					{
						throw new NotSupportedException("Cannot set the value of a node that does not have a command stack service.");
					}
					commandStackService.CommandStack.Execute(setCommand);
				}
				else
				{
					_property.SetValue(component, value, new object[0]);
				}
			}

			public override bool ShouldSerializeValue(object component)
			{
				var currentValue = GetValue(component);
				if (_defaultValue == null && currentValue == null)
				{
					return false;
				}
				else
				{
					// A value is serialized only when it differs from the default; with no default
					// attribute any non-null value counts as different.
					return !((currentValue == null) ? _defaultValue == null : currentValue.Equals(_defaultValue));
				}
			}
		}

		public IEnumerable<INode> GetEnumerator()
		{
			return EnumeratorFactory.CreatePreorderEnumerator(this);
		}

		/// <summary>
		/// Called for each property while the property descriptors are built.
		/// Return true to leave the property out.
		/// </summary>
		/// <returns></returns>
		protected virtual bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
		{
            return false;
		}


		/// <summary>
		/// Called recursivley on all nodes to achive a list of external resourcess that are referenced in the description of a node.
		/// </summary>
		protected internal virtual List<IContentItem> GetEmbeddedContentItems(IContentEnvironment<IContentItem> contentEnvironment, IContentVersionProvider versionProvider)
		{
			return new List<IContentItem>();
		}

		[Browsable(false)]
		public string ShowOnlyWhen
		{
			get { return _showOnlyWhen; }
			set
			{
				_showOnlyWhen = value;
				OnChanged(EventArgs.Empty);

			}
		}

        protected void FillExpression(string expression, CustomProperties customProperties, string name, string functionName)
        {
            // An empty expression is skipped before the argument checks, so null properties or
            // names are then accepted without error.
            if (string.IsNullOrEmpty(expression))
            {
                return;
            }
            if (customProperties == null)
            {
                throw new ArgumentNullException("customProperties");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (functionName == null)
            {
                throw new ArgumentNullException("functionName");
            }

            IList<string> references;
            var result = JavaScriptFacade.ParseExpression(expression, this, functionName, out references);
            customProperties.UpdateExpression(name,
                               expression,
                               result,
                               "1",
                               references);
        }
	}
}
