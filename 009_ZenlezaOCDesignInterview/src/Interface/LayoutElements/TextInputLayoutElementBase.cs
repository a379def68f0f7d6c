/*
 * Base for layout-designer text boxes bound to a text-input element. Initialize links the box and
 * the element both ways, shows the element's Id as the box text and follows IDChanged to keep it
 * current. GetLayout turns the box's position and size into grid units for the XML layout. The
 * property and command members forward to the bound element, and Remove and Dispose undo the
 * element's link back to the box.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements {
	using System;
	using System.Windows.Forms;
	using System.Xml;
	
	using Zenleza.OC.Design.Interview.Business;
	using Zenleza.OC.Design.Interview.Business.Nodes;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;
	using Zenleza.OC.Design.Common.LegacyFramework;
	using System.Drawing;

	public abstract class TextInputLayoutElementBase : TextBox, ILayoutElementCore {
		private	ITextInputElement			_element;

		public abstract ILayoutElement Clone(ILayoutable baseElement);

		public abstract ILayoutElement Clone();

		#region Constructor
		public TextInputLayoutElementBase(ITextInputElement element) : this() {
			Initialize(element);
		}

		public TextInputLayoutElementBase() {
		}

		/// <summary>
		/// Position and size are copied before Initialize, which then sets Text from the new
		/// element's Id.
		/// </summary>
		public TextInputLayoutElementBase(ITextInputElement baseElement, TextInputLayoutElementBase copyFrom) : this() {
			this.Top = copyFrom.Top;
			this.Left= copyFrom.Left;
			this.Width = copyFrom.Width;
			this.Height = copyFrom.Height;

			Initialize(baseElement);
		}
		#endregion

		public override	System.String Text {
			get{
				return base.Text;
			}
			// While an element is bound, the assigned value is ignored and the element's Id is
			// shown instead. Changed is raised on every assignment either way.
			set{
				if (_element != null) {
					base.Text = ((INode)_element).Id;
				} else {
					base.Text = value;
				}
				OnChanged(EventArgs.Empty);
			}
		}

		public XmlNode GetLayout(XmlNode parentNode) {
			if (parentNode == null) {
				throw new ArgumentNullException("parentNode");
			}

			// Pixel values are divided by the parent's grid sizes using integer division, so Top
			// 45 with GridSizeY 10 becomes row 4. The parent must be an ILayoutContainer. Without
			// a bound element, no node is written and null is returned.
			if (_element != null) {
				int widthUnit = ((ILayoutContainer)this.Parent).BaseElement.GridSizeX;
				int heightUnit = ((ILayoutContainer)this.Parent).BaseElement.GridSizeY;

				InsertTagData data = 
					new InsertTagData(((INode)_element).UniqueID, GetType().FullName,
					this.Top / heightUnit, this.Left / widthUnit,
					this.Width / widthUnit, this.Height / heightUnit
					);

				return data.ToXml(parentNode);
			} else {
				return null;
			}
		}

		public void Initialize(ITextInputElement element) {
			// Unsubscribing from the previous element stops its ID changes from overwriting this
			// box's text after rebinding.
			if (_element != null) {
				((INode)_element).IDChanged -= new System.EventHandler(_element_IDChanged);
			}

			_element = element;
			((ILayoutable)element).CoreLayoutElement = this;
			// Runs after _element is assigned, so the Text setter takes the Id path.
			Text = ((INode)_element).Id;
			((INode)_element).IDChanged += new System.EventHandler(_element_IDChanged);
		}

		/// <summary>
		/// Elements that are not text-input elements are ignored without error.
		/// </summary>
		void ILayoutElement.Initialize(ILayoutable element) {
			if (element is ITextInputElement) {
				Initialize((ITextInputElement)element);
			}
		}

		public ILayoutable BaseElement {
			get {return _element;}
		}

		private void _element_IDChanged(object sender, EventArgs e) {
			Text = ((INode)_element).Id;
		}

		public virtual void Remove() {
			if (this.BaseElement != null) {
				this.BaseElement.CoreLayoutElement = null;
			}
		}

		#region changed event
		private	EventHandler			hl;
		public event EventHandler Changed {
			add {
				hl = (EventHandler)System.Delegate.Combine(hl, value);
			}
			remove {
				hl = (EventHandler)System.Delegate.Remove(hl, value);
			}
		}

		protected virtual void OnChanged(EventArgs e) {
			if (hl != null) {
				hl(this, e);
			}
		}
		#endregion

		#region ICloneable Members
		object System.ICloneable.Clone() {
			return this.Clone();
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if (disposing) {
				this.Remove();
			}
			base.Dispose (disposing);
		}

		protected override void OnPaint(PaintEventArgs pevent) {
			// Draws a 20-pixel blue box at the right of the clip area and hands the base only the
			// remaining width: a clip 100 wide gives a box at X+80 and a base area 80 wide.
			pevent.Graphics.DrawRectangle(Pens.Blue, pevent.ClipRectangle.X + (pevent.ClipRectangle.Width - 20), pevent.ClipRectangle.Y, 20, pevent.ClipRectangle.Height);

			PaintEventArgs newArgs = new PaintEventArgs(
				pevent.Graphics,
				new Rectangle(pevent.ClipRectangle.X, pevent.ClipRectangle.Y, pevent.ClipRectangle.Width - 20, pevent.ClipRectangle.Height)
				);

			base.OnPaint (newArgs);
		}

		#region IPropertyDisplayableObject Members

		public IPropertyDisplayable PropertyDisplayable {
			get {
				if (BaseElement != null) {
					return ((IPropertyDisplayableObject)BaseElement).PropertyDisplayable;
				} else {
					return null;
				}
			}
			set {
				if (BaseElement != null) {
					((IPropertyDisplayableObject)BaseElement).PropertyDisplayable = value;
				} else {
					throw new NotSupportedException("Object not initialized");
				}
			}
		}

		public ICommand CreateCommand(string commandName) {
			if (BaseElement != null) {
				return ((IPropertyDisplayableObject)BaseElement).CreateCommand(commandName);
			} else {
				return null;
			}
		}

		public bool CanCreateCommand(string commandName) {
			if (BaseElement != null) {
				return ((IPropertyDisplayableObject)BaseElement).CanCreateCommand(commandName);
			} else {
				return false;
			}
		}

		#endregion
	}
}
