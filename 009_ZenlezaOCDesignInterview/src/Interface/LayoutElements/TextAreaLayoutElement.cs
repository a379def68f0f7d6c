/*
 * Multiline text box variant of the text-input layout element. It adds only the Multiline flag,
 * which every constructor sets because the base constructors leave it at the TextBox default of
 * off.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements {
	using System.Windows.Forms;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;

	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class TextAreaLayoutElement : TextInputLayoutElementBase {

		#region constructors
		public TextAreaLayoutElement(ITextAreaElement element) : base(element) {
			this.Multiline = true;
		}

		public TextAreaLayoutElement() {
			this.Multiline = true;
		}

		protected TextAreaLayoutElement(ITextAreaElement element, TextAreaLayoutElement copyFrom) : base(element, copyFrom) {
			this.Multiline = true;
		}
		#endregion

		#region ILayoutElement Members
		/// <summary>
		/// Passes this as copyFrom, so the clone takes this box's position and size before it binds
		/// to baseElement.
		/// </summary>
		public override ILayoutElement Clone(ILayoutable baseElement) {
			return new TextAreaLayoutElement((ITextAreaElement)baseElement, this);
		}

		public override ILayoutElement Clone() {
			return Clone(this.BaseElement);
		}
		#endregion
	}
}
