/*
 * Models a check-box question as a symbolic input element whose children are a pair of options:
 * the first with Id "true" and text "Checked", the second with Id "false" and text "UnChecked".
 * Most constructors build that pair, or force copied options into it, and then lock the child
 * list. CanAdd and CanRemove govern later edits, and CanRemove refuses to drop the count to two or
 * fewer. ConvertToBackendObject hands the pair to the questionnaire as a symbolic, not-required
 * question shown as a check box. Two layout extender elements, label and description, are kept in
 * fields, serialized by key and appended to the base layout elements when set.
 */
using System;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Business.Nodes;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Business.Layout;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    [HelpId("/Questionnaire_editor/08_The_Check_Box_Element.htm")]
    [ElementMetadata(20, System.Windows.Forms.Shortcut.None)]
    public class CheckBoxElement : SymbolicInputElementBase, ICheckBoxElement
    {        
        /// <summary>
        /// Layout element for the description extender, reached through DescriptionExtenderElement
        /// and the explicit IUsesDescriptionExtender property, and added to the layout elements
        /// only when non-null.
        /// </summary>
        private ILayoutExtenderElement _descriptionExtenderElement;
        /// <summary>
        /// Layout element for the label extender, reached through LabelExtenderLayoutElement and
        /// the explicit IUsesLabelExtender property.
        /// </summary>
        private ILayoutExtenderElement _labelExtenderElement;
        
        public CheckBoxElement()
            : base()
        {
            // The parameterless constructor adds no options, so the child list is locked while
            // still empty.
            Children.IsReadOnly = true;
        }

        public CheckBoxElement(ICheckBoxElement copyFrom)
            : base((ISymbolicInputElement)copyFrom)
        {
            // Copies each option of the source check box into a new Option, keeping their order
            // and count without padding, trimming or relabeling them.
            foreach (IOption opt in ((INode)copyFrom).Children)
            {
                Children.Add(new Option(opt));
            }
            Children.IsReadOnly = true;
        }

        public CheckBoxElement(IElement copyFrom)
            : base(copyFrom)
        {
            // DisableValidation stays true while the option list is reshaped and is set back to
            // false only after the list is locked.
            this.DisableValidation = true;

            // No options are copied from an IElement here, so the count reflects whatever the base
            // constructor left; zero or one children are padded up to two.
            if (Children.Count == 0)
            {
                //Add the default one.
                Children.Add(new Option("true", "Checked"));
            }

            if (Children.Count == 1)
            {
                Children.Add(new Option("false", "UnChecked"));
            }

            // Trimming removes from the front, so the last two survive: with options A, B, C, A is
            // dropped, then B becomes Checked/true and C becomes UnChecked/false.
            while (Children.Count > 2)
            {
                //Remove extras.
                Children.RemoveAt(0);
            }

            // Whatever texts and Ids the kept options had are overwritten, so the first is the
            // checked state and the second the unchecked one.
            Children[0].Text = "Checked";
            Children[0].Id = "true";

            Children[1].Text = "UnChecked";
            Children[1].Id = "false";

            Children.IsReadOnly = true;

            this.DisableValidation = false;
        }

        public CheckBoxElement(IInputElement copyFrom)
            : base(copyFrom)
        {
            this.DisableValidation = true;

            // Unlike the IElement overload, this copies the source's options first, then pads,
            // trims and relabels them the same way; a source with four options keeps only its
            // third and fourth.
            foreach (IOption opt in ((INode)copyFrom).Children)
            {
                Children.Add(new Option(opt));
            }

            if (Children.Count == 0)
            {
                //Add the default one.
                Children.Add(new Option("true", "Checked"));
            }

            if (Children.Count == 1)
            {
                Children.Add(new Option("false", "UnChecked"));
            }

            while (Children.Count > 2)
            {
                //Remove extras.
                Children.RemoveAt(0);
            }

            Children[0].Text = "Checked";
            Children[0].Id = "true";

            Children[1].Text = "UnChecked";
            Children[1].Id = "false";

            Children.IsReadOnly = true;

            this.DisableValidation = false;
        }

        /// <summary>
        /// Builds a fresh pair directly, so no padding or trimming is needed.
        /// </summary>
        public CheckBoxElement(string ID, string name, ILayoutPositioner layoutContainer, DefaultLayoutStore defaultLayout)
            : base(ID, name, layoutContainer, defaultLayout)
        {
            this.DisableValidation = true;
            Children.Add(new Option("true", "Checked"));
            Children.Add(new Option("false", "UnChecked"));
            Children.IsReadOnly = true;
            Children[0].Text = "Checked";
            Children[0].Id = "true";

            Children[1].Text = "UnChecked";
            Children[1].Id = "false";
            Children.IsReadOnly = true;
            this.DisableValidation = false;
        }

        public CheckBoxElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            this.DisableValidation = true;
            // Takes at most the first two backend answers as they are, without relabeling, so
            // their Ids and texts are kept; answers beyond the second are ignored.
            if (backendQuestion.Answers.Count > 0)
            {
                Children.Add(new Option(backendQuestion.Answers[0]));
            }
            if (backendQuestion.Answers.Count > 1)
            {
                Children.Add(new Option(backendQuestion.Answers[1]));
            }

            // Padding covers a backend question with fewer than two answers: a single imported
            // answer becomes the first option and a default UnChecked/false option is appended.
            if (Children.Count == 0)
            {

                //Add the default one.
                Children.Add(new Option("true", "Checked"));
            }

            if (Children.Count == 1)
            {
                Children.Add(new Option("false", "UnChecked"));
            }

            Children.IsReadOnly = true;                       
            this.DisableValidation = false;
        }


        #region ISerializable Implementation
        protected CheckBoxElement(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The keys read here must match those written in GetObjectData; each stored layout
            // element is rebuilt by LayoutElementSerializer with this element passed as the second
            // argument.
            this._labelExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_labelExtenderElement", typeof(SerializedLayoutElement)), this);
            this._descriptionExtenderElement = (ILayoutExtenderElement)LayoutElementSerializer.DeSerialize((SerializedLayoutElement)info.GetValue("_descriptionExtenderElement", typeof(SerializedLayoutElement)), this);            
        }

        

        public override void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            //Add base elements.
            base.GetObjectData(info, context);

            //Add this elements stuff.
            info.AddValue("_labelExtenderElement", LayoutElementSerializer.Serialize(this._labelExtenderElement));
            info.AddValue("_descriptionExtenderElement", LayoutElementSerializer.Serialize(this._descriptionExtenderElement));
        }
        #endregion


        


        #region Properties for ILayout
        public ILayoutExtenderElement LabelExtenderLayoutElement
        {
            get { return this._labelExtenderElement; }
            set { this._labelExtenderElement = value; }
        }

        public ILayoutExtenderElement DescriptionExtenderElement
        {
            get { return this._descriptionExtenderElement; }
            set { this._descriptionExtenderElement = value; }
        }
        #endregion

        #region Implementation for BaseNode
        //AcceptVisitor
        public override object Accept(NodeVisitor visitor, object[] parameters)
        {
            // Casting to ICheckBoxElement makes overload resolution pick the visitor's check-box
            // Visit method rather than a more general one.
            return visitor.Visit((ICheckBoxElement)this, parameters);
        }

        public override bool CanAdd(Type o)
        {
            // True when fewer than two children exist and the type is exactly IOption, or whenever
            // the type implements an interface whose simple name is IOption, regardless of the
            // current count.
            return ((this.Children.Count < 2) && o == typeof(IOption)) || (o.GetInterface("IOption") != null);
        }

        public override bool CanRemove(Zenleza.OC.Design.Interview.Business.Nodes.INode childnode)
        {
            // Removal is allowed only while more than two children exist, so the normalized pair
            // itself can never be removed.
            if (this.Children.Count > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            // Checks the count left after removing the whole batch: with 4 children, removing 1
            // leaves 3 and is allowed, while removing 2 leaves 2 and is refused.
            if (this.Children.Count - childNodes.Count > 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion Implementation for BaseNode.

        #region IInputElement Members
        public override string GetInputElementDataTypeName()
        {
            // Reports the data type as Boolean, in line with the true/false option Ids.
            return "Boolean";
        }
        #endregion

        #region IConvertToBackendObject Members
        /// <summary>
        /// Convert up to a questionnaire question object.
        /// </summary>
        public override object ConvertToBackendObject()
        {            
            // The base conversion sets Required and the custom properties from the tri-state
            // Required; this override then forces question.Required to false, leaving the
            // conditional-required custom property as the base wrote it.
            QuestionnaireQuestion question = (QuestionnaireQuestion)base.ConvertToBackendObject();
            question.Type = "Symbolic";
            question.DisplayMode = "CheckBox";
            question.Required = false;

            // indexB always evaluates to 1, so answers go out in child order, Children[0] first
            // and Children[1] second; fewer than two children would throw an index exception here.
            int indexA = 0;
            int indexB = (indexA == 0) ? 1 : 0;

            question.Answers.Add((QuestionnaireAnswer)this.Children[indexA].ConvertToBackendObject());
            question.Answers.Add((QuestionnaireAnswer)this.Children[indexB].ConvertToBackendObject());

            return question;
        }
        #endregion

        public override string GetNodeTypeId()
        {
            return "checkbox";
        }

        #region IUsesLabelExtender Members
        /// <summary>
        /// Both extender interfaces declare a property named ExtenderLayoutElement, so each is
        /// implemented explicitly and routed to its own field; the label one is reachable under
        /// this name only through an IUsesLabelExtender reference.
        /// </summary>
        ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
        {
            get
            {
                return this.LabelExtenderLayoutElement;
            }
            set
            {
                this.LabelExtenderLayoutElement = value;
            }
        }
        #endregion

        #region IUsesDescriptionExtender Members
        ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
        {
            get
            {
                return this.DescriptionExtenderElement;
            }
            set
            {
                this.DescriptionExtenderElement = value;
            }
        }
        #endregion

        protected override LayoutElementCollection InternalGetLayoutElements()
        {
            // Appends the extender elements after the base elements, skipping any not yet
            // assigned, so the returned collection grows by zero to two entries.
            LayoutElementCollection newLec = base.InternalGetLayoutElements();

            if (this.LabelExtenderLayoutElement != null)
                newLec.Add(this.LabelExtenderLayoutElement);

            if (this.DescriptionExtenderElement != null)
                newLec.Add(this.DescriptionExtenderElement);

            return newLec;
        }
    }
}
