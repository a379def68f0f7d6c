/*
 * Wraps an INode so that a property viewer can list, draw and edit it. The constructor requires
 * the node and a service provider, and caches an icon for the node if an IIconService is
 * registered. The Node setter moves the subscription to the node's Changed event, so any change to
 * the wrapped node is passed on through this object's own Changed event. PropertyObject and
 * SelectableObjectsContainer choose what the viewer edits and lists. Equality and hashing follow
 * the wrapped node, so two wrappers of the same node compare equal.
 */
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Design.Common;
using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface;
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    public class INodePropertyDisplayable : IDisposable, IPropertyDisplayable
    {
        /// <summary>
        /// Fetched once in the constructor and disposed in Disposing; if it stays null, DrawItem
        /// draws the text only.
        /// </summary>
        Image icon;
        INode node;
        IServiceProvider serviceProvider;

        public INodePropertyDisplayable(INode node, IServiceProvider serviceProvider)
        {
            // Only the node is checked; serviceProvider is dereferenced on the next lines, so it
            // must not be null either.
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            // Goes through the property setter so that the Changed subscription on the node is
            // made here; nothing is subscribed to this object's Changed yet, so the event raised
            // there reaches no one.
            this.Node = node;
            this.serviceProvider = serviceProvider;
            IIconService iconService = (IIconService)this.serviceProvider.GetService(typeof(IIconService));
            if(iconService != null)
            {
                icon = iconService.GetIcon(node);
            }
        }

        #region IPropertyDisplayable Members

        /// <summary>
        /// The node
        /// </summary>
        public virtual INode Node
        {
            get
            {
                return node;
            }
            set
            {
                // Detaches from the old node before replacing it, so events from a node this
                // wrapper no longer holds are not forwarded.
                if (node != null)
                {
                    node.Changed -= new EventHandler(node_Changed);
                }
                node = value;
                if (node != null)
                {
                    node.Changed += new EventHandler(node_Changed);
                }
                // Raised with this wrapper as sender on every assignment, even when the value is
                // null or the same node.
                OnChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler Changed;

        /// <summary>
        /// The object whose properties are shown
        /// </summary>
        public object PropertyObject
        {
            get
            {
                // The node's own property object wins; only when it has none are extender
                // properties built, and this happens anew on every read.
                if (this.Node.PropertyObject == null)
                {
                    IExtenderPropertiesProvider propertiesProvider = (IExtenderPropertiesProvider)this.serviceProvider.GetService(typeof(IExtenderPropertiesProvider));
                    if (propertiesProvider == null)
                    {
                        // Both services must be registered; the exception names whichever one is
                        // missing.
                        throw new NoNullAllowedException("IExtenderPropertiesProvider");
                    }

                    ICommandStackService commandStackService = (ICommandStackService)this.serviceProvider.GetService(typeof(ICommandStackService));
                    if (commandStackService == null)
                    {
                        throw new NoNullAllowedException("ICommandStackService");
                    }

                    return propertiesProvider.GetExtenderProperties(Node, commandStackService.CommandStack);
                }
                else
                {
                    return Node.PropertyObject;
                }
            }
        }

        public object InnerObject
        {
            get
            {
                return Node;
            }
        }

        public void DrawItem(DrawItemEventArgs e, Font font)
        {
            e.DrawBackground();

            if (icon != null)
            {
                e.Graphics.DrawImage(icon, e.Bounds.X, e.Bounds.Y);
            }

            // The text starts one row height to the right of the bounds, leaving a square for the
            // icon: with bounds X = 0 and Height = 16 the text begins at x = 16.
            e.Graphics.DrawString(Node.ToString(), font, Brushes.Black, new RectangleF(e.Bounds.X + new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4).Width, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));

            e.DrawFocusRectangle();
        }

        public ICollection SelectableObjectsContainer
        {
            get
            {
                // A node with a parent offers all of its siblings for selection, itself included;
                // a root node offers only itself.
                if (Node != null && Node.Parent != null)
                {
                    return Node.Parent.Children;
                }
                else
                {
                    return new object[] { Node };
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Disposing(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        private void node_Changed(object sender, EventArgs e)
        {
            OnChanged(sender, e);
        }

        protected virtual void OnChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(sender, e);
            }
        }

        public override string ToString()
        {
            string name = ResourceFacade.Instance.GetText("NodeNames", Node.GetType().Name);

            // Pages are labelled by their description and every other node by its Id, after the
            // localized name found under the node's type name.
            return string.Format("{0} - {1}", name, (Node is IPage) ? Node.Description : ((INode)Node).Id);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            INodePropertyDisplayable otherObject = (obj as INodePropertyDisplayable);
            // Uses == on object, which is reference equality, so two wrappers are equal only when
            // they wrap the very same node instance.
            if (otherObject != null && otherObject.InnerObject == this.InnerObject)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return this.InnerObject.GetHashCode();
        }

        protected virtual void Disposing(bool disposing)
        {
            if (disposing)
            {
                // Cleared before Node is set to null, so the Changed event that the Node setter
                // raises reaches no handler during disposal.
                Changed = null;
                if (icon != null)
                {
                    icon.Dispose();
                    icon = null;
                }
                // The setter also unsubscribes from the node's Changed event.
                Node = null;
                serviceProvider = null;
            }
        }

        /// <summary>
        /// Passes false, so Disposing releases nothing; all cleanup happens only through Dispose.
        /// </summary>
        ~INodePropertyDisplayable()
        {
            Disposing(false);
        }
    }
}
