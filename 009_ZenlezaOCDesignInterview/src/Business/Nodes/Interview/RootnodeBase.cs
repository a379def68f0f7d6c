namespace Zenleza.OC.Design.Interview.Business.Nodes.Interview
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Windows.Forms;

    using Zenleza.OC.Design.Common;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Common.Icons;
    using Zenleza.OC.Design.Interview.Business.ImportExport;
    using Zenleza.OC.Design.Interview.Business.Nodes.TaskFlow;
    using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
    using Zenleza.OC.Design.Interview.Business.Services;
    using Zenleza.OC.Design.Interview.Interface.Nodes;
    using Zenleza.OC.OCMS.Localization;

    /// <summary>
    /// Represents a root node, ie. some base functionality.
    /// </summary>
    [Serializable]
    public abstract class RootnodeBase : NodeBase, IRootnode, IPropertyDisplayable
    {
        #region Fields
        /// <summary>
        /// The unique id for new removed nodes. This allows identification of nodes from simultaneously instances.
        /// </summary>
        private readonly Guid _instanceId = Guid.NewGuid();

        /// <summary>
        /// The content id, ie. node type and node name.
        /// </summary>
        private ContentId _contentId;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RootnodeBase"/> class. 
        /// Create a rootnode by giving all its attributes.
        /// </summary>
        /// <param name="id">
        /// The node id.
        /// </param>
        /// <param name="text">
        /// The node text.
        /// </param>
        /// <param name="description">
        /// The node description.
        /// </param>
        protected RootnodeBase(string id, string text, string description)
            : base(id, text, description)
        {
            this._icon = this.GetIcon();
        }

        /// <summary>
        /// Returns null when no icon service can be found. DrawItem then draws text only.
        /// </summary>
        private Image GetIcon()
        {
            IIconService iconService = (IIconService)this.GetService(typeof(IIconService));
            Image icon = null;
            if (iconService != null)
            {
                icon = iconService.GetIcon(this);
            }

            return icon;
        }

        /// <summary>
        /// Tells whether the serialization info holds an entry with the given name.
        /// </summary>
        private static bool HasValue(SerializationInfo info, string name)
        {
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootnodeBase"/> class. 
        /// Creates a rootnode without any attributes.
        /// </summary>
        protected RootnodeBase()
        {
            this._icon = this.GetIcon();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootnodeBase"/> class.
        /// Creates a rootnode by a text id.
        /// </summary>
        /// <param name="id">
        /// The node id.
        /// </param>
        protected RootnodeBase(string id)
            : base(id)
        {
            this._icon = this.GetIcon();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RootnodeBase"/> class.
        /// </summary>
        /// <param name="info">
        /// The info.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        protected RootnodeBase(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            // Reads the values written by GetObjectData, with the flags stored as strings and
            // parsed back with bool.Parse.
            this._lastUsedServer = info.GetString("_lastUsedServer");
            this._lastCredentials = !HasValue(info, "_lastUserName") ? null : new Credentials(
                info.GetString("_lastUserName"), 
                // The password is not written (see GetObjectData), so the copy gets an empty one.
                string.Empty, 
                info.GetString("_lastDomain"), 
                bool.Parse(info.GetString("_lastUseWindowsAuthentication")),
                bool.Parse(info.GetString("_lastUseCurrentWindowsUser")));
            this._contentId = (ContentId)info.GetValue("_contentId", typeof(ContentId));
            // This overwrites the Guid created by the field initializer, so a restored node keeps
            // its saved identity.
            this._instanceId = (Guid)info.GetValue("_instanceId", typeof(Guid));
            this._icon = this.GetIcon();
        }

        /// <summary>
        /// Fired when something tabbed is changing.
        /// </summary>
        public event CancelEventHandler StateChanging;

        /// <summary>
        /// Fired when something tabbed has changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Fired when a nodes has been selected.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeSelected;

        /// <summary>
        /// Gets or sets the content id, ie. node type and node name.
        /// </summary>
        [Browsable(false)]
        public ContentId ContentId
        {
            get
            { 
                return this._contentId; 
            }

            set
            { 
                this._contentId = value;
                // A null id stays null, so only a node that already has an id follows the content
                // name. When the id is set, a null value throws, because its Name is read.
                this._id = this._id != null ? this._contentId.Name : null;
            }
        }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [LocalizedCategory("BasicData")]
        [LocalizedName("Id_txt", typeof(INode))]
        [PropertyOrder(130)]
        [LocalizedDescription("Id_desc", typeof(INode))]
        public override string Id
        {
            get
            {
                return base.Id;
            }

            set
            {
                // Keeps the content name in step with the id. Validation runs only when there is a
                // content id and the name really changes, so setting the same id again is never
                // checked.
                if (this._contentId != null && value != this._contentId.Name)
                {
                    if (!Validation.ValidateElementID(value))
                    {
                        this.ValidationFailed(ErrorCode.IllegalCharacterInIdentifier);
                    }

                    this._contentId.Name = value;
                }

                base.Id = value;
                // Listeners bound to Text are told after every set, even when the value did not
                // change.
                this.OnTextChanged(new PropertyChangedEventArgs("Text"));
            }
        }

        /// <summary>
        /// Gets all messeges from all nodes in this rootnode.
        /// </summary>
        /// <returns>
        /// All messages in the tree.
        /// </returns>
        public MessageCollection GetMessages()
        {
            // The tree is walked once and the result is reused. Any change to node messages must
            // be followed by DirtyMessages, or callers keep getting the old collection. Every
            // caller gets the same shared instance.
            if (this._messageCollectionCache == null)
            {
                this._messageCollectionCache = GetMessages(this, new MessageCollection());
            }

            return this._messageCollectionCache;
        }

        /// <summary>
        /// Gets all messeges from all nodes in this rootnode.
        /// </summary>
        /// <param name="node">
        /// Which node to get messages from.
        /// </param>        
        /// <param name="messages">
        /// Collection of messages.
        /// </param>
        /// <returns>
        /// All messages in the tree.
        /// </returns>
        private static MessageCollection GetMessages(INode node, MessageCollection messages)
        {
            // A node with null Messages adds nothing, but its children are still visited. A node's
            // messages come before those of its children.
            if (node.Messages != null)
            {
                foreach (string message in node.Messages)
                {
                    messages.Add(message, node);
                }
            }

            foreach (INode childNode in node.Children)
            {
                GetMessages(childNode, messages);
            }

            return messages;
        }

        /// <summary>
        /// Raises the StateChanging event.
        /// </summary>
        /// <param name="args">
        /// The event args.
        /// </param>
        protected void OnStateChanging(CancelEventArgs args)
        {
            if (this.StateChanging != null)
            {
                this.StateChanging(this, args);
            }
        }

        /// <summary>
        /// Raises the StateChanged event.
        /// </summary>
        /// <param name="args">
        /// The event args.
        /// </param>
        protected void OnStateChanged(EventArgs args)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(this, args);
            }
        }

        /// <summary>
        /// Raises the OnNodeSelected event.
        /// </summary>
        /// <param name="args">
        /// The event args.
        /// </param>
        protected void OnNodeSelected(NodeEventArgs args)
        {
            if (this.NodeSelected != null)
            {
                this.NodeSelected(this, args);
            }
        }

        /// <summary>
        /// Selects a node.
        /// </summary>
        /// <param name="node">
        /// The node to select.
        /// </param>
        public void SelectNode(INode node)
        {
            this.OnNodeSelected(new NodeEventArgs(node));
        }

        /// <summary>
        /// Tells the rootnode that its messages has been changed, and that its collection of messages must be rebuilt
        /// the next time a client request a collection of messages.
        /// </summary>
        public void DirtyMessages()
        {
            this._messageCollectionCache = null;
        }

        /// <summary>
        /// Gets the service.
        /// </summary>
        /// <param name="serviceType">
        /// Service type.
        /// </param>
        /// <returns>
        /// Service requested if found.
        /// <see langword="null"/> otherwise.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Until ServiceContainer is set, every lookup returns null. The container is not
            // serialized, so a restored node has none until it is set again.
            if (this._serviceContainer == null)
            {
                return null;
            }

            return this._serviceContainer.GetService(serviceType);
        }

        /// <summary>
        /// Gets or sets the reference to the service container to use. Only the rootnode has a reference to the container,
        /// and asks it self everytime a service is requested.
        /// </summary>
        [Browsable(false)]
        public IServiceContainer ServiceContainer
        {
            get
            {
               return this._serviceContainer;
            }

            set
            {
                this._serviceContainer = value;
            }
        }
        
        #region Private fields and properties

        /// <summary>
        /// The last used Generic server
        /// </summary>
        private string _lastUsedServer;

        /// <summary>
        /// The last used Generic credentials
        /// </summary>
        private Credentials _lastCredentials;

        /// <summary>
        /// Gets or sets the last used Generic server.
        /// </summary>
        [Browsable(false)]
        public string LastUsedServer
        {
            get { return this._lastUsedServer; }
            set { this._lastUsedServer = value; }
        }

        /// <summary>
        /// Gets or sets the last Generic credentials.
        /// </summary>
        [Browsable(false)]
        public Credentials LastCredentials
        {
            get { return this._lastCredentials; }
            set { this._lastCredentials = value; }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this content environment is new.
        /// </summary>
        [Browsable(false)]
        public bool IsNew
        {
            // Needs ContentId to be set. A null ContentId throws here rather than counting as new.
            get { return this.ContentId.GetContentEnvironmentName() == null; }
        }

        /// <summary>
        /// Gets the content environmetn this node was imported from, or <see langword="null"/> if it is a new environment.
        /// </summary>        
        /// <returns>
        /// The source environment.
        /// </returns>
        public IContentEnvironment<IRootnode> GetContentEnvironment()
        {
            if (this.ContentId != null && 
                this.ContentId.GetContentEnvironmentName() != null)
            {
                return ContentEnvironmentFactory.Instance.Get(this.ContentId.GetContentEnvironmentName());
            }

            return null;
        }

        /// <summary>
        /// Gets all external resources in the tree. Warning! Will give multiple hits if instantiated objcets exists in several scenarios etc.
        /// </summary>
        /// <param name="allowDublicatedNames">
        /// Whether or not to list objects with equal name, but different content names.
        /// </param>
        /// <returns>
        /// A list of Content Ids, which can be used to identify resources.
        /// </returns>
        public IEnumerable<ContentId> GetExternalResources(bool allowDublicatedNames)
        {
            // This is an iterator, so the tree is only walked when the result is enumerated. With
            // duplicates allowed, a resource used in several places is yielded once per use.
            if (allowDublicatedNames)
            {
                foreach (INode node in this.Preorder)
                {
                    foreach (ContentId contentId in node.GetExternalResources())
                    {
                        yield return contentId;
                    }
                }
                
                yield break; // break the iterator
            }

            // Only the keys matter; this dictionary is used as a set. The first hit in preorder
            // wins.
            Dictionary<string, string> ids = new Dictionary<string, string>();

            foreach (INode node in this.Preorder)
            {
                foreach (ContentId contentId in node.GetExternalResources())
                {
                    // For example, name "Form1" with content type "Dialog" gives the key
                    // "Form1Dialog".
                    string id = contentId.Name + contentId.TypeId.ContentTypeName;

                    if (ids.ContainsKey(id))
                    {
                        continue; // don't return this one
                    }

                    ids.Add(id, id);

                    yield return contentId;
                }
            }
        }

        /// <summary>
        /// Gets a child object based on its identity path.
        /// </summary>
        /// <param name="identityPath">
        /// The identity path with a 1-index base.
        /// </param>
        /// <returns>
        /// The child or <see langword="null"/> if it wasn't found.
        /// </returns>
        public INode FindNodeByIdentityPath(string identityPath)
        {
            // The path is 1-based, with each dot-separated number picking a child of the previous
            // node. For example, "2.1.3" is the third child of the first child of the root's
            // second child. A null or empty path throws ArgumentNullException.
            if (string.IsNullOrEmpty(identityPath))
            {
                throw new ArgumentNullException("identityPath");
            }

            int currentAnchor = 0;
            INode node = this;
            for (int i = 0; i < identityPath.Length; i++)
            {
                if (identityPath[i].Equals('.'))
                {
                    string number = identityPath.Substring(currentAnchor, i - currentAnchor);
                    // An empty segment such as "1..2" makes int.Parse throw FormatException. A
                    // number too large for an int throws OverflowException.
                    int index = int.Parse(number) - 1;
                    // An index past the last child means no such node, so null is returned rather
                    // than an exception.
                    if (index >= node.Children.Count)
                    {
                        return null;
                    }

                    node = node.Children[index];
                    
                    currentAnchor = i + 1; // skip the . itself in the next iteration
                }
                else if (!char.IsNumber(identityPath[i]))
                {
                    // Only digits and dots are allowed; any other character rejects the whole
                    // path.
                    throw new ArgumentException(string.Format("{0} is not a valid identity path.", identityPath), "identityPath");
                }
            }

            // The last number has no trailing dot, so it is handled after the loop. A trailing dot
            // leaves an empty string, which int.Parse rejects.
            string lastNumber = identityPath.Substring(currentAnchor);
            int lastIndex = int.Parse(lastNumber) - 1;
            return lastIndex >= node.Children.Count ? null : node.Children[lastIndex];
        }

        /// <summary>
        /// Gets the id identifying this instance.
        /// E.g. when a new rootnode is created a new id is created. 
        /// But that rootnode may be saved with different ids. Therefore unsaved rootnodes cannot be addressed by a server id.
        /// </summary>
        [Browsable(false)]
        public Guid InstanceId
        {
            get { return this._instanceId; }
        }

        #region IPropertyDisplayableObject Members

        /// <summary>
        /// Gets or sets the PropertyDisplayable, which must be set to <see langword="this"/>.
        /// </summary>
        [Browsable(false)]
        public override IPropertyDisplayable PropertyDisplayable
        {
            get
            {
                return this;
            }

            set
            {
                // The root always shows itself in the property viewer, so replacing it is refused.
                throw new NotSupportedException();
            }
        }

        #endregion

        #region IPropertyDisplayable Members

        /// <summary>
        /// Gets the inner object.
        /// </summary>
        [Browsable(false)]
        public object InnerObject
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Gets the object containing selectable objects.
        /// </summary>
        [Browsable(false)]
        public ICollection SelectableObjectsContainer
        {
            get
            {
                // A new one-element array is built on every call.
                return new object[] { this };
            }
        }

        #endregion

        #region IPropertyDisplayableObject Members

        /// <summary>
        /// Gets the property object.
        /// </summary>
        [Browsable(false)]
        public override object PropertyObject
        {
            get
            {
                return this;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        /// <summary>
        /// Finds the root node.
        /// </summary>
        /// <returns>
        /// The node.
        /// </returns>
        public override IRootnode FindRoot()
        {
            return this;
        }

        #region Copy, cut and paste framework

        /// <summary>
        /// Gets object data, all non non-serializable or already serialized data in base is filled in.
        /// </summary>
        /// <param name="info">
        /// Serialization info.
        /// </param>
        /// <param name="context">
        /// Streaming context.
        /// </param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key names here must match those read by the deserialization constructor.
            base.GetObjectData(info, context);

            info.AddValue("_lastUsedServer", this._lastUsedServer);
            if (this._lastCredentials != null)
            {
                // The password is left out, so it is never written in clear text; the copy gets an
                // empty one.
                info.AddValue("_lastUserName", this._lastCredentials.UserName);
                info.AddValue("_lastDomain", this._lastCredentials.Domain);
                // Written with the invariant culture so that bool.Parse reads back "True" or
                // "False" whatever the current culture.
                info.AddValue("_lastUseWindowsAuthentication", this._lastCredentials.UseWindowsAuthentication.ToString(CultureInfo.InvariantCulture));
                info.AddValue("_lastUseCurrentWindowsUser", this._lastCredentials.UseCurrentWindowsUser.ToString(CultureInfo.InvariantCulture));                
            }

            info.AddValue("_contentId", this._contentId);
            // Saved so that a restored copy keeps the same InstanceId instead of the fresh one
            // from the field initializer.
            info.AddValue("_instanceId", this._instanceId);
        }

        /// <summary>
        /// Called when descerialization of the whole object graph is completed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            foreach (NodeBase node in this.Preorder)
            {
                // the children and argument collections are not deserialized correctly, so fix this
                node.ResetParentPropertyOnAllChildren();
            }

            // A second pass runs so that post-import work runs only after parent links are fixed
            // on every node in the tree, not just on the nodes visited so far.
            foreach (NodeBase node in this.Preorder)
            {
                node.PostImportProcessing();
            }
        }
        #endregion

        /// <summary>
        /// State cache for the message colletion.
        /// </summary>
        [NonSerialized]
        private MessageCollection _messageCollectionCache;

        /// <summary>
        /// The service container used to handle service requests.
        /// </summary>
        [NonSerialized]
        private IServiceContainer _serviceContainer;

        /// <summary>
        /// The current icon.
        /// </summary>
        private Image _icon;

        /// <summary>
        /// Draws the node with the design of a rootnode.
        /// </summary>
        /// <param name="e">
        /// The event args.
        /// </param>
        /// <param name="font">
        /// The font.
        /// </param>
        public void DrawItem(DrawItemEventArgs e, Font font)
        {
            // always draw background like this
            e.DrawBackground();

            if (this._icon != null)
            {
                // The icon is drawn at its own size in the top-left corner of the item.
                e.Graphics.DrawImage(this._icon, e.Bounds.X, e.Bounds.Y);
            }

            // draw this node's text
            e.Graphics.DrawString(
                this.ToString(), 
                font, 
                Brushes.Black, 
                new RectangleF((e.Bounds.X + new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4).Width), e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

            // draw focus rectangle if has focus
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Releases all unmanged resources.
        /// </summary>
        /// <param name="disposing">
        /// Whether or not to clean up managed resources too.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (this._icon != null)
            {
                // The node disposes the image as its own. Setting the field to null makes later
                // DrawItem calls skip the icon.
                this._icon.Dispose();
                this._icon = null;
            }
        }
    }
}
