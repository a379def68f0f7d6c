/*
 * Models a signing-applet question that has no children and stores two export names plus nine
 * variable names, all as strings. Every property setter raises OnChanged. Most setters also trim
 * non-null input; SignExportNameVariableName and OIOXMLExportNameVariableName store their value as
 * given. ConvertToBackendObject expands the element into a list that starts with the main
 * question, followed by helper questions built by CreateOcQuestion for each variable name. It
 * records the helper question names in the main question's custom properties and returns the list
 * as a QuestionnaireQuestion array. The serialization constructor and GetObjectData use the same
 * eleven keys.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Design.Interview.Business.Layout;
using System.CodeDom.Compiler;
using System.Text;

namespace Zenleza.OC.Design.Interview.Business
{
    [Serializable]
    [ElementMetadata(30)]
    [HelpId("/Questionnaire_editor/18_The_Signing_Applet.htm")]
    public class SignAppletElement : ElementBase, ISignAppletElement
    {
        /// <summary>
        /// Every field starts as an empty string, so an element built by the parameterless
        /// constructor exports empty names rather than null.
        /// </summary>
        private string _applettypeVariableName = "";
        private string _collectionIdVariableName = "";
        private string _commandVariableName = "";
        private string _OIOXMLExportName = "";
        private string _oioxmlExportNameVariableName = "";
        private string _receiptIdVariableName = "";
        private string _signExportName = "";
        private string _signExportNameVariableName = "";
        private string _signIdVariableName = "";
        private string _signingValidationIdVariableName = "";
        private string _transactionIdVariableName = "";

        #region ctors

        public SignAppletElement()
        {
        }

        public SignAppletElement(string id, string name, ILayoutPositioner container,
                                 DefaultLayoutStore defaultLayout) : base(id, name, container, defaultLayout)
        {
        }

        public SignAppletElement(IElement copyFrom) : base(copyFrom)
        {
        }

        /// <param name="backendQuestion">The backend question.</param>        
        /// <param name="cvrNumberVariableName">Name of the CVR number variable.</param>
        /// <param name="collectionIdVariableName">Name of the collection id variable.</param>
        /// <param name="transactionIdVariableName">Name of the transaction id variable.</param>
        /// <param name="signIdVariableName">Name of the sign id variable.</param>
        /// <param name="commandVariableName">Name of the command variable.</param>
        /// <param name="appletTypeVariableName">Name of the applet type variable.</param>
        /// <param name="pNumberVariableName">Name of the P number variable.</param>
        /// <param name="oioxmlNameVariableName">Name of the oioxml name variable.</param>
        /// <param name="signExportNameVariableName">Name of the sign export name variable.</param>
        public SignAppletElement(QuestionnaireQuestion backendQuestion, string cvrNumberVariableName,
                                 string collectionIdVariableName, string transactionIdVariableName,
                                 string signIdVariableName, string commandVariableName, string appletTypeVariableName,
                                 string pNumberVariableName, string oioxmlNameVariableName,
                                 string signExportNameVariableName, ILayoutPositioner container,
                                 DefaultLayoutStore defaultLayout)
            : base(backendQuestion, container, defaultLayout)
        {
            // The two export names are read from the backend question's custom properties string;
            // the variable names come from the parameters.
            var customProps = new QuestionCustomProperties(backendQuestion.CustomProperties);
            SignExportName = customProps.SignExportName;
            // pNumberVariableName is stored as SigningValidationIdVariableName, and
            // cvrNumberVariableName is stored as ReceiptIdVariableName, which is the naming used
            // when these are exported again.
            SigningValidationIdVariableName = pNumberVariableName;
            CollectionIDVariableName = collectionIdVariableName;
            ReceiptIdVariableName = cvrNumberVariableName;
            AppletTypeVariableName = appletTypeVariableName;
            TransactionIdVariableName = transactionIdVariableName;
            SignIdVariableName = signIdVariableName;
            CommandVariableName = commandVariableName;
            OIOXMLExportName = customProps.OIOExportName;
            OIOXMLExportNameVariableName = oioxmlNameVariableName;
            SignExportNameVariableName = signExportNameVariableName;
            DisableValidation = false;
        }

        public SignAppletElement(ISignAppletElement copyFrom) : base(copyFrom)
        {
            // Copying goes through the property setters, so trimming and an OnChanged call apply
            // to every value.
            DisableValidation = true;
            SignExportName = copyFrom.SignExportName;
            ReceiptIdVariableName = copyFrom.ReceiptIdVariableName;
            CollectionIDVariableName = copyFrom.CollectionIDVariableName;
            AppletTypeVariableName = copyFrom.AppletTypeVariableName;
            OIOXMLExportName = copyFrom.OIOXMLExportName;
            CommandVariableName = copyFrom.CommandVariableName;
            SignIdVariableName = copyFrom.SignIdVariableName;
            TransactionIdVariableName = copyFrom.TransactionIdVariableName;
            SigningValidationIdVariableName = copyFrom.SigningValidationIdVariableName;
            OIOXMLExportNameVariableName = copyFrom.OIOXMLExportNameVariableName;
            SignExportNameVariableName = copyFrom.SignExportNameVariableName;
            DisableValidation = false;
        }

        protected SignAppletElement(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The keys must match those written by GetObjectData; a missing key makes GetString
            // throw a SerializationException.
            _signExportName = info.GetString("_signExportName");
            _receiptIdVariableName = info.GetString("_receiptIdVariableName");
            _collectionIdVariableName = info.GetString("_collectionIdVariableName");
            _applettypeVariableName = info.GetString("_applettypeVariableName");
            _OIOXMLExportName = info.GetString("_OIOXMLExportName");
            _commandVariableName = info.GetString("_commandVariableName");
            _signIdVariableName = info.GetString("_signIdVariableName");
            _transactionIdVariableName = info.GetString("_transactionIdVariableName");
            _signingValidationIdVariableName = info.GetString("_signingValidationIdVariableName");
            _oioxmlExportNameVariableName = info.GetString("_oioxmlExportNameVariableName");
            _signExportNameVariableName = info.GetString("_signExportNameVariableName");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_signExportName", _signExportName);
            info.AddValue("_receiptIdVariableName", _receiptIdVariableName);
            info.AddValue("_collectionIdVariableName", _collectionIdVariableName);
            info.AddValue("_applettypeVariableName", _applettypeVariableName);
            info.AddValue("_OIOXMLExportName", _OIOXMLExportName);
            info.AddValue("_commandVariableName", _commandVariableName);
            info.AddValue("_signIdVariableName", _signIdVariableName);
            info.AddValue("_transactionIdVariableName", _transactionIdVariableName);
            info.AddValue("_signingValidationIdVariableName", _signingValidationIdVariableName);
            info.AddValue("_oioxmlExportNameVariableName", _oioxmlExportNameVariableName);
            info.AddValue("_signExportNameVariableName", _signExportNameVariableName);
        }

        #endregion

        public override bool CanAdd(Type o)
        {
            // The applet accepts no child nodes, and it refuses every removal.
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

        public string SignExportName
        {
            get { return _signExportName; }
            set
            {
                // A null value is kept as null, and a value such as " doc " is stored as "doc".
                // OnChanged fires even when the value is unchanged.
                if (value != null)
                {
                    value = value.Trim();
                }
                _signExportName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string SigningValidationIdVariableName
        {
            get { return _signingValidationIdVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _signingValidationIdVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string SignExportNameVariableName
        {
            get { return _signExportNameVariableName; }
            set
            {
                // Unlike most of the other setters, this one stores the value untrimmed.
                _signExportNameVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string OIOXMLExportNameVariableName
        {
            get { return _oioxmlExportNameVariableName; }
            set
            {
                // Stored untrimmed, like SignExportNameVariableName.
                _oioxmlExportNameVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string ReceiptIdVariableName
        {
            get { return _receiptIdVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _receiptIdVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string CollectionIDVariableName
        {
            get { return _collectionIdVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _collectionIdVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string AppletTypeVariableName
        {
            get { return _applettypeVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _applettypeVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string TransactionIdVariableName
        {
            get { return _transactionIdVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _transactionIdVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string SignIdVariableName
        {
            get { return _signIdVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _signIdVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string CommandVariableName
        {
            get { return _commandVariableName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _commandVariableName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public string OIOXMLExportName
        {
            get { return _OIOXMLExportName; }
            set
            {
                if (value != null)
                {
                    value = value.Trim();
                }
                _OIOXMLExportName = value;
                OnChanged(EventArgs.Empty);
            }
        }

        public override object ConvertToBackendObject()
        {
            QuestionnaireQuestion q = (QuestionnaireQuestion)base.ConvertToBackendObject();
            q.Type = "SignApplet";
            // cp wraps the custom properties the base conversion produced, so values already there
            // are kept unless overwritten below.
            var cp = new QuestionCustomProperties(q.CustomProperties);
            cp.SignExportName = SignExportName;
            cp.OIOExportName = OIOXMLExportName;

            // One hidden property string is shared by all the helper questions. When the applet
            // sits in an IGroup, the string also carries the group's UniqueID, so the helpers are
            // tied to the same group.
            QuestionCustomProperties hiddenCustomProperty = new QuestionCustomProperties();
            hiddenCustomProperty.Hidden = true;
            if (Parent is IGroup)
            {
                hiddenCustomProperty.Group = Parent.UniqueID;
            }

            string cpStr = hiddenCustomProperty.ToString();


            // Starts with the main question; the same list is passed to every CreateOcQuestion
            // call and then returned as the element's backend result.
            var createdQuestions = new ArrayList();
            createdQuestions.Add(q);
            // Every helper question gets the main question's SortOrder. Only the returned
            // question's Name is kept, under the matching custom property key.
            cp.SignCollectionIdQuestionName =
                CreateOcQuestion("CollectionIdQuestion", q.SortOrder, CollectionIDVariableName, cpStr, createdQuestions)
                    .Name;
            cp.SignReceiptCVRQuestionName =
                CreateOcQuestion("ReceiptCVRQuestion", q.SortOrder, ReceiptIdVariableName, cpStr, createdQuestions).
                    Name;
            cp.TransactionIdQuestionName =
                CreateOcQuestion("TransactionIdQuestion", q.SortOrder, TransactionIdVariableName, cpStr,
                                 createdQuestions).Name;
            cp.SignCommandQuestionName =
                CreateOcQuestion("CommandQuestion", q.SortOrder, CommandVariableName, cpStr, createdQuestions).
                    Name;
            cp.SignIdQuestionName =
                CreateOcQuestion("SigningId", q.SortOrder, SignIdVariableName, cpStr, createdQuestions).
                    Name;
            cp.AppletTypeQuestionName =
                CreateOcQuestion("AppletType", q.SortOrder, AppletTypeVariableName, cpStr, createdQuestions).
                    Name;
            cp.PNumberQuestionName =
                CreateOcQuestion("PNumber", q.SortOrder, SigningValidationIdVariableName, cpStr, createdQuestions).
                    Name;
            // These last two calls also pass the export name value itself, alongside the variable
            // name.
            cp.SignExportNameQuestionName =
                CreateOcQuestion("SignExportNameQuestion", q.SortOrder, SignExportNameVariableName, cpStr,
                                 createdQuestions, SignExportName).Name;
            cp.OIOExportNameQuestionName =
                CreateOcQuestion("OIOXMLExportNameQuestion", q.SortOrder, OIOXMLExportNameVariableName, cpStr,
                                 createdQuestions, OIOXMLExportName).Name;

            // Written back only after all the helper names are set, so the main question's custom
            // properties reference every helper.
            q.CustomProperties = cp.ToString();
            // Returns an array instead of a single question; callers must handle the
            // multi-question result.
            return createdQuestions.ToArray(typeof (QuestionnaireQuestion));
        }

        public override string GetDisplayText(DisplayTypeEnum displayType)
        {
            // The display text is the element Id, whatever display type is asked for.
            return Id;
        }

        public override string GetNodeTypeId()
        {
            return "signapplet";
        }
    }
}
