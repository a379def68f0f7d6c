/*
 * Workflow node for a transaction, holding the settings that decide whether OIO XML formdata is
 * produced and under which names and namespace. Property setters raise OnChanged. The three flags
 * that OnPropertyConstructing reads (CreateOioXml, AutoGenerateOioXml, GenerateSingleSchema) also
 * call FlushPropertyCache, since the per-property flags and the read-only state of the export name
 * depend on them. GetAllFormdataNames and GetEmbeddedContentItems expose the resulting formdata,
 * and the serialization constructor reads back the same keys GetObjectData writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Schema;
using Zenleza.DataExport.XmlSchema;
using Zenleza.OC.Design.Common.LegacyFramework;
using Zenleza.OC.Design.Interview.Business.Conversion;
using Zenleza.OC.Design.Interview.Business.Formdata;
using Zenleza.OC.Design.Interview.Business.Formdata.Builders;
using Zenleza.OC.Design.Interview.Business.Formdata.Editors;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    [Serializable]
    public class Transaction : WorkflowItemBase, ITransaction, IDataSubmittionWorkflowNode, IFormdataNode
    {
        private bool _createOioXml;
        /// <summary>
        /// Random.Next excludes its upper bound, so a new transaction gets a six-digit id from
        /// 100000 to 999998. Deserialized transactions overwrite it with the stored id.
        /// </summary>
        private uint _formId = (uint)new Random().Next(100000, 999999);
        private bool _autoGenerateOioXml;
        private string _oioXmlExportName;
        private bool _generateSingleSchema;

        /// <summary>
        /// Both namespace defaults match the DefaultValue attributes on Namespace and NameSpaceUri.
        /// </summary>
        private String _namespace = "tmp";
        private String _nameSpaceUri = "http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/";

        private string _transactionXmlExportName;

        #region Serialization functions

        /// <summary>
        /// Keys must match those written in GetObjectData. The two flags go through their setters,
        /// so the change and cache-flush calls also run here. Because _generateSingleSchema is read
        /// after AutoGenerateOioXml is set, the stored value is the one kept, even when the setter
        /// cleared it.
        /// </summary>
        protected Transaction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _namespace = info.GetString("_namespace");
            _nameSpaceUri = info.GetString("_nameSpaceUri");
            _formId = info.GetUInt32("_formId");
            CreateOioXml = info.GetBoolean("CreateOioXml");
            AutoGenerateOioXml = info.GetBoolean("AutoGenerateOioXml");
            _oioXmlExportName = info.GetString("_oioXmlExportName");
            OioXmlExportData = info.GetString("OioXmlExportData");
            _transactionXmlExportName = info.GetString("_transactionXmlExportName");
            _generateSingleSchema = info.GetBoolean("_generateSingleSchema");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("_nameSpaceUri", _nameSpaceUri);
            info.AddValue("_namespace", _namespace);
            info.AddValue("_formId", _formId);
            info.AddValue("CreateOioXml", CreateOioXml);
            info.AddValue("AutoGenerateOioXml", AutoGenerateOioXml);
            info.AddValue("_oioXmlExportName", _oioXmlExportName);
            info.AddValue("OioXmlExportData", OioXmlExportData);
            info.AddValue("_transactionXmlExportName", _transactionXmlExportName);
            info.AddValue("_generateSingleSchema", _generateSingleSchema);
        }
        #endregion

        public Transaction()
        {
            // New transactions start with auto generation on, matching its DefaultValue(true),
            // while the backing field alone would default to false.
            AutoGenerateOioXml = true;
        }

        public Transaction(string id)
            : base(id)
        {
            AutoGenerateOioXml = true;
        }

        public override bool CanAdd(Type o)
        {
            return true;
        }

        public override bool CanRemove(INode childnode)
        {
            return true;
        }

        public override bool CanRemove(Services.NodeCollection childNodes)
        {
            return true;
        }

        #region Handles the visitor (Composite) Pattern

        public override void Accept(IWorkflowNodeVisitor nodeVisitor)
        {
            nodeVisitor.VisitTransaction(this);
        }

        #endregion


        public override ITransaction GetTransaction()
        {
            return this;
        }

        public override string GetNodeTypeId()
        {
            return "transaction";
        }

        /// <summary>
        /// Gets all IDataSubmittionActivity in the transaction
        /// </summary>
        public IEnumerable<IDataSubmittionActivity> GetDataSubmittionActivities()
        {
            // Filters the preorder sequence lazily, keeping only items that implement
            // IDataSubmittionActivity.
            return Preorder.OfType<IDataSubmittionActivity>();
        }

        public override IEnumerable<ContentId> GetExternalResources()
        {
            return BaseGetExternalResources();
        }

        /// <summary>
        /// No script arguments.
        /// </summary>
        public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
        {
            // Yields nothing, so callers receive an empty sequence.
            yield break;
        }


        [Category("Document Creation")]
        [LocalizedDescription("CreateOioXml_desc", typeof(Transaction))]
        [PropertyOrder(1220)]
        [LocalizedName("CreateOioXml_txt", typeof(Transaction))]
        [DefaultValue(false)]
        public bool CreateOioXml
        {
            get { return _createOioXml; }
            set
            {
                _createOioXml = value;
                FlushPropertyCache();
                OnChanged(EventArgs.Empty);
            }
        }

        [LocalizedName("FormId_txt", typeof(IDataSubmitActivity))]
        [LocalizedDescription("FormId_desc", typeof(IDataSubmitActivity))]
        [PropertyOrder(1240)]
        [Category("Document Creation")]
        public uint FormId
        {
            get { return _formId; }
            set
            {
                _formId = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [Category("Export Definition, Xml Instance")]
        [LocalizedDescription("AutoGenerateOioXml_desc", typeof(Transaction))]
        [PropertyOrder(1510)]
        [DefaultValue(true)]
        [LocalizedName("AutoGenerateOioXml_txt", typeof(Transaction))]
        public bool AutoGenerateOioXml
        {
            get { return _autoGenerateOioXml; }
            set
            {
                _autoGenerateOioXml = value;
                // Turning auto generation off also clears GenerateSingleSchema through its setter,
                // which flushes and raises OnChanged itself. One change to this flag can therefore
                // produce two change notifications.
                if (!_autoGenerateOioXml)
                {
                    GenerateSingleSchema = false;
                }
                FlushPropertyCache();
                OnChanged(EventArgs.Empty);
            }
        }

        [Category("Export Definition, Xml Instance")]
        [PropertyOrder(1520)]
        [LocalizedName("OioXmlExportName_txt", typeof(Transaction))]
        [LocalizedDescription("OioXmlExportName_desc", typeof(Transaction))]
        public string OioXmlExportName
        {
            get
            {
                // The stored name is only used when auto generation is off and the name is
                // non-empty. For example, FormId 123456 with auto generation on yields
                // "OC_Q_123456_Xslt" whatever was assigned.
                if (AutoGenerateOioXml || string.IsNullOrEmpty(_oioXmlExportName))
                {
                    return "OC_Q_" + FormId + "_Xslt";
                }
                return _oioXmlExportName;
            }
            set { _oioXmlExportName = value; }
        }

        [PropertyOrder(1530)]
        [Category("Export Definition, Xml Instance")]
        [LocalizedName("OioXmlExportData_txt", typeof(Transaction))]
        [LocalizedDescription("OioXmlExportData_desc", typeof(Transaction))]
        [Editor(typeof(TransactionOioXmlFormdataUITypeEditor), typeof(UITypeEditor))]
        public string OioXmlExportData { get; set; }

        [Category("Export Definition, Xml Instance")]
        [LocalizedDescription("GenerateSingleSchema_desc", typeof(Transaction))]
        [PropertyOrder(1540)]
        [LocalizedName("GenerateSingleSchema_txt", typeof(Transaction))]
        public bool GenerateSingleSchema
        {
            get { return _generateSingleSchema; }
            set
            {
                _generateSingleSchema = value;
                FlushPropertyCache();
                OnChanged(EventArgs.Empty);
            }
        }

        [PropertyOrder(1550)]
        [DefaultValue("tmp")]
        [LocalizedDescription("Namespace_desc", typeof(Transaction))]
        [Category("Export Definition, Xml Instance")]
        [LocalizedName("Namespace_txt", typeof(Transaction))]
        public string Namespace
        {
            get { return _namespace; }
            set
            {
                _namespace = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [DefaultValue("http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/")]
        [LocalizedDescription("NameSpaceUri_desc", typeof(Transaction))]
        [Category("Export Definition, Xml Instance")]
        [PropertyOrder(1560)]
        [LocalizedName("NameSpaceUri_txt", typeof(Transaction))]
        public String NameSpaceUri
        {
            get { return _nameSpaceUri; }
            set
            {
                _nameSpaceUri = value;
                OnChanged(EventArgs.Empty);
            }
        }

        [LocalizedDescription("TransactionXmlExportName_desc", typeof(Transaction))]
        [LocalizedName("TransactionXmlExportName_txt", typeof(Transaction))]
        [Category("Export Definition, Single Schema")]
        [PropertyOrder(1610)]
        public string TransactionXmlExportName
        {
            get
            {
                // The name is fixed from FormId on first read and is not updated if FormId changes
                // later. For example, FormId 654321 gives "OC_Q_654321_Schema". Assigning null or
                // empty makes the next read generate it again from the FormId at that time.
                if (string.IsNullOrEmpty(_transactionXmlExportName))
                {
                    _transactionXmlExportName = "OC_Q_" + FormId + "_Schema";
                }
                return _transactionXmlExportName;
            }
            set
            {
                _transactionXmlExportName = value;
            }
        }

        private IEnumerable<ContentId> BaseGetExternalResources()
        {
            return base.GetExternalResources();
        }

        /// <summary>
        /// Returns a flag per property from the three flags above. Property names not listed fall
        /// through to the base class.
        /// </summary>
        protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
        {
            switch (property.Name)
            {
                case "ScriptBehaviour":
                    return true;
                case "FormId":
                    return !CreateOioXml;
                case "AutoGenerateOioXml":
                    return !CreateOioXml;
                case "OioXmlExportData":
                    // Returns false only when CreateOioXml is on and auto generation is off.
                    if (CreateOioXml)
                    {
                        return AutoGenerateOioXml;
                    }
                    return true;
                case "OioXmlExportName":
                    // The export name is read-only whenever auto generation is on, matching the
                    // getter's choice of the generated name.
                    readOnly = AutoGenerateOioXml;
                    return !CreateOioXml;
                case "GenerateSingleSchema":
                    // Returns false only when CreateOioXml and AutoGenerateOioXml are both on.
                    if (CreateOioXml)
                    {
                        return !AutoGenerateOioXml;
                    }
                    return true;
                case "Namespace":
                    return !CreateOioXml;
                case "NameSpaceUri":
                    return !CreateOioXml;
                case "TransactionXmlExportName":
                    // Returns false only when all three flags are on.
                    if (CreateOioXml && AutoGenerateOioXml)
                    {
                        return !GenerateSingleSchema;
                    }
                    return true;
            }
            return base.OnPropertyConstructing(property, ref readOnly, properties);
        }

        /// <summary>
        /// Retrieves all the formdata names used by the transaction. 
        /// </summary>
        public string[] GetAllFormdataNames()
        {
            // transactions can only use OIO formdata and only when the "Create transaction XML" option is enabled
            if (!CreateOioXml)
            {
                return new string[] { };
            }

            // With GenerateSingleSchema on, both names are returned, for example
            // {"OC_Q_123456_Xslt", "OC_Q_123456_Schema"}. Otherwise only the XSLT export name is
            // returned. Reading TransactionXmlExportName here may also store its generated value.
            return GenerateSingleSchema
                       ? new string[] { OioXmlExportName, TransactionXmlExportName }
                       : new string[] { OioXmlExportName };
        }

        /// <summary>
        /// Calls GetEmbeddedContentItems in base class and adds the formdata created for the transaction.
        /// </summary>
        /// <param name="contentEnvironment">The environment used for id mapping and external resolve</param>
        /// <param name="versionProvider">The provider used to fetch asset versions</param>
        /// <returns>The embedded content items of the base class followed by the transaction's formdata.</returns>
        protected internal override List<IContentItem> GetEmbeddedContentItems(
            IContentEnvironment<IContentItem> contentEnvironment, IContentVersionProvider versionProvider)
        {
            var items = base.GetEmbeddedContentItems(contentEnvironment, versionProvider);

            IEnumerable<FormdataDefinition> formdata = FormdataFacade.Instance.CreateFormdata((ITransaction)this,
                                                                                              contentEnvironment,
                                                                                              versionProvider);
            // The transaction's formdata is appended after the base items. Cast throws if any
            // definition is not an IContentItem.
            items.AddRange(formdata.Cast<IContentItem>());
            return items;
        }

        public override ICommand CreateSetCommand(PropertyInfo property, object newValue)
        {
            // Changing Namespace also derives a URI from the parent project; Parent may not be a
            // project, in which case null is passed. When no URI comes back, the current
            // NameSpaceUri is kept in the command.
            if (property.Name == "Namespace")
            {
                var project = Parent as IProject;
                string uri = NameSpaceCreateFromProject.GetNameSpaceUri(project, newValue);
                return new Commands.SetNamespaceCommand(this, (string)newValue,
                                                        (String.IsNullOrEmpty(uri)) ? NameSpaceUri : uri, true);
            }
            else
            {
                // Every other property is set through a generic value command.
                return new Commands.SetValueCommand(this, newValue, property);
            }
        }
    }
}
