/*
 * Holds a design-time dropdown element whose choices come from a named data source, plus a list of
 * named mappings from data-source parameters to other elements in the same questionnaire. Mappings
 * move in and out as flat string pairs whose keys start with "DynaDropdown::" and whose values are
 * element unique IDs or "#Empty#". A backend question or deserialization only stores the raw pairs
 * in _data, and LoadBindData later resolves them against the root node into DataSource.
 * GetObjectData and ConvertToBackendObject go the other way through
 * InsertDatasourceAndParamInputsToDictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;
using Zenleza.OC.Design.Common.CustomProperties;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Design.Interview.Business
{
  /// <summary>
  /// Serialized through the ISerializable constructor and GetObjectData below, which must write and
  /// read the same keys.
  /// </summary>
  [Serializable]
  [ElementMetadata(20, Shortcut.None)]
  public class DynamicDropDownElement : TextInputElementBase, IDynamicDropDownElement, ISerializable
  {

    #region Fields
    /// <summary>
    /// Created on first read of DataSource, so code that reads the field directly can see null.
    /// </summary>
    private DataItemCollection _dataSource;
    /// <summary>
    /// Raw prefixed key/value pairs from a backend question or from deserialization; LoadBindData
    /// reads them, and they stay null for elements made in the designer or copied.
    /// </summary>
    private IEnumerable<KeyValuePair<string, string>> _data;
    private bool _limitToList;
    private int _maxmimumNo = DefaultValues.MaximumResultAmount;
    #endregion

    #region Properties

    /// <summary>
    /// The getter never returns null: a missing or nulled collection is replaced by a new empty one
    /// bound to this element.
    /// </summary>
    public DataItemCollection DataSource
    {
      get
      {
        if (_dataSource == null)
        {
          _dataSource = new DataItemCollection(this);
        }
        return _dataSource;
      }

      set { _dataSource = value; }
    }

    public int MaximumResultAmount
    {
      get { return _maxmimumNo; }
      set { _maxmimumNo = value; }
    }

    public bool LimitToList
    {
      get { return _limitToList; }
      set { _limitToList = value; }
    }
    #endregion

    #region Methods
    #region Constants
    /// <summary>
    /// Key prefix for every mapping entry, e.g. "DynaDropdown::Output::Zip"; LoadBindData strips it
    /// and InsertDatasourceAndParamInputsToDictionary adds it back.
    /// </summary>
    private const string _prefixDataItem = "DynaDropdown::";
    private const string _prefixParamDataItem = "ParamDynaDropdown::";
    /// <summary>
    /// Value stored for a mapping with no bound element; it is read back case-insensitively as an
    /// empty value.
    /// </summary>
    private const string _defaultEmptyValue = "#Empty#";
    public const string AttributePrefix = "Output::";
    public const string InputParameterPrefix = "Input::";
    #endregion

    /// <summary>
    /// Runs the input pass before the output pass, so the output-pass fallback sees any input
    /// mappings already in DataSource; does nothing while _data is null.
    /// </summary>
    public void LoadBindData()
    {
      if (_data != null)
      {
        LoadBindData(DataSource, _prefixDataItem, _data, false);
        LoadBindData(DataSource, _prefixDataItem, _data, true);
      }
    }

    /// <summary>
    /// Adds one DataItemProperty to collection for each stored pair of the requested direction,
    /// then on the output pass may add parameter names from the data source.
    /// </summary>
    public void LoadBindData(DataItemCollection collection, string prefixDataItem,
                                IEnumerable<KeyValuePair<string, string>> data,
                                Boolean isOutput)
    {
      String getString = prefixDataItem;
      getString += (isOutput ? AttributePrefix : InputParameterPrefix);

      // Keeps the pairs from _data whose key starts with the prefix plus "Output::" or "Input::".
      var attributeOutput = _data.Where(t => t.Key.StartsWith(getString)).ToList();
      INode root = Parent != null ? Parent.FindRoot() : null;

      if (attributeOutput.Count != 0)
      {
        if (Parent != null)
        {
          root = Parent.FindRoot();
        }

        foreach (var item in attributeOutput)
        {
          // Removing the outer prefix leaves the direction in the name:
          // "DynaDropdown::Input::City" becomes "Input::City".
          string attributeName = item.Key.Replace(prefixDataItem, "");
          // A value of "#Empty#" in any letter case becomes an empty string, which leads to a
          // mapping with no element.
          string attributeValue = string.Compare(item.Value, _defaultEmptyValue, true) == 0 ? "" : item.Value;
          if (isOutput)
          {
            // The Replace above normally leaves "Output::" in place, so this only adds it to a
            // name that lacks it.
            if (!attributeName.Contains(AttributePrefix))
            {
              attributeName = AttributePrefix + attributeName;
            }
          }

          // A stored unique ID is looked up from the root; the cast throws if the node found is
          // not an IElement. Without a root or value, the mapping is added unbound.
          if (!string.IsNullOrEmpty(attributeValue) && root != null)
          {
            var element = (IElement)root.FindNodeByUniqueID(attributeValue);
            collection.Add(new DataItemProperty(attributeName, element));
          }
          else
          {
            collection.Add(new DataItemProperty(attributeName,null as IElement));
          }
        }
      }

      // Checks DataSource, not collection, so in LoadBindData() it counts what the input pass
      // added. It fills output entries only when no stored key has "Output::".
      if (isOutput && DataSource.Count > 0)
      {
        //To see if there is an output attribute mapped from datasource, and there are 0 output attributes manually added by user.
        bool hasAttribute = _data.Where(t => t.Key.Contains(AttributePrefix)).Any();
        if (!hasAttribute && (root != null))
        {
          string[] parameterNames = null;
          // Assumes the root is a Questionnaire; any other root type makes this cast throw.
          var contentEnvironment = ((Zenleza.OC.Design.Interview.Business.Nodes.Interview.Questionnaire)root).GetContentEnvironment();
          if (contentEnvironment != null)
          {
            var ocFacade = new Zenleza.OC.Design.Interview.Business.Services.OcFacade();
            // Parameter names come only from an OcRuntimeContentEnvironment; other environments
            // leave parameterNames null and nothing is added.
            var runtimeContentEnvironment = contentEnvironment as Zenleza.OC.Design.Interview.Business.ImportExport.OcRuntimeContentEnvironment;
            if (runtimeContentEnvironment != null)
            {
              parameterNames = ocFacade.GetListOfInputParamsFromDataSources(runtimeContentEnvironment, DataSource.DataSourceName, InputParameterPrefix);
            }
          }

          if (parameterNames != null && parameterNames.Length > 0)
          {
            foreach (var item in parameterNames)
            {
              // These entries are added by name only, with no element bound.
              collection.Add(new DataItemProperty(item));
            }
          }
        }
      }
    }
    #endregion

    #region Constructor

    public DynamicDropDownElement()
    {
    }

    /// <summary>
    /// Builds a fresh element in the designer with an empty DataSource and the default result
    /// limit.
    /// </summary>
    public DynamicDropDownElement(string id, string name, ILayoutPositioner container,
                                  DefaultLayoutStore defaultLayout)
      : base(id, name, container, defaultLayout)
    {
      DisableValidation = false;
    }

    /// <summary>
    /// Validation is off while the properties are filled from the question's custom properties. The
    /// mappings stay raw in _data until LoadBindData; parent is not used here.
    /// </summary>
    public DynamicDropDownElement(QuestionnaireQuestion backendQuestion, ILayoutPositioner container,
                                  DefaultLayoutStore defaultLayout, INode parent)
      : base(backendQuestion, container, defaultLayout)
    {
      DisableValidation = true;
      var customProperties = new QuestionCustomProperties(backendQuestion.CustomProperties);
      MaximumResultAmount = customProperties.MaximumResultAmount;
      LimitToList = customProperties.LimitToList;
      DataSource.DataSourceName = customProperties.DataSource;
      DefaultValue = customProperties.OriginalDefault;
      _data = backendQuestion.Data;
      Tag = customProperties;
      DisableValidation = false;
    }

    /// <summary>
    /// Validation is switched off during the copy and back on once every property is set.
    /// </summary>
    public DynamicDropDownElement(IDynamicDropDownElement copyFrom) : base(copyFrom)
    {
      DisableValidation = true;
      // The copy gets its own DataSource with its own mappings, bound to the same elements.
      DataSource.DataSourceName = copyFrom.DataSource.DataSourceName;
      foreach (DataItemProperty item in copyFrom.DataSource)
      {
        DataSource.Add(new DataItemProperty(item.Name, item.Value));
      }
      MaximumResultAmount = copyFrom.MaximumResultAmount;
      LimitToList = copyFrom.LimitToList;
      DefaultValue = copyFrom.DefaultValue;
      DisableValidation = false;
    }

    /// <summary>
    /// Copies only the base part; DataSource starts empty and the limit keeps its default.
    /// </summary>
    public DynamicDropDownElement(ITextInputElement copyFrom) : base(copyFrom)
    {
    }

    public DynamicDropDownElement(IVariableElement copyFrom) : base(copyFrom)
    {
    }

    public DynamicDropDownElement(IInputElement copyFrom) : base(copyFrom)
    {
    }

    public DynamicDropDownElement(IElement copyFrom) : base(copyFrom)
    {
    }

    /// <summary>
    /// When "_data" holds pairs, "_dataSourceName" is also present, because GetObjectData writes
    /// data only for a non-empty DataSource, which means the collection already existed.
    /// </summary>
    protected DynamicDropDownElement(SerializationInfo info, StreamingContext context) : base(info, context)
    {
      var dataSources = info.GetValue("_data", typeof(KeyValuePair<string, string>[])) as KeyValuePair<string, string>[];
      if (dataSources != null)
      {// datasource data
        _data = dataSources;
        string dataSourceName = info.GetString("_dataSourceName");
        _dataSource = new DataItemCollection(this);
        _dataSource.DataSourceName = dataSourceName;
      }

      // These two values are written unconditionally by GetObjectData, so they are always read.
      _maxmimumNo = info.GetInt32("_maxmimumNo");
      _limitToList = info.GetBoolean("_limitToList");
    }

    #endregion

    #region ISerializable Members

    /// <summary>
    /// Writes the keys the serialization constructor reads; reading DataSource here creates an
    /// empty collection if none existed yet.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // this implementation is needed for correct serialization of interview components!
      base.GetObjectData(info, context);

      // datasource
      if (_dataSource != null)
      {
        info.AddValue("_dataSourceName", _dataSource.DataSourceName);
      }

      // set datasource and pile parameters with "DynaDropdown::" prefix
      if (DataSource == null || DataSource.Count == 0)
      {
        info.AddValue("_data", null);
      }
      else
      {
        // Flattens the mappings into prefixed pairs, stored as an array under "_data".
        var dict = new XmlDictionary();
        InsertDatasourceAndParamInputsToDictionary(dict);
        info.AddValue("_data", dict.ToArray());
      }

      info.AddValue("_maxmimumNo", _maxmimumNo);
      info.AddValue("_limitToList", _limitToList);
    }

    #endregion

    /// <summary>
    /// Double dispatch: the visitor's overload for this element type handles it.
    /// </summary>
    public override object Accept(NodeVisitor visitor, params object[] parameters)
    {
      return visitor.Visit(this, parameters);
    }

    /// <summary>
    /// The element is a leaf: no child type can be added and no child removed.
    /// </summary>
    public override bool CanAdd(Type o)
    {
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

    public override string GetNodeTypeId()
    {
      return "dynamicdropdown";
    }

    public override string GetInputElementDataTypeName()
    {
      return "Text";
    }

    /// <summary>
    /// Starts from the base backend question and overwrites its custom properties and data with
    /// this element's settings.
    /// </summary>
    public override object ConvertToBackendObject()
    {
      var q = (QuestionnaireQuestion)base.ConvertToBackendObject();
      var curCustom = new QuestionCustomProperties(q.CustomProperties);
      curCustom.MaximumResultAmount = MaximumResultAmount;
      curCustom.LimitToList = LimitToList;
      curCustom.OriginalDefault = DefaultValue;

      var layoutable = CoreLayoutElement as Control;
      if (layoutable != null)
      {
        var parent = FindContainer();
        Trace.Assert(parent != null);
        // Height is stored in grid rows using integer division: a 70-pixel control on a 20-pixel
        // grid gives 3.
        curCustom.Height = layoutable.Height / parent.GridSizeY;
      }

      if (DataSource != null)
      {
        curCustom.DataSource = DataSource.DataSourceName;
        // Mapping entries are written into the question's own data dictionary next to the
        // data-source name.
        InsertDatasourceAndParamInputsToDictionary(q.Data);
      }

      q.Type = "Dynamic Dropdown";
      q.CustomProperties = curCustom.ToString();

      return q;
    }

    /// <summary>
    /// Inverse of LoadBindData: name "Output::Zip" bound to a node becomes key
    /// "DynaDropdown::Output::Zip" with that node's UniqueID, and an unbound one gets "#Empty#". A
    /// bound value must be an INode or the cast throws.
    /// </summary>
    public void InsertDatasourceAndParamInputsToDictionary( XmlDictionary dict)
    {
      foreach (DataItemProperty propNameValue in DataSource)
      {
        dict[_prefixDataItem + propNameValue.Name] =
          (propNameValue.Value == null) ? _defaultEmptyValue : ((INode)propNameValue.Value).UniqueID;
      }
    }
  }
}
