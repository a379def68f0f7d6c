/*
 * Lets a workflow node serve as its own entry in a property viewer: the property displayable,
 * property object, inner object and selectable set all resolve to the node itself. When the node's
 * parent changes, it fetches an icon from the root's icon service and caches it, and DrawItem
 * paints that icon beside the node's text. Leaving the tree or disposing releases the icon.
 */
using System;
using System.Drawing;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Collections;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
	/// <summary>
	/// Summary description for NodePropertiesObjectBase.
	/// </summary>
	[Serializable()]
	public abstract class NodePropertiesObjectBase : NodeBase, IPropertyDisplayable
	{
		private Image _icon;

		protected NodePropertiesObjectBase(SerializationInfo info, StreamingContext context) : base(info,context)
		{
		}

		protected NodePropertiesObjectBase(string id): base(id)
		{
		}

		protected NodePropertiesObjectBase(INode copyFrom) : base(copyFrom)
		{
		}
		protected NodePropertiesObjectBase():base()
		{

		}

		
		[System.ComponentModel.Browsable(false)]
		public override IPropertyDisplayable PropertyDisplayable
		{
			get
			{
				return this;
			}
			set
			{
				// The node always presents itself, so replacing it is rejected.
				throw new NotSupportedException();
			}
		}

		[System.ComponentModel.Browsable(false)]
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

		#region IPropertyDisplayable implementation
		[System.ComponentModel.Browsable(false)]
		public object InnerObject
		{
			get
			{
				return this;
			}
		}

		public void DrawItem(DrawItemEventArgs e, Font font)
		{
			e.DrawBackground();
			if (_icon!=null)
			{
				e.Graphics.DrawImage(_icon,e.Bounds.X,e.Bounds.Y);
			}
			// The helper rectangle's width equals e.Bounds.Height, so the text starts one
			// row-height to the right, leaving a square for the icon; a 16-pixel row puts the text
			// at X+16.
			e.Graphics.DrawString(this.ToString(),font,Brushes.Black,new RectangleF(e.Bounds.X+new Rectangle(2,e.Bounds.Top+2,e.Bounds.Height,e.Bounds.Height-4).Width,e.Bounds.Y,e.Bounds.Width,e.Bounds.Height));
			e.DrawFocusRectangle();
		}

		[System.ComponentModel.Browsable(false)]
		public System.Collections.ICollection SelectableObjectsContainer
		{
			get
			{
				// A one-element array, so the viewer's selection list holds only this node.
				return new object[]{this};
			}
		}
		#endregion

		
		
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (_icon!=null)
			{
				_icon.Dispose();
				_icon = null;
			}
		}

		protected override void OnParentChanged(NodeEventArgs args)
		{
			// A null root means the node is no longer attached to a tree.
			IRootnode root = FindRoot();
			if (root!=null)
			{
				// The root must implement IServiceProvider, or this cast throws.
				IIconService iconService = (IIconService)((IServiceProvider)root).GetService(typeof(IIconService));
				if (iconService!=null)
				{
					_icon = iconService.GetIcon((IIconable)this);
				}
			}
			else
			{
				if (_icon!=null)
				{
					_icon.Dispose();
					_icon = null;
				}
			}
			// The icon is already refreshed or released when the base handler runs.
			base.OnParentChanged (args);
		}
	}
}
