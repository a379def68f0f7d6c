/*
 * Shows an IGroup node as a group box that holds other layout elements and gives them a grid; the
 * grid size, legacy row labels and caption all come from the node. Initialize links the node back
 * to this control through CoreLayoutElement and copies the node's text. When the node's text
 * changes, the caption is refreshed and Changed is raised. Remove and Dispose clear the link.
 * GetLayout and GetLastRow convert pixel positions into grid cells, and property display and
 * command creation are passed on to the node.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Business.Nodes;


namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class GroupLayoutElement : System.Windows.Forms.GroupBox, ILayoutElementCore, ILayoutContainer
	{
		IGroup _element = null;

		public GroupLayoutElement(IGroup element)
		{
			this.Initialize(element);
		}

		public GroupLayoutElement()
		{

		}

		/// <summary>
		/// copyFrom everything except the IGroup element
		/// </summary>
		public GroupLayoutElement(IGroup baseElement, GroupLayoutElement copyFrom)
		{
			this.Top = copyFrom.Top;
			this.Left = copyFrom.Left;
			this.Width = copyFrom.Width;
			this.Height = copyFrom.Height;

			this.Initialize(baseElement);
		}

		#region ILGroup Members

		public void Initialize(IGroup element)
		{
			// A null element is ignored and the current node stays in place. When a node is
			// replaced, the old TextChanged handler is removed first, so only the current node
			// drives the caption.
			if(element != null)
			{

				if(this._element != null)
					this._element.TextChanged -= new EventHandler(this._element_TextChanged);

				this._element = element;
				this._element.CoreLayoutElement = this;

				// Once _element is set, the Text setter reads the node's text, so this and any
				// later assignment copy the node text whatever value is given.
				this.Text = this._element.Text;

				this._element.TextChanged += new EventHandler(this._element_TextChanged);
			}
		}

		public int GridSizeX
		{
			get{return this._element.GridSizeX;}
		}

		public int GridSizeY
		{
			get{return this._element.GridSizeY;}
		}

		public ILayoutableContainer BaseElement
		{
			get{return this._element;}		
		}

		public int GetLastRow()
		{
			// The result is the lowest grid row reached by any child's bottom edge, and at least
			// 1. With a grid height of 20, a child at Top 40 with Height 25 ends at pixel 65,
			// which is row 3.
			int last = 1;
			int gridY = this.BaseElement.GridSizeY;
			foreach(System.Windows.Forms.Control control in this.Controls)
			{
				if(((control.Top + control.Height)/gridY) > last)
					last = (control.Top + control.Height)/gridY;
			}

			return last;
		}

		public ILayoutPositioner GetLayoutPositioner()
		{
			return new LayoutElementPositioner(this);
		}

		public void Add(ILayoutElement item)
		{
			Control control = item as System.Windows.Forms.Control;
			// Items that are not Windows Forms controls are skipped without an error.
			if(null!=control)
			{
				this.Controls.Add(control);
			}
		}

		/// <summary>
		/// Legacy row labels keyed by row number, counting from 1; null when no node is attached.
		/// </summary>
		protected IDictionary RowIds
		{
			get
			{
				if(this._element == null)
					return null;
				
				return this._element.LegacyIds;
			}
		}

		void ILayoutContainer.Initialize(ILayoutableContainer element)
		{
			if(element is IGroup)
				this.Initialize((IGroup)element);
		}


		#endregion

		#region ILayoutElementCore Members

		public XmlNode GetLayout(XmlNode parentNode)
		{
			if(parentNode == null)
				throw new ArgumentNullException("parentNode");

			if(this._element != null)
			{
				// The parent's grid, not the group's own, places the group: Left 50 with a parent
				// grid width of 20 gives column 2. Unlike the selector, no layout part is written.
				int gridX = ((ILayoutContainer)this.Parent).BaseElement.GridSizeX;
				int gridY = ((ILayoutContainer)this.Parent).BaseElement.GridSizeY;
				InsertTagData data = new InsertTagData(this._element.UniqueID,this.GetType().FullName,this.Top / gridY, this.Left / gridX, this.Width / gridX, this.Height / gridY);
				return data.ToXml(parentNode);
			}
			return null;
		}

		void ILayoutElement.Initialize(ILayoutable element)
		{
			if(element is IGroup)
				this.Initialize((IGroup)element);	
		}

		ILayoutable ILayoutElement.BaseElement
		{
			get{return this._element;}
		}

		public ILayoutElement Clone (ILayoutable baseElement)
		{
			return new GroupLayoutElement((IGroup)baseElement,this);
		}

		public ILayoutElement Clone ()
		{
			return this.Clone((ILayoutable)this.BaseElement);
		}

		public void Remove()
		{
			if(this._element != null)
			{
				this._element.CoreLayoutElement = null;
			}
		}

		#endregion

		#region IDisposable Members

		protected override void Dispose (bool disposing)
		{
			if(disposing)
			{
				// Clears the node's back-reference to this control before the base class releases
				// the window.
				this.Remove();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Text Methods

		public override string Text
		{
			get{return base.Text;}
			set
			{
				// While a node is attached, the given value is discarded, so the caption can only
				// change through the node.
				if(this._element != null)
					base.Text = this._element.Text;
				else
					base.Text = value;
			}
		}

		#endregion // Text Methods

		public event EventHandler Changed;
		protected virtual void OnChanged(EventArgs e)
		{
			// A node must be attached; setting Text pulls in the node's current text before
			// subscribers are told.
			this.Text = this._element.Text;

			if(this.Changed != null)
				this.Changed(this,e);
		}

		private void _element_TextChanged(object sender, EventArgs e)
		{
			this.OnChanged(EventArgs.Empty);
		}
		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		#region WindowsFormsControls

		protected override void OnPaint(PaintEventArgs e)
		{
			if(this.RowIds != null && this._element != null)
			{
				// Keys must be ints. Each label is drawn in gray at x 2 and centred in its row:
				// for row 3, grid height 20 and text height 13, y = 2 * 20 + 10 - 6.5 = 43.5, and
				// GridSizeY / 2 uses integer division.
				foreach(int rowId in this.RowIds.Keys)
				{
					Single height = e.Graphics.MeasureString(this.RowIds[rowId].ToString(),this.Font).Height;
					e.Graphics.DrawString(
						this.RowIds[rowId].ToString(),
						this.Font,
						new SolidBrush(Color.Gray),2f,
						((rowId - 1f) * this._element.GridSizeY) + ((this._element.GridSizeY/2) - (height/2f)));
				}
			}
 
			// Had to move the IDictionary enumeration up above the base paint call because
			// Keys would get run out in this underlying call
			base.OnPaint (e);

		}			
		#endregion // Windows Forms Control

		#region IPropertyDisplayable Members

		public IPropertyDisplayable PropertyDisplayable
		{
			get
			{
				if(this.BaseElement != null)
					return ((IPropertyDisplayableObject)this.BaseElement).PropertyDisplayable;
				else 
					return null;
			}
			set
			{
				// Setting with no node throws NotSupportedException, while reading with no node
				// returns null.
				if(this.BaseElement != null)
					((IPropertyDisplayableObject)this.BaseElement).PropertyDisplayable = value;
				else
					throw new NotSupportedException("Object not initialized");
			}
		}

		#endregion

		#region IPropertyDisplayableObject Members

		public Zenleza.OC.Design.Common.LegacyFramework.ICommand CreateCommand(string commandName)
		{
			if(this.BaseElement != null)
				return ((IPropertyDisplayableObject)this.BaseElement).CreateCommand(commandName);
			else
				return null;
		}

		public bool CanCreateCommand(string commandName)
		{
			return this.BaseElement != null && ((IPropertyDisplayableObject)this.BaseElement).CanCreateCommand(commandName);
		}

		#endregion
	}
}
