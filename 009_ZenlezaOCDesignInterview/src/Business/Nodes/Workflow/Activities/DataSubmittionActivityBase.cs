using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Zenleza.OC.Design.Interview.Business.Formdata.Editors;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
	/// <summary>
	/// Represents the base of serializable and object values of a <see cref="DataSubmittionActivityBase" />.
	/// </summary>
	[Serializable]
	abstract class DataSubmittionActivityBase : ActivityBase, IDataSubmittionActivity
	{
		#region Fields
		private const string DefaultHtmlMergeCssUrl = "/public/static/HtmlMerge/css/defaultHtmlMerge.css";
		private const string DefaultHtmlMergeLogoUrlLiteral = "/public/static/HtmlMerge/Logo/tmp_HtmlMerge_logo.png";
		private const string DefaultHtmlMergeLogoUrlVariable = "HtmlReceiptLogo";
		private const string DefaultHtmlMergeCssUrlVariable = "HtmlReceiptStyleSheet";
		readonly IList<IDataCollectionActivity> _dataCollectionActivities = new NodeReferenceCollection<IDataCollectionActivity>();
		uint _formId = (uint)new Random().Next(100000, 999999);
		string _namespace = "tmp";
		string _nameSpaceUri = "http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/";
		string _aggregateExportName;
		List<string> _dataCollectionActivityUniqueIds;
		IEnumerable<string> _collectionIdVariableNames;
		bool _generateSingleSchema;
		string _transactionXmlExportName;
		bool autoGenerateAggregate;
		bool createOioXml;
		bool autoGenerateOioXml;
		string _oioXmlExportName;
		bool createReceipt;
		GenerateReceiptType autoGenerateReceipt;
		string _receiptExportName;
		bool createSignData;
		bool autoGenerateSignData;
		string _signDataExportName;
		StringSource _cssUrlSource;
		string _cssUrl;
		string _cssUrlVariable;
		StringSource _logoUrlSource;
		string _logoUrlLiteral;
		string _logoUrlVariable;
		#endregion

		#region Constructor
		/// <summary>Creates an empty DataSubmittionActivityBase objectInstance.
		/// <para type="note">Constructor required by Serialization engine</para> </summary>
		protected DataSubmittionActivityBase()
		{
			// Both non-serialization constructors set the same defaults. Values go through the
			// properties, so each setter's change notification also fires here. If a default
			// changes, change it in both places.
			CreateSignData = true;
			CreateOioXml = false;
			CreateReceipt = false;
			AutoGenerateAggregate = true;
			AutoGenerateSignData = true;
			AutoGenerateOioXml = true;
			AutoGenerateReceipt = GenerateReceiptType.GenerateHtmlMergeReceipt;
			CssUrl = DefaultHtmlMergeCssUrl;
			CssUrlVariable = DefaultHtmlMergeCssUrlVariable;
			LogoUrlLiteral = DefaultHtmlMergeLogoUrlLiteral;
			LogoUrlVariable = DefaultHtmlMergeLogoUrlVariable;
		}

		/// <summary>Creates a DataSubmittionActivityBase object instance.</summary>
		/// <param name="id">A unique identifier.</param>
		protected DataSubmittionActivityBase(string id)
			: base(id)
		{
			CreateSignData = true;
			CreateOioXml = false;
			CreateReceipt = false;
			AutoGenerateAggregate = true;
			AutoGenerateSignData = true;
			AutoGenerateOioXml = true;
			AutoGenerateReceipt = GenerateReceiptType.GenerateHtmlMergeReceipt;
			CssUrl = DefaultHtmlMergeCssUrl;
			CssUrlVariable = DefaultHtmlMergeCssUrlVariable;
			LogoUrlLiteral = DefaultHtmlMergeLogoUrlLiteral;
			LogoUrlVariable = DefaultHtmlMergeLogoUrlVariable;
		}

		/// <summary>Creates a DataSubmittionActivityBase object instance from serialized values.</summary>
		/// <param name="info">The information.</param>
		/// <param name="context">The context.</param>
		/// <exception cref="T:System.ArgumentException">Thrown when one or more arguments have
		///  unsupported or illegal values.</exception>
		protected DataSubmittionActivityBase(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Only the unique ids of the collection activities are stored, never the nodes
			// themselves. PostImportProcessing turns them back into node references once the
			// project tree can be searched.
			_dataCollectionActivityUniqueIds = (List<string>)info.GetValue("_dataCollectionActivityUniqueIds", typeof(List<string>));
			_namespace = info.GetString("_namespace");
			_nameSpaceUri = info.GetString("_nameSpaceUri");
			// Reading this overwrites the random id chosen in the field initializer, so a saved
			// activity keeps its form id and the export names built from it.
			_formId = info.GetUInt32("_formId");

			AutoGenerateAggregate = info.GetBoolean("AutoGenerateAggregate");
			_aggregateExportName = info.GetString("_aggregateExportName");
			AggregateExportData = info.GetString("AggregateExportData");

			CreateSignData = info.GetBoolean("CreateSignData");
			AutoGenerateSignData = info.GetBoolean("AutoGenerateSignData");
			_signDataExportName = info.GetString("_signDataExportName");
			SignDataExportData = info.GetString("SignDataExportData");

			CreateOioXml = info.GetBoolean("CreateOioXml");
			AutoGenerateOioXml = info.GetBoolean("AutoGenerateOioXml");
			_oioXmlExportName = info.GetString("_oioXmlExportName");
			OioXmlExportData = info.GetString("OioXmlExportData");

			CreateReceipt = info.GetBoolean("CreateReceipt");
			AutoGenerateReceipt = (GenerateReceiptType)info.GetValue("AutoGenerateReceipt", typeof(GenerateReceiptType));
			_receiptExportName = info.GetString("_receiptExportName");
			// Older saved data stored ReceiptExportDataInfo as a plain string, not a
			// ReceiptExportDataInformation. Reading it as the object type then fails with a
			// TargetInvocationException that wraps a SerializationException, and that case is read
			// back as a PdfMerge receipt holding the string. Any other failure is rethrown.
			try
			{
				ReceiptExportData = (ReceiptExportDataInformation)info.GetValue("ReceiptExportDataInfo", typeof(ReceiptExportDataInformation));
			}
			catch (global::System.Reflection.TargetInvocationException ex)
			{
				SerializationException serializationEx = ex.InnerException as SerializationException;
				if (serializationEx == null)
					throw;//Not the expected problem
				ReceiptExportData = new ReceiptExportDataInformation
				{
					Type = ReceiptExportDataInformation.ReceiptExportType.PdfMerge,
					ReceipExportData = info.GetString("ReceiptExportDataInfo")
				};
			}
			// The URL values are assigned through their properties, whose getters put the default
			// back if the stored value is null or empty.
			CssUrlSource = (StringSource)info.GetValue("CssUrlSource", typeof(StringSource));
			CssUrl = info.GetString("CssUrl");
			CssUrlVariable = info.GetString("CssUrlVariable");

			LogoUrlSource = (StringSource)info.GetValue("LogoUrlSource", typeof(StringSource));
			LogoUrlLiteral = info.GetString("LogoUrlLiteral");
			LogoUrlVariable = info.GetString("LogoUrlVariable");
			foreach (SerializationEntry entry in info)
			{
				if (entry.Name == "ReceiptOutputFormat")
				{
					ReceiptOutputFormat = (ReceiptFormatType)info.GetValue("ReceiptOutputFormat", typeof(ReceiptFormatType));
					break;
				}
			}

			_transactionXmlExportName = info.GetString("_transactionXmlExportName");
			_generateSingleSchema = info.GetBoolean("_generateSingleSchema");
		}
		#endregion

		#region ISerializable Members

		/// <summary>Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with the data needed to
		///  serialize the target object.</summary>
		/// <remarks>Add additional members to be serialized and remember to handle the serialized members in the 
		/// serialization constructor.</remarks>
		/// <param name="info">Required by ISerializable interface, see:
		/// https://msdn.microsoft.com/en-us/library/system.runtime.serialization.iserializable%28VS.71%29.aspx </param>
		/// <param name="context">Required by ISerializable interface, see:
		/// https://msdn.microsoft.com/en-us/library/system.runtime.serialization.iserializable%28VS.71%29.aspx </param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Serialize node references
			_dataCollectionActivityUniqueIds = new List<string>();
			foreach (IActivity activity in _dataCollectionActivities)
			{
				_dataCollectionActivityUniqueIds.Add(activity.UniqueID);
			}

			info.AddValue("_dataCollectionActivityUniqueIds", _dataCollectionActivityUniqueIds);
			info.AddValue("_namespace", _namespace);
			info.AddValue("_nameSpaceUri", _nameSpaceUri);
			info.AddValue("_formId", _formId);

			info.AddValue("CreateOioXml", CreateOioXml);
			info.AddValue("AutoGenerateOioXml", AutoGenerateOioXml);
			info.AddValue("_oioXmlExportName", _oioXmlExportName);
			info.AddValue("OioXmlExportData", OioXmlExportData);

			info.AddValue("AutoGenerateAggregate", AutoGenerateAggregate);
			info.AddValue("_aggregateExportName", _aggregateExportName);
			info.AddValue("AggregateExportData", AggregateExportData);

			info.AddValue("CreateReceipt", CreateReceipt);
			info.AddValue("AutoGenerateReceipt", AutoGenerateReceipt);
			info.AddValue("_receiptExportName", _receiptExportName);
			info.AddValue("ReceiptExportDataInfo", ReceiptExportData);
			info.AddValue("CssUrlSource", CssUrlSource);
			info.AddValue("CssUrl", CssUrl);
			info.AddValue("CssUrlVariable", CssUrlVariable);
			info.AddValue("LogoUrlSource", LogoUrlSource);
			info.AddValue("LogoUrlLiteral", LogoUrlLiteral);
			info.AddValue("LogoUrlVariable", LogoUrlVariable);
			info.AddValue("ReceiptOutputFormat", ReceiptOutputFormat);

			info.AddValue("CreateSignData", CreateSignData);
			info.AddValue("AutoGenerateSignData", AutoGenerateSignData);
			info.AddValue("_signDataExportName", _signDataExportName);
			info.AddValue("SignDataExportData", SignDataExportData);

			info.AddValue("_transactionXmlExportName", _transactionXmlExportName);
			info.AddValue("_generateSingleSchema", _generateSingleSchema);
		}

		#endregion

		#region Methods
		/// <summary>Adds a data collection activity to the collection of data collection actives.</summary>
		public void AddDataCollectionActivity(IDataCollectionActivity activity)
		{
			if (activity == null) throw new ArgumentNullException("activity");
			_dataCollectionActivities.Add(activity);
		}

		/// <summary>Removes data collection activity from the collection of data collection actvitivities.</summary>
		public void RemoveDataCollectionActivity(IDataCollectionActivity activity)
		{
			if (activity == null) throw new ArgumentNullException("activity");
			_dataCollectionActivities.Remove(activity);
		}

		/// <summary>Performs post-process of imported resources.</summary>
		/// <exception cref="NotSupportedException">Thrown when the method is called on something that
		///  is not in a Project.</exception>
		/// <seealso cref="ImportExport.IImportableItem"/>
		/// <seealso cref="M:ImportExport.IImportableItem.PostImportProcessing()"/>
		public override void PostImportProcessing()
		{
			base.PostImportProcessing();
			// Get data collection activity by uniqueID
			IRootnode project = FindProject();
			if (project == null) throw new NotSupportedException();
			// Ids are resolved only when the project's InstanceId equals RootInstanceId. Otherwise
			// the collection is left as it is. If the id list is null, for example on an instance
			// that was neither deserialized nor saved, this line throws.
			if (project.InstanceId == RootInstanceId && _dataCollectionActivityUniqueIds.Count > 0)
			{
				foreach (string id in _dataCollectionActivityUniqueIds)
				{
					// The cast throws if the id points to a node that is not an
					// IDataCollectionActivity. An id that is not found gives null and is skipped.
					// The Contains check stops a repeated import from adding the same activity
					// twice.
					IDataCollectionActivity activity = (IDataCollectionActivity)project.FindNodeByUniqueID(id);
					if (activity != null && !_dataCollectionActivities.Contains(activity))
						_dataCollectionActivities.Add(activity);
				}
			}
		}

		/// <summary>Gets an enumeration of all external resources.</summary>
		/// <returns>An enumeration of all external resources.</returns>
		public override IEnumerable<ImportExport.ContentId> GetExternalResources()
		{
			// The base resources are returned through a private helper because an iterator method
			// cannot call base members directly.
			foreach (ImportExport.ContentId contentId in BaseGetExternalResources())
				yield return contentId;
		}

		/// <summary>Creates the <see cref="T:Zenleza.OC.Design.Common.LegacyFramework.ICommand" /> to
		///  set <paramref name="property" /> to <paramref name="newValue" />.</summary>
		/// <param name="property">The property.</param>
		/// <param name="newValue">The new value.</param>
		/// <returns>The command to use to set the property.</returns>
		public override Common.LegacyFramework.ICommand CreateSetCommand(PropertyInfo property, object newValue)
		{
			// A namespace change goes through its own command so the namespace URI can change with
			// it. The URI comes from the project when that gives a non-empty value; otherwise the
			// current NameSpaceUri is kept.
			if (property.Name == "Namespace")
			{
				// This assumes the parent chain is WorkflowGroup, then Transaction, then the
				// project. If either of the first two casts gives null, this throws a
				// NullReferenceException.
				var project = ((Parent as WorkflowGroup).Parent as Transaction).Parent as IProject;
				var projectNamespaceUri = NameSpaceCreateFromProject.GetNameSpaceUri(project, newValue);
				return new Commands.SetNamespaceCommand(this, (string)newValue,
					String.IsNullOrEmpty(projectNamespaceUri) ? NameSpaceUri : projectNamespaceUri, false);
			}
			return new Commands.SetValueCommand(this, newValue, property);
		}

		#endregion

		#region Nested Properties

		#region Document Creation

		/// <summary>
		/// Gets or sets a value indicating whether the transaction should generate the complete data sign. 
		/// </summary>
		/// <value>
		///   <c>true</c> if the transaction should generate the complete data sign; otherwise, <c>false</c>.
		/// </value>
		public virtual bool CreateSignData
		{
			get
			{
				return createSignData;
			}
			set
			{
				createSignData = value;
				// The property cache is flushed because OnPropertyConstructing uses this flag to
				// decide which other properties are visible.
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the transaction should generate the complete OIO xml data.
		/// </summary>
		/// <value>
		///   <c>true</c> if the transaction should generate the complete OIO xml data; otherwise, <c>false</c>.
		/// </value>
		[Category("Document Creation")]
		[LocalizedDescription("CreateOioXml_desc", typeof(IDataSubmitActivity))]
		[DefaultValue(false)]
		[LocalizedName("CreateOioXml_txt", typeof(IDataSubmitActivity))]
		[PropertyOrder(1220)]
		public bool CreateOioXml
		{
			get
			{
				return createOioXml;
			}
			set
			{
				createOioXml = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets whether a receipt should be created by the transaction.</summary>
		public virtual bool CreateReceipt
		{
			get
			{
				return createReceipt;
			}
			set
			{
				createReceipt = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets the form id.</summary>
		/// <value>The form id.</value>
		[Category("Document Creation")]
		[LocalizedDescription("FormId_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1240)]
		[LocalizedName("FormId_txt", typeof(IDataSubmitActivity))]
		public uint FormId
		{
			get
			{
				return _formId;
			}
			set
			{
				_formId = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets the DataCollection activities.</summary>
		/// <value>The DataCollection activities.</value>
		[TypeConverter(typeof(WorkflowItemBase.EnumerableTypeConverter<IDataCollectionActivity, DataCollectionActivityBase>))]
		[LocalizedName("DataCollectionActivities_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("DataCollectionActivities_desc", typeof(IDataSubmitActivity))]
		[Category("Document Creation")]
		[PropertyOrder(1250)]
		public IEnumerable<IDataCollectionActivity> DataCollectionActivities
		{
			get
			{
				return _dataCollectionActivities;
			}
			set
			{
				// The old members are captured before clearing. Both the removed and the added
				// activities then get their property cache flushed, because their displayed
				// properties may depend on whether they are attached.
				NodeBase[] current = _dataCollectionActivities.OfType<NodeBase>().ToArray();

				_dataCollectionActivities.Clear();
				foreach (IDataCollectionActivity collectionActivity in value)
					_dataCollectionActivities.Add(collectionActivity);

				// Union removes duplicates, so an activity that stays in the collection is flushed
				// only once.
				current = current.Union(_dataCollectionActivities.OfType<NodeBase>()).ToArray();
				foreach (NodeBase item in current)
					item.FlushPropertyCache();
			}
		}
		#endregion

		#region Export Definition, Aggregate

		/// <summary>
		/// Gets or sets whether the aggregate export name should be auto generated.
		/// </summary>
		/// <value>
		///   <c>true</c> if the aggregate export name should be auto generated; otherwise, <c>false</c>.
		/// </value>
		[PropertyOrder(1310)]
		[LocalizedDescription("AutoGenerateAggregate_desc", typeof(IDataSubmitActivity))]
		[Category("Export Definition, Aggregate")]
		[DefaultValue(true)]
		[LocalizedName("AutoGenerateAggregate_txt", typeof(IDataSubmitActivity))]
		public bool AutoGenerateAggregate
		{
			get
			{
				return autoGenerateAggregate;
			}
			set
			{
				autoGenerateAggregate = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets the aggregate export name.</summary>
		/// <value>The aggregate export name.</value>
		[Category("Export Definition, Aggregate")]
		[PropertyOrder(1320)]
		[LocalizedName("AggregateExportName_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("AggregateExportName_desc", typeof(IDataSubmitActivity))]
		public string AggregateExportName
		{
			get
			{
				// When auto-generation is on, or no custom name is stored, the name is derived
				// from FormId. For example, FormId 123456 gives "OC_Q_123456_Agg". A custom name
				// stays stored but is ignored while auto-generation is on.
				if (AutoGenerateAggregate || String.IsNullOrEmpty(_aggregateExportName))
					return "OC_Q_" + FormId + "_Agg";
				return _aggregateExportName;
			}
			set
			{
				_aggregateExportName = value;
			}
		}

		/// <summary>Gets or sets the aggregate export data.</summary>
		/// <value>The aggregate export data.</value>
		[LocalizedDescription("AggregateExportData_desc", typeof(IDataSubmitActivity))]
		[Category("Export Definition, Aggregate")]
		[LocalizedName("AggregateExportData_txt", typeof(IDataSubmitActivity))]
		[Editor(typeof(DataSubmittionActivityAggregateFormdataUITypeEditor), typeof(UITypeEditor))]
		[PropertyOrder(1330)]
		public string AggregateExportData { get; set; }
		#endregion

		#region Export Definition, Sign Input

		/// <summary>
		/// Gets or sets whether the sign data export name should be auto generated.
		/// </summary>
		/// <value>
		///   <c>true</c> if the sign data export name should be auto generated; otherwise, <c>false</c>.
		/// </value>
		[LocalizedDescription("AutoGenerateSignData_desc", typeof(IDataSubmitActivity))]
		[LocalizedName("AutoGenerateSignData_txt", typeof(IDataSubmitActivity))]
		[PropertyOrder(1410)]
		[Category("Export Definition, Sign Input")]
		[DefaultValue(true)]
		public bool AutoGenerateSignData
		{
			get
			{
				return autoGenerateSignData;
			}
			set
			{
				autoGenerateSignData = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the sign data export name.
		/// </summary>
		/// <value>
		/// The sign data export name.
		/// </value>
		[PropertyOrder(1420)]
		[LocalizedDescription("SignDataExportName_desc", typeof(IDataSubmitActivity))]
		[Category("Export Definition, Sign Input")]
		[LocalizedName("SignDataExportName_txt", typeof(IDataSubmitActivity))]
		public string SignDataExportName
		{
			get
			{
				// The same rule as the aggregate name. FormId 123456 gives "OC_Q_123456_Sign".
				if (AutoGenerateSignData || String.IsNullOrEmpty(_signDataExportName))
					return "OC_Q_" + FormId + "_Sign";
				return _signDataExportName;
			}
			set
			{
				_signDataExportName = value;
			}
		}

		/// <summary>
		/// Gets or sets the sign data export data.
		/// </summary>
		/// <value>
		/// The sign data export data.
		/// </value>
		[PropertyOrder(1430)]
		[Category("Export Definition, Sign Input")]
		[Editor(typeof(DataSubmittioSignDataFormdataUITypeEditor), typeof(UITypeEditor))]
		[LocalizedName("SignDataExportData_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("SignDataExportData_desc", typeof(IDataSubmitActivity))]
		public string SignDataExportData { get; set; }
		#endregion

		#region Export Definition, Xml Instance

		/// <summary>
		/// Gets or sets whether the OIO xml export name should be auto generated.
		/// </summary>
		/// <value>
		///   <c>true</c> if the OIO xml export name should be auto generated; otherwise, <c>false</c>.
		/// </value>
		[LocalizedDescription("AutoGenerateOioXml_desc", typeof(IDataSubmitActivity))]
		[LocalizedName("AutoGenerateOioXml_txt", typeof(IDataSubmitActivity))]
		[PropertyOrder(1510)]
		[Category("Export Definition, Xml Instance")]
		[DefaultValue(true)]
		public bool AutoGenerateOioXml
		{
			get
			{
				return autoGenerateOioXml;
			}
			set
			{
				autoGenerateOioXml = value;
				if (!autoGenerateOioXml)
				{
					GenerateSingleSchema = false;
				}
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the OIO xml export name.
		/// </summary>
		/// <value>
		/// The OIO xml export name.
		/// </value>
		[PropertyOrder(1520)]
		[Category("Export Definition, Xml Instance")]
		[LocalizedName("OioXmlExportName_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("OioXmlExportName_desc", typeof(IDataSubmitActivity))]
		public string OioXmlExportName
		{
			get
			{
				// FormId 123456 gives "OC_Q_123456_Xslt" unless auto-generation is off and a
				// custom name is stored.
				if (AutoGenerateOioXml || String.IsNullOrEmpty(_oioXmlExportName))
					return "OC_Q_" + FormId + "_Xslt";
				return _oioXmlExportName;
			}
			set
			{
				_oioXmlExportName = value;
			}
		}

		/// <summary>
		/// Gets or sets the OIO xml export data.
		/// </summary>
		/// <value>
		/// The OIO xml export data.
		/// </value>
		[LocalizedDescription("OioXmlExportData_desc", typeof(IDataSubmitActivity))]
		[LocalizedName("OioXmlExportData_txt", typeof(IDataSubmitActivity))]
		[PropertyOrder(1530)]
		[Editor(typeof(DataSubmittionOioXmlFormdataUITypeEditor), typeof(UITypeEditor))]
		[Category("Export Definition, Xml Instance")]
		public string OioXmlExportData { get; set; }

		/// <summary>
		/// Gets or sets a flag to indicate whether the xml instance should be exported using a single schema.
		/// </summary>
		/// <value>
		///   <c>true</c> if the xml instance should be exported using a single schema; otherwise, <c>false</c>.
		/// </value>
		[LocalizedName("GenerateSingleSchema_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("GenerateSingleSchema_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1540)]
		[Category("Export Definition, Xml Instance")]
		public bool GenerateSingleSchema
		{
			get
			{
				return _generateSingleSchema;
			}
			set
			{
				_generateSingleSchema = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets the namespace.</summary>
		/// <value>The namespace.</value>
		[PropertyOrder(1550)]
		[LocalizedDescription("Namespace_desc", typeof(IDataSubmitActivity))]
		[DefaultValue("tmp")]
		[Category("Export Definition, Xml Instance")]
		[LocalizedName("Namespace_txt", typeof(IDataSubmitActivity))]
		public string Namespace
		{
			get
			{
				return _namespace;
			}
			set
			{
				_namespace = value;
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>Gets or sets the namespace URI.</summary>
		/// <value>The namespace URI.</value>
		[LocalizedName("NameSpaceUri_txt", typeof(IDataSubmitActivity))]
		[Category("Export Definition, Xml Instance")]
		[LocalizedDescription("NameSpaceUri_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1560)]
		[DefaultValue("http://rep.oio.dk/tmp.dk/xml/schemas/2003/12/01/")]
		public string NameSpaceUri
		{
			get
			{
				return _nameSpaceUri;
			}
			set
			{
				_nameSpaceUri = value;
				OnChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region Export Definition, Receipt

		/// <summary>
		/// Gets or sets whether the receipt export name should be auto generated.
		/// </summary>
		/// <value>
		///   <c>true</c> if the receipt export name should be auto generated; otherwise, <c>false</c>.
		/// </value>
		[Category("Export Definition, Receipt")]
		[LocalizedName("AutoGenerateReceipt_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("AutoGenerateReceipt_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1610)]
		[DefaultValue(GenerateReceiptType.GenerateHtmlMergeReceipt)]
		public GenerateReceiptType AutoGenerateReceipt
		{
			get
			{
				return autoGenerateReceipt;
			}
			set
			{
				autoGenerateReceipt = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets the pdf receipt export name.
		/// </summary>
		/// <value>
		/// The pdf receipt export name.
		/// </value>
		[PropertyOrder(1620)]
		[LocalizedName("ReceiptExportName_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("ReceiptExportName_desc", typeof(IDataSubmitActivity))]
		[Category("Export Definition, Receipt")]
		public string ReceiptExportName
		{
			get
			{
				// The stored name is used only when the type is Custom and the name is non-empty.
				// Otherwise, HtmlMerge gives "OC_Q_123456_HtmlMerge" for FormId 123456, and every
				// other type, including Custom with an empty name, gives the "_PdfMerge" suffix.
				if (AutoGenerateReceipt != GenerateReceiptType.Custom || String.IsNullOrEmpty(_receiptExportName))
				{
					if (AutoGenerateReceipt == GenerateReceiptType.GenerateHtmlMergeReceipt)
                        return "OC_Q_" + FormId + "_HtmlMerge";
                    else
                        return "OC_Q_" + FormId + "_PdfMerge";
				}
				return _receiptExportName;
			}
			set
			{
				_receiptExportName = value;
			}
		}

		/// <summary>
		/// Gets or sets the Pdf receipt export data.
		/// </summary>
		/// <value>
		/// The Pdf receipt export data.
		/// </value>
		[Editor(typeof(DataSubmittionReceiptFormdataUITypeEditor), typeof(UITypeEditor))]
		[Category("Export Definition, Receipt")]
		[PropertyOrder(1630)]
		public ReceiptExportDataInformation ReceiptExportData { get; set; }

		[Category("Export Definition, Receipt")]
		[LocalizedName("HtmlCssUrlSource_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("HtmlCssUrlSource_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1640)]
		[DefaultValue(StringSource.Literal)]
		public StringSource CssUrlSource
		{
			get { return _cssUrlSource; }
			set
			{
				_cssUrlSource = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the HTML css URL.
		/// </summary>
		/// <value>
		/// The HTML css URL.
		/// </value>
		[PropertyOrder(1641)]
		[DefaultValue(DefaultHtmlMergeCssUrl)]
		[LocalizedDescription("HtmlCssUrl_desc", typeof(IDataSubmitActivity))]
		[Category("Export Definition, Receipt")]
		[LocalizedName("HtmlCssUrl_txt", typeof(IDataSubmitActivity))]
		public string CssUrl
		{
			get
			{
				// An empty or null value is replaced by the default and written back to the field.
				// The property therefore never returns null or empty, and clearing it in the
				// editor restores the default.
				if (string.IsNullOrEmpty(_cssUrl))
				{
					_cssUrl = DefaultHtmlMergeCssUrl;
				}

				return _cssUrl;
			}
			set { _cssUrl = value; }
		}

		/// <summary>
		/// Gets or sets the HTML css URL variable. It is used when HtmlCssUrlSource == "Variable"
		/// </summary>
		/// <value>
		/// The HTML css URL variable.
		/// </value>
		[DefaultValue(DefaultHtmlMergeCssUrlVariable)]
		[PropertyOrder(1642)]
		[Category("Export Definition, Receipt")]
		[LocalizedDescription("HtmlCssUrlVariable_desc", typeof(IDataSubmitActivity))]
		[LocalizedName("HtmlCssUrlVariable_txt", typeof(IDataSubmitActivity))]
		public string CssUrlVariable
		{
			get
			{
				if (string.IsNullOrEmpty(_cssUrlVariable))
				{
					_cssUrlVariable = DefaultHtmlMergeCssUrlVariable;
				}

				return _cssUrlVariable;
			}
			set { _cssUrlVariable = value; }
		}

		[LocalizedDescription("HtmlLogoUrlSource_desc", typeof(IDataSubmitActivity))]
		[PropertyOrder(1644)]
		[Category("Export Definition, Receipt")]
		[DefaultValue(StringSource.Literal)]
		[LocalizedName("HtmlLogoUrlSource_txt", typeof(IDataSubmitActivity))]
		public StringSource LogoUrlSource
		{
			get { return _logoUrlSource; }
			set
			{
				_logoUrlSource = value;
				FlushPropertyCache();
				OnChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the logo URL. It is used when LogoUrlSource == "Literal"
		/// </summary>
		/// <value>
		/// The logo URL.
		/// </value>
		[LocalizedName("HtmlLogoUrlLiteral_txt", typeof(IDataSubmitActivity))]
		[PropertyOrder(1645)]
		[DefaultValue(DefaultHtmlMergeLogoUrlLiteral)]
		[Category("Export Definition, Receipt")]
		[LocalizedDescription("HtmlLogoUrlLiteral_desc", typeof(IDataSubmitActivity))]
		public string LogoUrlLiteral
		{
			get
			{
				if (string.IsNullOrEmpty(_logoUrlLiteral))
				{
					_logoUrlLiteral = DefaultHtmlMergeLogoUrlLiteral;
				}
				return _logoUrlLiteral;
			}
			set { _logoUrlLiteral = value; }
		}

		/// <summary>
		/// Gets or sets the HTML logo URL variable. It is used when LogoUrlSource == "Variable"
		/// </summary>
		/// <value>
		/// The HTML logo URL variable.
		/// </value>
		[DefaultValue(DefaultHtmlMergeLogoUrlVariable)]
		[PropertyOrder(1646)]
		[Category("Export Definition, Receipt")]
		[LocalizedName("HtmlLogoUrlVariable_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("HtmlLogoUrlVariable_desc", typeof(IDataSubmitActivity))]
		public string LogoUrlVariable
		{
			get
			{
				if (string.IsNullOrEmpty(_logoUrlVariable))
				{
					_logoUrlVariable = DefaultHtmlMergeLogoUrlVariable;
				}

				return _logoUrlVariable;
			}
			set { _logoUrlVariable = value; }
		}

		/// <summary>
		/// Gets or sets the output format of Html Merge Receipt.
		/// </summary>
		/// <value>
		/// The output format of Html Merge Receipt.
		/// </value>
		[Category("Export Definition, Receipt")]
		[LocalizedName("HtmlOutputFormat_txt", typeof(IDataSubmitActivity))]
		[LocalizedDescription("HtmlOutputFormat_desc", typeof(IDataSubmitActivity))]
		[DefaultValue(ReceiptFormatType.Pdf)]
		[PropertyOrder(1650)]
		public ReceiptFormatType ReceiptOutputFormat { get; set; }

		#endregion

		#region Export Definition, Single Schema

		/// <summary>
		/// Gets or sets the name of the transaction XML export to be used if single schema is used
		/// </summary>
		[PropertyOrder(1710)]
		[Category("Export Definition, Single Schema")]
		public string TransactionXmlExportName
		{
			get
			{
				// Unlike the other export names, the generated name is stored on first read. It
				// then stays fixed even if FormId changes later. For example, FormId 123456 gives
				// "OC_Q_123456_Schema".
				if (String.IsNullOrEmpty(_transactionXmlExportName))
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

		#endregion

		#region CollectionIdVariableNames
		/// <summary>
		/// Gets or sets the variable names containing the tables collection ids of Question elements.
		/// These values are used in data collection scripts.
		/// </summary>
		/// <value>
		/// The collection id variable names.
		/// </value>
		public IEnumerable<string> CollectionIdVariableNames
		{
			get
			{
				return _collectionIdVariableNames;
			}
			set
			{
				_collectionIdVariableNames = value;
			}
		} 
		#endregion
		#endregion

		#region Private Members

			IEnumerable<ImportExport.ContentId> BaseGetExternalResources()
			{
				return base.GetExternalResources();
			}

		#endregion

		#region Overrides

		/// <summary>Event handler called when a property of an object instance is being
		///  constructed.</summary>
		/// <param name="property">The property information.</param>
		/// <param name="readOnly">Whether the property should be marked readOnly.</param>
		/// <param name="properties">The properties associated with the
		///  property.</param>
		/// <returns><c>true</c> if the property should be excluded; otherwise,
		///  <c>false</c>.</returns>
		protected override bool OnPropertyConstructing(PropertyInfo property, ref bool readOnly, List<Attribute> properties)
		{
			switch (property.Name)
			{
				case "DataCollectionActivities":
					// The collection activities are shown only when at least one document type is
					// being created.
					return !(CreateSignData || CreateOioXml || CreateReceipt);
				case "GenerateSingleSchema":
					return !(CreateOioXml && AutoGenerateOioXml);
				case "TransactionXmlExportName":
					return !(CreateOioXml && AutoGenerateOioXml && GenerateSingleSchema);
				case "AutoGenerateOioXml":
					return !CreateOioXml;
				case "OioXmlExportName":
					readOnly = AutoGenerateOioXml;
					return !CreateOioXml;
				case "OioXmlExportData":
					return !(CreateOioXml && !AutoGenerateOioXml);
				case "Namespace":
					return !CreateOioXml;
				case "NameSpaceUri":
					return !CreateOioXml;
				case "AggregateExportName":
					readOnly = AutoGenerateAggregate;
					return false;
				case "AggregateExportData":
					return AutoGenerateAggregate;
				case "AutoGenerateSignData":
					return !CreateSignData;
				case "SignDataExportName":
					readOnly = AutoGenerateSignData;
					return !CreateSignData;
				case "SignDataExportData":
					return !(CreateSignData && !AutoGenerateSignData);
				case "AutoGenerateReceipt":
					return !CreateReceipt;
				case "ReceiptExportName":
					readOnly = AutoGenerateReceipt != GenerateReceiptType.Custom;
					return !CreateReceipt;
				case "ReceiptExportData":
					return !(CreateReceipt && AutoGenerateReceipt == GenerateReceiptType.Custom);
				case "CssUrlSource":
					// The CSS and logo settings apply only to receipts that are not PdfMerge.
					// Within those, the Source setting chooses whether the literal field or the
					// variable field is shown.
					return !CreateReceipt || AutoGenerateReceipt == GenerateReceiptType.GeneratePdfMergeReceipt;
				case "CssUrl":
					return !(CreateReceipt && AutoGenerateReceipt != GenerateReceiptType.GeneratePdfMergeReceipt
						   && CssUrlSource == StringSource.Literal);
				case "CssUrlVariable":
					return !(CreateReceipt && AutoGenerateReceipt != GenerateReceiptType.GeneratePdfMergeReceipt
						   && CssUrlSource == StringSource.Variable);
				case "LogoUrlSource":
					return !CreateReceipt || AutoGenerateReceipt == GenerateReceiptType.GeneratePdfMergeReceipt;
				case "LogoUrlLiteral":
					return !(CreateReceipt && AutoGenerateReceipt != GenerateReceiptType.GeneratePdfMergeReceipt
						   && LogoUrlSource == StringSource.Literal);
				case "LogoUrlVariable":
					return !(CreateReceipt && AutoGenerateReceipt != GenerateReceiptType.GeneratePdfMergeReceipt
						   && LogoUrlSource == StringSource.Variable);
				case "ReceiptOutputFormat":
					return !CreateReceipt || AutoGenerateReceipt == GenerateReceiptType.GeneratePdfMergeReceipt;
				case "CollectionIdVariableNames":
					// This list is never shown. It is filled in code and passed to scripts through
					// GetScriptArguments.
					return true;
			}
			return base.OnPropertyConstructing(property, ref readOnly, properties);
		}

		/// <summary>
		/// Gets all formdata names.
		/// </summary>
		/// <returns></returns>
		public string[] GetAllFormdataNames()
		{
			var formdataNames = new List<string>();

			// The aggregate name is always included. The other names are added only when their
			// document type is enabled, and the transaction XML name only when single schema is
			// also on.
			formdataNames.Add(AggregateExportName);
			if (CreateSignData)
				formdataNames.Add(SignDataExportName);
			if (CreateOioXml)
			{
				formdataNames.Add(OioXmlExportName);
				if (GenerateSingleSchema)
					formdataNames.Add(TransactionXmlExportName);
			}
			if (CreateReceipt)
				formdataNames.Add(ReceiptExportName);

			return formdataNames.ToArray();
		}

		/// <summary>
		/// Gets the script arguments.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<KeyValuePair<string, string>> GetScriptArguments()
		{
			// The form id and XML export name come from the owning transaction, not from this
			// activity. The SignExportName argument carries the aggregate export name.
			var transaction = GetTransaction();
			yield return new KeyValuePair<string, string>("TransactionFormId", transaction.FormId.ToString());
			yield return new KeyValuePair<string, string>("SignExportName", AggregateExportName);
			yield return new KeyValuePair<string, string>("XmlExportName", transaction.CreateOioXml ? transaction.OioXmlExportName : String.Empty);
			// The names are de-duplicated and joined with commas, so a, b, a gives "a,b". An empty
			// list gives an empty string, because DefaultIfEmpty gives Aggregate one element. A
			// null list also gives an empty string.
			yield return new KeyValuePair<string, string>("CollectionIdVariableNames", CollectionIdVariableNames != null ? CollectionIdVariableNames.Distinct().DefaultIfEmpty(String.Empty).Aggregate((a,n) => a + "," + n) : String.Empty);
		}
		#endregion
	}
}
