/*
 * Shows a small picture-box marker for the selector extender of an IUsesSelectorExtender node. The
 * marker is 20 by 20 pixels, and its icon is loaded from the LayoutElements folder beside the
 * executing assembly when that file exists. Assigning BaseElement first unhooks the old node's
 * Disposed event and clears its back-reference. It then stores the new node, points the node's
 * ExtenderLayoutElement at this control and hooks Disposed, so the field is cleared when the node
 * is disposed. GetLayout converts the pixel position and size into grid cells of the parent
 * container and writes them as XML with the node's UniqueID and the "selector" part.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Common.LegacyFramework;


namespace Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements
{
	[PropertyDisplayable(typeof(LayoutExtenderPropertyDisplayable))]
	public class SelectorLayoutElement : PictureBox, ILayoutExtenderElement
	{
		#region Member variables
		/// <summary>
		/// DefaultSize returns this, so a new control starts at 20 by 20 pixels until Width and
		/// Height are set.
		/// </summary>
		private static Size _defaultSize = new Size(20,20);

		private IUsesSelectorExtender _element = null;
		private ILayoutElementExtenderProperties _elementProperties = null;
		private IPropertyDisplayable _propertyDisplayable;
		#endregion

		#region Constructor
		public SelectorLayoutElement():base()
		{
			this.SizeMode = PictureBoxSizeMode.CenterImage;
			this.BorderStyle = BorderStyle.None;
			this.Configure();
		}

		/// <summary>
		/// Stores the node straight into the field and skips the BaseElement setter, so here the
		/// node's ExtenderLayoutElement is not set and no Disposed handler is hooked.
		/// </summary>
		public SelectorLayoutElement(IUsesSelectorExtender element):this()
		{
			this._element = element;
		}

		/// <summary>
		/// Copies everything except the IUsesSelectorExtender element
		/// </summary>
		protected SelectorLayoutElement(IUsesSelectorExtender element, SelectorLayoutElement copyFrom) : base()
		{
			// Position and size are copied before Initialize so the clone covers the same cells;
			// extender properties and the property displayable are not carried over.
			this.Top = copyFrom.Top;
			this.Left = copyFrom.Left;
			this.Width = copyFrom.Width;
			this.Height = copyFrom.Height;

			this.Initialize(element);
			this.Configure();
		}
		#endregion // Constructor

		#region ILayoutElementExtender Members
		/// <summary>
		/// This method is used by the LayoutExtenderPropertyDisplayable class
		/// </summary>
		public object ExtenderProperties
		{
			get
			{
				return this._elementProperties;
			}
			set
			{
				// Because of the as cast, a value of any other type is stored as null.
				this._elementProperties = value as ILayoutElementExtenderProperties;
			}
		}
		#endregion // ILayoutElementExtender Members

		#region ILayoutComponent Members

		public Type GetUsesType()
		{
			return typeof(IUsesSelectorExtender);
		}
		public string LayoutPart
		{
			get{return "selector";}
		}

		public object Accept(ILayoutExtenderElementVisitor visitor, params object[] parameters)
		{
			return visitor.Visit(this,parameters);
		}

		public XmlNode GetLayout(XmlNode parentNode)
		{
			if(parentNode == null)
				throw new ArgumentNullException("parentNode");

			if(this._element != null)
			{
				// The control must sit inside an ILayoutContainer. Integer division rounds pixels
				// down to cells: Top 45 with a grid height of 20 gives row 2, and Width 30 with a
				// grid width of 20 gives 1 cell.
				int gridX = ((ILayoutContainer)this.Parent).BaseElement.GridSizeX;
				int gridY = ((ILayoutContainer)this.Parent).BaseElement.GridSizeY;

				InsertTagData data = new InsertTagData(((INode)this._element).UniqueID, this.LayoutPart, this.GetType().FullName,this.Top / gridY, this.Left / gridX, this.Width / gridX, this.Height / gridY);
				return data.ToXml(parentNode);
			}
			return null;
		}

		public void Initialize(ILayoutable element)
		{
			((IUsesSelectorExtender)element).ExtenderLayoutElement = this;
			this.BaseElement = element;
		}

		public ILayoutable BaseElement
		{
			get{return this._element;}
			set
			{
				// The old node is detached while the field still holds it, and the new node is
				// attached only after the field has been assigned.
				this.OnBaseElementChanging(this, EventArgs.Empty);
				this._element = (IUsesSelectorExtender)value;
				this.OnBaseElementChanged(this, EventArgs.Empty);
			}
		}

		public ILayoutElement Clone(ILayoutable baseElement)
		{
			return new SelectorLayoutElement((IUsesSelectorExtender)baseElement, this);
		}

		public ILayoutElement Clone()
		{
			return this.Clone(this.BaseElement);
		}

		#endregion // ILayoutComponent Members

		public event EventHandler Changed;

		protected virtual void OnChanged(EventArgs e)
		{
			if(this.Changed != null)
			{
				this.Changed(this,e);
			}
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion


		protected void Configure()
		{
			// When the file is absent, Image stays unset; the path is built from the assembly's
			// location, not from the working directory.
			string iconName = "picker_icon.bmp";
			string imageLocation = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),"LayoutElements\\" + iconName);

			if(File.Exists(imageLocation))
			{
				this.Image = Image.FromFile(imageLocation);
			}
		}

		public void Remove()
		{
			if(this._element != null)
			{
				// Clears only the node's back-reference; the field and the Disposed handler remain
				// until Dispose.
				this._element.ExtenderLayoutElement = null;
			}
		}

		protected override Size DefaultSize
		{
			get
			{
				return _defaultSize;
			}
		}

		protected void OnBaseElementChanged(object sender, EventArgs e)
		{
			if(this._element != null)
			{
				this._element.ExtenderLayoutElement = this;
				((INode)this._element).Disposed += new EventHandler(this._core_Disposed);
			}
		}

		protected void OnBaseElementChanging(object sender, EventArgs e)
		{
			if(this._element != null)
			{
				((INode)this._element).Disposed -= new EventHandler(this._core_Disposed);
				this._element.ExtenderLayoutElement = null;
			}
		}

		private void _core_Disposed(object sender, EventArgs e)
		{
			// With the field cleared, GetLayout returns null and command creation treats the
			// control as having no node.
			this._element = null;
		}

		#region IPropertyDisplayableObject Members

		public IPropertyDisplayable PropertyDisplayable
		{
			get
			{
				return this._propertyDisplayable;
			}
			set
			{
				this._propertyDisplayable = value;
			}
		}
	
		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Remove runs while the field still holds the node, so its back-reference can be
				// cleared. The property displayable is cast to IDisposable before it is disposed,
				// so it must implement that interface.
				this.Remove();

				if(this.BaseElement != null)
				{
					((INode)this._element).Disposed -= new EventHandler(this._core_Disposed);
				}

				this._element = null;
				this._elementProperties = null;
				if(this._propertyDisplayable != null)
					((IDisposable)this._propertyDisplayable).Dispose();

				this._propertyDisplayable = null;

				this.Changed = null;
			}
			base.Dispose(disposing);
		}

		#endregion


		#region IPropertyDisplayableObject Members

		public ICommand CreateCommand(string commandName)
		{
			// Forwarding requires the node to implement IPropertyDisplayableObject; with no node,
			// no command is made and CanCreateCommand returns false.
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
