/*
 * Models a radio-button question whose answer options are its child nodes, and converts it to and
 * from a backend QuestionnaireQuestion. The constructors fill the children from backend answers,
 * from a copied element's options, or with defaults through _Init, which pads the list to two
 * options. DisableValidation is set to true before these steps and back to false after them. Two
 * extender layout elements, one for the label and one for the description, are kept in fields and
 * serialized through LayoutElementSerializer. InternalGetLayoutElements returns them ahead of the
 * children's layout elements. On export the question becomes symbolic with option display, and it
 * gets one answer per child.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Design.Interview.Business.Layout;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    [ElementMetadata(20)]
    [HelpId("/Questionnaire_editor/06_The_Radio_Button_Element.htm")]
    public class RadioButtonElement : SymbolicInputElementBase, IRadioButtonElement
    {
        /// <summary>
        /// Exposed as the IUsesDescriptionExtender extender; it may be null, and
        /// InternalGetLayoutElements then leaves it out.
        /// </summary>
        private ILayoutExtenderElement _descriptionExtenderElement;

        /// <summary>
        /// Exposed as the IUsesLabelExtender extender; it may be null, and
        /// InternalGetLayoutElements then leaves it out.
        /// </summary>
        private ILayoutExtenderElement _labelExtenderElement;

        public RadioButtonElement()
        {
        }

        public RadioButtonElement(string id, string name, ILayoutPositioner container,
                                  DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
            DisableValidation = true;
            // The element starts with no children here, so _Init adds both default options, "id1"
            // and "id2".
            _Init(container, defaultLayout);
            DisableValidation = false;
        }

        public RadioButtonElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container,
                                  DefaultLayoutStore defaultLayout) : base(backendQuestion, container, defaultLayout)
        {
            DisableValidation = true;
            // Each backend answer becomes a RadioButtonOption in answer order; _Init then pads the
            // result, so a question with one answer gets a second default option "id2"/"text2".
            foreach (QuestionnaireAnswer answer in backendQuestion.Answers)
            {
                Children.Add((INode) new RadioButtonOption(answer, container, defaultLayout));
            }
            _Init(container, defaultLayout);
            DisableValidation = false;
        }

        /// <summary>
        /// Delegates to the ISymbolicInputElement overload, which copies the options.
        /// </summary>
        public RadioButtonElement(IRadioButtonElement copyFrom) : this((ISymbolicInputElement) copyFrom)
        {
            DisableValidation = true;
            DisableValidation = false;
        }

        public RadioButtonElement(ISymbolicInputElement copyFrom) : base(copyFrom)
        {
            DisableValidation = true;
            // The foreach casts every child of the source to IOption, so a child of another type
            // throws InvalidCastException. _Init is not called here, so a source with fewer than
            // two options yields fewer than two.
            foreach (IOption option in ((INode) copyFrom).Children)
            {
                Children.Add((INode) new RadioButtonOption(option));
            }
            DisableValidation = false;
        }

        public RadioButtonElement(IInputElement copyFrom) : base(copyFrom)
        {
            DisableValidation = true;
            // Input and plain elements carry no options, so _Init creates the two defaults with a
            // null container and layout store.
            _Init(null, null);
            DisableValidation = false;
        }

        public RadioButtonElement(IElement copyFrom) : base(copyFrom)
        {
            DisableValidation = true;
            _Init(null, null);
            DisableValidation = false;
        }

        protected RadioButtonElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The keys must match those written in GetObjectData; this element is passed to
            // DeSerialize along with each stored layout element.
            _labelExtenderElement =
                (ILayoutExtenderElement)
                LayoutElementSerializer.DeSerialize(
                    (SerializedLayoutElement) info.GetValue("_labelExtenderElement", typeof (SerializedLayoutElement)),
                    this);
            _descriptionExtenderElement =
                (ILayoutExtenderElement)
                LayoutElementSerializer.DeSerialize(
                    (SerializedLayoutElement)
                    info.GetValue("_descriptionExtenderElement", typeof (SerializedLayoutElement)), this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_labelExtenderElement", LayoutElementSerializer.Serialize(_labelExtenderElement));
            info.AddValue("_descriptionExtenderElement",
                          LayoutElementSerializer.Serialize(_descriptionExtenderElement));
        }

        public ILayoutExtenderElement LabelExtenderLayoutElement
        {
            get { return _labelExtenderElement; }
            set { _labelExtenderElement = value; }
        }

        public ILayoutExtenderElement DescriptionExtenderElement
        {
            get { return _descriptionExtenderElement; }
            set { _descriptionExtenderElement = value; }
        }

        public override bool CanAdd(Type o)
        {
            // GetInterface matches by interface name, so any type implementing an interface named
            // IOption is accepted, as well as IOption itself.
            return o == typeof (IOption) || o.GetInterface("IOption") != null;
        }

        public override object Accept(NodeVisitor visitor, object[] parameters)
        {
            return visitor.Visit(this, parameters);
        }

        public override bool CanRemove(INode childnode)
        {
            // Removing one option is allowed only while it leaves at least two: with 3 children it
            // returns true, with 2 it returns false.
            return Children.Count > 2;
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            // Keeps at least two options after a bulk removal: 4 children minus 2 leaves 2 > 1,
            // which is allowed; 4 minus 3 leaves 1, which is refused.
            return Children.Count - childNodes.Count > 1;
        }

        public override string GetInputElementDataTypeName()
        {
            return "Boolean";
        }

        public override object ConvertToBackendObject()
        {
            // The base class builds the common question; this override only sets the
            // symbolic/option type and appends the answers.
            QuestionnaireQuestion q = (QuestionnaireQuestion)base.ConvertToBackendObject();
            q.Type = "Symbolic";
            q.DisplayMode = "Option";
            // Answers are appended in child order, and each child converts itself to a
            // QuestionnaireAnswer.
            foreach (IOption option in Children)
            {
                q.Answers.Add((QuestionnaireAnswer) ((INode) option).ConvertToBackendObject());
            }

            return q;
        }

        public override void ResetLayout(ILayoutPositioner layoutPositioner, DefaultLayoutStore defaultLayout)
        {
            base.ResetLayout(layoutPositioner, defaultLayout);
            // Every child is cast to IRadioButtonOption, and each one resets its own layout after
            // the element's.
            foreach (IRadioButtonOption option in Children)
            {
                option.ResetLayout(layoutPositioner, defaultLayout);
            }
        }

        public override string GetNodeTypeId()
        {
            return "radiobutton";
        }

        private void _Init(ILayoutPositioner container, DefaultLayoutStore defaultLayout)
        {
            // Checked in this order so that an empty list gets both defaults and a one-option list
            // gets only the second.
            if (Children.Count == 0)
            {
                Children.Add((INode) new RadioButtonOption("id1", "text1", container, defaultLayout));
            }

            if (Children.Count == 1)
            {
                Children.Add((INode) new RadioButtonOption("id2", "text2", container, defaultLayout));
            }
        }

        /// <summary>
        /// Order of the result: label extender, description extender, then every child's layout
        /// elements in child order.
        /// </summary>
        protected override LayoutElementCollection InternalGetLayoutElements()
        {
            LayoutElementCollection localLayoutElements = new LayoutElementCollection();

            #region add labelextender

            if (_labelExtenderElement != null)
            {
                localLayoutElements.Add(_labelExtenderElement);
            }

            #endregion

            #region add descriptionextender

            if (_descriptionExtenderElement != null)
            {
                localLayoutElements.Add(_descriptionExtenderElement);
            }

            #endregion

            #region add children

            foreach (ILayoutable child in Children)
            {
                localLayoutElements.AddRange(child.GetLayoutElements());
            }

            #endregion

            return localLayoutElements;
        }

        #region Explicit interface implementation

        /// <summary>
        /// The two interfaces share the member name ExtenderLayoutElement, so explicit
        /// implementations route each one to its own field.
        /// </summary>
        ILayoutExtenderElement IUsesLabelExtender.ExtenderLayoutElement
        {
            get { return LabelExtenderLayoutElement; }
            set { LabelExtenderLayoutElement = value; }
        }

        ILayoutExtenderElement IUsesDescriptionExtender.ExtenderLayoutElement
        {
            get { return DescriptionExtenderElement; }
            set { DescriptionExtenderElement = value; }
        }

        #endregion
    }
}
