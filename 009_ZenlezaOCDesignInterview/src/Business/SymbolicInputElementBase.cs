/*
 * Base for input elements whose answer is chosen from option children; it adds a tri-state
 * Required setting and a default option to InputElementBase. Required travels to the questionnaire
 * as two flags: the question's own Required for RequiredChoices.Required, and a Required custom
 * property for ConditionalRequired. The backend constructor reads them back, and the question flag
 * takes precedence. Both properties raise OnChanged on every set, and both fields are saved and
 * restored by key through serialization. Each added child is scanned for an onclick attribute,
 * whose value becomes the element's change event.
 */
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using System;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using System.Runtime.Serialization;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    public abstract class SymbolicInputElementBase : InputElementBase, ISymbolicInputElement
    {
        /// <summary>
        /// Option chosen as the default answer; when null, ConvertToBackendObject writes no
        /// default.
        /// </summary>
        private IOption _defaultOption;
        private RequiredChoices _required;

        public SymbolicInputElementBase() 
            : base()
        {
            this._Init();
        }

        /// <summary>
        /// Copies the source's default option reference and Required value directly, so _Init is
        /// skipped for this overload.
        /// </summary>
        public SymbolicInputElementBase(ISymbolicInputElement copyFrom)
            : base(copyFrom)
        {
            DefaultOption = copyFrom.DefaultOption;
            Required = copyFrom.Required;
        }

        public SymbolicInputElementBase(IInputElement copyFrom)
            : base(copyFrom)
        {
            // _Init sets Required to NotRequired through the property, which also raises
            // OnChanged.
            this._Init();
        }

        public SymbolicInputElementBase(IElement copyFrom)
            : base(copyFrom)
        {
            this._Init();
        }

        public SymbolicInputElementBase(string id, string name, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(id, name, container, defaultLayout)
        {
            this._Init();
        }

        public SymbolicInputElementBase(QuestionnaireQuestion backendQuestion, ILayoutPositioner container, DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            //disable question validation
            this.DisableValidation = true;

            // The custom properties are parsed to read the conditional flag; a question flagged
            // Required wins even if the custom property is also set, so both being true maps to
            // Required.
            QuestionCustomProperties qcp = new QuestionCustomProperties(backendQuestion.CustomProperties);
            
            //convert the mandatory defination back from the questionnaire.
            if (backendQuestion.Required)
            {
                Required = RequiredChoices.Required;
            }
            else if(qcp.Required)
            {
                Required = RequiredChoices.ConditionalRequired;
            }
            else
            {
                Required = RequiredChoices.NotRequired;
            }

            //enable question validation
            this.DisableValidation = false;
        }
        
        
        #region ISerializable Implementation
        protected SymbolicInputElementBase(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // Keys must match those in GetObjectData; the default option is stored as a whole
            // object under its key, not by Id.
            this._defaultOption = (IOption)info.GetValue("_defaultOption", typeof(IOption));
            this._required = (RequiredChoices)info.GetValue("_required", typeof(RequiredChoices));
        }


        public override void GetObjectData(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            //Add base elements.
            base.GetObjectData(info, context);

            //Add this elements stuff.
            info.AddValue("_defaultOption", this._defaultOption);
            info.AddValue("_required", this._required);
        }
        #endregion


        /// <summary>
        /// Every assignment raises OnChanged, even when the value does not change.
        /// </summary>
        public RequiredChoices Required
        {
            get
            {
                return this._required;
            }
            set
            {
                this._required = value;
                OnChanged(EventArgs.Empty);
            }
        }        

        public IOption DefaultOption
        {
            get
            {
                return this._defaultOption;
            }
            set
            {
                this._defaultOption = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public override object ConvertToBackendObject()
        {
            QuestionnaireQuestion question = (QuestionnaireQuestion)base.ConvertToBackendObject();

            //Handle Required
            question.Required = this.Required == RequiredChoices.Required;
            // Example: ConditionalRequired gives question.Required false and custom Required true;
            // Required gives true and false; NotRequired gives false for both.
            QuestionCustomProperties qcp = new QuestionCustomProperties(question.CustomProperties);
            qcp.Required = (this.Required == RequiredChoices.ConditionalRequired);
            
            //Handle Default
            if (this.DefaultOption != null)
            {
                // The default is recorded by the option's Id, in both DefaultAnswer and the
                // OriginalDefault custom property.
                question.DefaultAnswer = ((Zenleza.OC.Design.Interview.Business.Nodes.INode)this.DefaultOption).Id;
                qcp.OriginalDefault = ((Zenleza.OC.Design.Interview.Business.Nodes.INode)this.DefaultOption).Id;
            }

            //Commit custom properties
            question.CustomProperties = qcp.ToString();

            return question;
        }

        public override Zenleza.OC.Design.Interview.Business.Nodes.XsltReceiptDisplayType GetXsltReceiptDisplayType()
        {
            return XsltReceiptDisplayType.Question;
        }

       

        private void _Init()
        {
            Required = RequiredChoices.NotRequired;
        }

        /// <summary>
        /// Inspect a child node for specific attributes such as onClick events, and ctd.
        /// </summary>
        private void ReadChildRecognisedAttributes(Option child)
        {
            if (child.RecognisedAttributes != null)
            {
                foreach (Services.Attribute attr in child.RecognisedAttributes)
                {
                    // String.Compare with ignoreCase true returns 0 for any casing of onclick;
                    // each match overwrites Events_OnChange, so the last one wins, and other
                    // attributes are ignored.
                    switch (String.Compare(attr.Name, "onclick", true))
                    {
                        case 0:
                            this.Events_OnChange = attr.Value;
                            break;
                    }
                }
            }
        }

        override protected void OnNodeAdded(object sender, NodeEventArgs args)
        {
            // Every added child is cast to Option, so adding any other node type throws before the
            // base handler runs; the attribute scan happens before base.OnNodeAdded.
            ReadChildRecognisedAttributes((Option)(object)args.Node);
            base.OnNodeAdded(sender, args);
        }
    }
}
