/*
 * Label layout element whose text follows the Id of its variable. It makes itself the variable's
 * core layout element during Initialize. It keeps exactly one IDChanged subscription: the
 * subscription is dropped from the old base element when a change is about to happen, and added to
 * the new element once the change is done, with Text copied at that moment.
 */
namespace Zenleza.OC.Design.Interview.Interface.LayoutElements
{
    using System;
    using Zenleza.OC.Design.Common.Controls.PropertyViewer;
    using Zenleza.OC.Design.Interview.Interface.Layout;
    using Zenleza.OC.Design.Interview.Interface.LayoutElements.ExtenderElements;
    using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

    /// <summary>
    /// Shows a variable element by its Id, which follows the element's Id.
    /// </summary>
    [PropertyDisplayable(typeof(LayoutElementCorePropertyDisplayable))]
    public class VariableLayoutElement : LabelLayoutElementBase, ILayoutElementCore
    {
        public VariableLayoutElement()
        {
        }

        public VariableLayoutElement(IVariableElement element)
            : base(element)
        {
        }

        protected VariableLayoutElement(IVariableElement element, VariableLayoutElement copyFrom)
            : base(element, copyFrom)
        {
        }

        /// <summary>
        /// Also makes this the core layout element of the variable.
        /// </summary>
        public override void Initialize(ILayoutable element)
        {
            // This is set before base.Initialize runs, so the element is already the core layout
            // element while the base initialisation does its work.
            element.CoreLayoutElement = this;
            base.Initialize(element);
        }

        public override ILayoutElement Clone(ILayoutable baseElement)
        {
            return new VariableLayoutElement((IVariableElement)baseElement, this);
        }

        public override ILayoutElement Clone()
        {
            return Clone(BaseElement);
        }

        protected override void OnBaseElementChanging(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                // Without this, Id changes on the old element would still overwrite Text, and the
                // old element would keep this one referenced through its event.
                BaseElement.IDChanged -= BaseElement_IDChanged;
            }
            base.OnBaseElementChanging(sender, e);
        }

        protected override void OnBaseElementChanged(object sender, EventArgs e)
        {
            if (BaseElement != null)
            {
                // When the new base element is null, Text keeps its previous value and nothing is
                // subscribed.
                Text = BaseElement.Id;
                BaseElement.IDChanged += BaseElement_IDChanged;
            }
            base.OnBaseElementChanged(sender, e);
        }

        private void BaseElement_IDChanged(object sender, EventArgs e)
        {
            Text = BaseElement.Id;
        }
    }
}
