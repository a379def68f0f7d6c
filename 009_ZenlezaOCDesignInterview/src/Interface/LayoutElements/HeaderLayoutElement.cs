/*
 * Shows a header node as a label whose text follows the node. Setting the base element hooks the
 * node's TextChanged event, and changing it unhooks that event first. The node's Text is copied
 * into the label when the base element is set and whenever the node's text changes.
 */
using System;
using System.Windows.Forms;

using Zenleza.OC.OCMS.Localization;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
	/// <summary>
	/// A header is a specific type of label in Hypnotist.
	/// This LayoutElement provides the header logic.
	/// All layout elements derived from ControlLayoutElementBase have 
	/// no preserved state (state is kept in ControlElementBase class)
	/// </summary>
	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class HeaderLayoutElement : LabelLayoutElementBase, ILayoutElementCore
	{
		#region Constructors
		public HeaderLayoutElement(IHeaderElement element):base(element)
		{
			// Initialize runs after the base constructor so the node's CoreLayoutElement points at
			// this header, and then the node's text is copied.
			this.Initialize(element);
			this._UpdateText();
		}

		/// <summary>
		/// With no node, _UpdateText leaves the text unchanged.
		/// </summary>
		public HeaderLayoutElement():base(){this._UpdateText();}

		/// <summary>
		/// Copies everything except the ILHeader element
		/// </summary>
		protected HeaderLayoutElement(IHeaderElement element, HeaderLayoutElement copyFrom) : base(element,copyFrom)
		{
			this._UpdateText();
		}

		#endregion // Constructors

		#region ILayoutElement Members
		public override void Initialize(ILayoutable element)
		{
			// The back-reference is set before the base initialisation runs, so element must not
			// be null.
			element.CoreLayoutElement = this;
			base.Initialize(element);
		}
		#endregion

		#region Events
		
		override protected void OnBaseElementChanged(object sender, EventArgs e)
		{
			if(this.BaseElement != null)
			{
				((INode)this.BaseElement).TextChanged += new EventHandler(this.BaseElement_TextChanged);
			}
			// The label text is refreshed before the base class's handler runs.
			this._UpdateText();
			base.OnBaseElementChanged(sender,e);
		}

		protected override void OnBaseElementChanging(object sender, System.EventArgs e)
		{
			if(this.BaseElement != null)
			{
				((INode)this.BaseElement).TextChanged -= new EventHandler(this.BaseElement_TextChanged);
			}
			base.OnBaseElementChanging(sender,e);
		}
		#endregion ILayoutableControl Events

		#region ILayoutableComponent Members

		public override ILayoutElement Clone(ILayoutable baseElement)
		{
			return new HeaderLayoutElement((IHeaderElement)baseElement,this);
		}

		public override ILayoutElement Clone()
		{
			return this.Clone(this.BaseElement);
		}
		#endregion

		private void BaseElement_TextChanged(object sender, EventArgs e)
		{
			this._UpdateText();
		}

		private void _UpdateText()
		{
			if(this.BaseElement != null)
				this.Text = ((INode)this.BaseElement).Text;
		}
	}
}
