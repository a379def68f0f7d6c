/*
 * Shows a label element's text on the layout surface, with the text chosen by the element's
 * display mode. When a base element is attached, this class subscribes to its display-mode,
 * variable-name and text change events. Each of those events rebuilds the displayed text. When the
 * base element is about to be replaced, the handlers are detached so only the current element
 * drives the text.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements {
	using System;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
	using Zenleza.OC.Design.Interview.Interface.Layout;
	using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
	using Zenleza.OC.Design.Common.Controls.PropertyViewer;
	using Zenleza.OC.OCMS.Localization;

	[PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
	public class BodyTextLayoutElement : LabelLayoutElementBase, ILayoutElementCore {
		public BodyTextLayoutElement() {}
		public BodyTextLayoutElement(ILabelElement element) : base(element) {
			Initialize(element);
		}
		public BodyTextLayoutElement(ILayoutable baseElement, BodyTextLayoutElement copyFrom) : base(baseElement, copyFrom) {}

		#region BaseElement
		public ILabelElement BaseElement {
			get { return (ILabelElement)base.BaseElement; }
			set { base.BaseElement = value; }
		}

		/// <summary>
		/// Registers this object as the element's core layout element before the base
		/// initialization runs.
		/// </summary>
		public override void Initialize(ILayoutable element) {
			element.CoreLayoutElement = this;
			base.Initialize(element);
		}

		/// <summary>
		/// Runs after the new base element is in place, so handlers attach to it. The text is
		/// refreshed even when BaseElement is null, which clears it.
		/// </summary>
		protected override void OnBaseElementChanged(object sender, System.EventArgs e) {
			if (BaseElement != null) {
				BaseElement.DisplayModeChanged += new System.EventHandler(BaseElement_DisplayModeChanged);
				BaseElement.VariableNameChanged += new System.EventHandler(BaseElement_VariableNameChanged);
				BaseElement.TextChanged += new System.EventHandler(BaseElement_TextChanged);
			}
			_UpdateText();
			base.OnBaseElementChanged(sender, e);
		}
		
		/// <summary>
		/// For the two variable modes, VariableName is passed as the first format argument to a
		/// localized pattern, so the variable name is shown rather than its value. Static mode
		/// copies the element's own text. Any other mode throws ApplicationException.
		/// </summary>
		private void _UpdateText() {
			if (BaseElement != null) {
				switch (BaseElement.DisplayMode) {
					case DisplayModeChoices.GetFromProjectVariable:
						Text = string.Format(ResourceFacade.Instance.GetText(typeof(BodyTextLayoutElement), "GetFromProjectVariable"), BaseElement.VariableName);
						break;
					case DisplayModeChoices.GetFromUserVariable:
						Text = string.Format(ResourceFacade.Instance.GetText(typeof(BodyTextLayoutElement), "GetFromUserVariable"), BaseElement.VariableName);
						break;
					case DisplayModeChoices.Static:
						Text = BaseElement.Text;
						break;
					default:
						throw new ApplicationException(string.Format("DisplayMode '{0}' not implemented.", BaseElement.DisplayMode));
				}
			} else {
				Text = string.Empty;
			}
		}

		/// <summary>
		/// Detaches from the outgoing element before it is replaced, or the old element would keep
		/// rewriting this text. Removing a newly created delegate works because delegates compare
		/// equal by target and method.
		/// </summary>
		protected override void OnBaseElementChanging(object sender, System.EventArgs e) {
			if (BaseElement != null) {
				BaseElement.DisplayModeChanged -= new System.EventHandler(BaseElement_DisplayModeChanged);
				BaseElement.VariableNameChanged -= new System.EventHandler(BaseElement_VariableNameChanged);
				BaseElement.TextChanged -= new System.EventHandler(BaseElement_TextChanged);
			}
			base.OnBaseElementChanging(sender, e);
		}

		private void BaseElement_DisplayModeChanged(object sender, System.EventArgs e) {
			_UpdateText();
		}

		private void BaseElement_VariableNameChanged(object sender, System.EventArgs e) {
			_UpdateText();
		}

		private void BaseElement_TextChanged(object sender, System.EventArgs e) {
			_UpdateText();
		}
		#endregion

		public override ILayoutElement Clone(ILayoutable baseElement) {
			return new BodyTextLayoutElement(baseElement, this);
		}

		/// <summary>
		/// Copies onto the same base element that this instance already uses.
		/// </summary>
		public override ILayoutElement Clone() {
			return Clone(BaseElement);
		}
	}
}
