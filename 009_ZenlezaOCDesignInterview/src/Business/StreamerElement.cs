/*
 * Models a streamer question with no children. It holds an allow-continue flag, an export name, an
 * optional export-name variable, and a choice between default and custom button text. The backend
 * constructor reads these from the question's custom properties; a non-null ButtonText there turns
 * off the default text and becomes the element's Text. ConvertToBackendObject writes the values
 * back. It adds a hidden helper question only when an export-name variable is set, and returns the
 * questions as an array. Serialization writes and reads _allowContinue, _exportName and
 * _useDefaultText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;

using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    [ElementMetadata(30)]
    [HelpId("/Questionnaire_editor/15_The_Streamer_Element.htm")]
    public sealed class StreamerElement : ElementBase, IStreamerElement
    {
        #region private members

        private bool _allowContinue;
        private string _exportName = "";
        /// <summary>
        /// Starts as null, unlike _exportName; the property treats null and empty alike.
        /// </summary>
        private string _exportNameVariableName;
        /// <summary>
        /// Defaults to true, so the button text is exported only after UseDefaultText is turned
        /// off.
        /// </summary>
        private bool _useDefaultText = true;

        #endregion

        #region ctors

        public StreamerElement()
        {
        }

        public StreamerElement(string id, string name, ILayoutPositioner container,
                               DefaultLayoutStore defaultLayout) : base(id, name, container, defaultLayout)
        {
        }

        public StreamerElement(IElement copyFrom) : base(copyFrom)
        {
        }

        public StreamerElement(IInputElement copyFrom) : base(copyFrom)
        {
            DisableValidation = true;
            // From a general input element only the tab order is copied; the other streamer fields
            // keep their defaults.
            TabOrder = copyFrom.TabOrder;
            DisableValidation = false;
        }

        public StreamerElement(IStreamerElement copyFrom) : base(copyFrom)
        {
            DisableValidation = true;
            TabOrder = copyFrom.TabOrder;
            AllowContinue = copyFrom.AllowContinue;
            ExportName = copyFrom.ExportName;
            DisableValidation = false;
        }

        /// <param name="backendQuestion">The backend question.</param>
        /// <param name="exportNameVariableName">Name of the export name variable.</param>
        public StreamerElement(QuestionnaireQuestion backendQuestion, string exportNameVariableName,
                               ILayoutPositioner container,
                               DefaultLayoutStore defaultLayout) : base(backendQuestion, container, defaultLayout)
        {
            DisableValidation = true;
            QuestionCustomProperties cp = new QuestionCustomProperties(backendQuestion.CustomProperties);
            TabOrder = cp.TabOrder;
            AllowContinue = cp.AllowContinue;
            ExportName = cp.ExportName;
            ExportNameVariableName = exportNameVariableName;
            // For example, a ButtonText of "Next" sets UseDefaultText to false and Text to "Next".
            // When it is null, the default text stays in use.
            if (cp.ButtonText != null)
            {
                UseDefaultText = false;
                Text = cp.ButtonText;
            }
            DisableValidation = false;
        }

        StreamerElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _allowContinue = info.GetBoolean("_allowContinue");
            _exportName = info.GetString("_exportName");
            _useDefaultText = info.GetBoolean("_useDefaultText");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_allowContinue", _allowContinue);
            info.AddValue("_exportName", _exportName);
            info.AddValue("_useDefaultText", _useDefaultText);
        }

        #endregion

        #region public properties

        public bool AllowContinue
        {
            get { return _allowContinue; }
            set
            {
                _allowContinue = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string ExportName
        {
            get { return _exportName; }
            set
            {
                _exportName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string ExportNameVariableName
        {
            get
            {
                // The stored value is already trimmed by the setter; null and empty are returned
                // unchanged.
                if (!string.IsNullOrEmpty(_exportNameVariableName))
                {
                    return _exportNameVariableName.Trim();
                }
                else
                {
                    return _exportNameVariableName;
                }
            }
            set
            {
                // Non-empty input is trimmed, so " name " is stored as "name"; null and empty are
                // stored as given.
                if (!string.IsNullOrEmpty(value))
                {
                    _exportNameVariableName = value.Trim();
                }
                else
                {
                    _exportNameVariableName = value;
                }

                OnChanged(EventArgs.Empty);
            }
        }

        public bool UseDefaultText
        {
            get { return _useDefaultText; }
            set
            {
                _useDefaultText = value;
                OnChanged(EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Coverts an object in the visual graph to the corresponding object in the backend graph.
        /// </summary>

        public override object ConvertToBackendObject()
        {
            QuestionnaireQuestion q = (QuestionnaireQuestion)base.ConvertToBackendObject();
            // The streamer is exported under the backend question type "PDF_Link".
            q.Type = "PDF_Link";
            QuestionCustomProperties cp = new QuestionCustomProperties(q.CustomProperties);
            cp.AllowContinue = AllowContinue;
            cp.ExportName = ExportName;

            // The helper question is marked hidden, and it carries the parent's UniqueID when the
            // streamer is inside an IGroup.
            QuestionCustomProperties hiddenCustomProperty = new QuestionCustomProperties();
            hiddenCustomProperty.Hidden = true;
            if (Parent is IGroup)
            {
                hiddenCustomProperty.Group = Parent.UniqueID;
            }

            string cpStr = hiddenCustomProperty.ToString();

            var createdQuestion = new List<QuestionnaireQuestion>();
            createdQuestion.Add(q);
            // A helper question is created only when a variable name is set. It is passed sort
            // order 0 and the current ExportName as its extra argument.
            if (!string.IsNullOrEmpty(ExportNameVariableName))
            {
                cp.ExportNameQuestionName =
                    CreateOcQuestion("ExportNameVariableQuestionName", 0, ExportNameVariableName, cpStr, createdQuestion
                        , ExportName).Name;
            }

            // Custom text is exported only when the default is off, which matches how the backend
            // constructor reads ButtonText back.
            if (!UseDefaultText)
            {
                cp.ButtonText = Text;
            }

            q.CustomProperties = cp.ToString();
            // The returned array always holds the main question, plus whatever the
            // CreateOcQuestion call did to the list.
            return createdQuestion.ToArray();
        }

        #region Node-related methods

        public override bool CanAdd(Type o)
        {
            // The streamer accepts no children, and it refuses every removal.
            return false;
        }

        public override bool CanRemove(INode childnode)
        {
            return false;
        }

        public override bool CanRemove(NodeCollection childNodes)
        {
            return false;
        }

        public override object Accept(NodeVisitor visitor, object[] parameters)
        {
            return visitor.Visit(this, parameters);
        }

        #endregion

        public override string GetNodeTypeId()
        {
            return "streamer";
        }
    }
}
