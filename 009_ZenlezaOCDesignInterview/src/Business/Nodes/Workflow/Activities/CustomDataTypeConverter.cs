/*
 * Shows a collection of custom data items in the property grid as their keys joined by ", ", and
 * keeps the expandable behaviour of its base. It converts from no type, so the summary text cannot
 * be edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Configuration;
using Zenleza.OC.Design.Common.Controls.ResourceSelector;
using Zenleza.OC.Design.Common.Exceptions;
using Zenleza.OC.Design.Common.Icons;
using Zenleza.OC.Design.Interview.Business.DatasourceObject;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Properties;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow;
using Zenleza.OC.Design.Interview.Interface.Nodes.Workflow.Activities;
using Zenleza.OC.Shared.Util;
using System.Drawing.Design;
using Zenleza.OC.Design.Interview.Business.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
  class CustomDataTypeConverter : ExpandableObjectConverter
  {
    /// <summary>
    /// destinationType is not consulted; the result is always a string.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context,
      System.Globalization.CultureInfo culture, Object value, Type destinationType)
    {
      // Items with keys "Name" and "City" give "Name, City"; a null value gives an empty string,
      // and an empty collection also gives one.
      var customDataItems = (IEnumerable<CustomDataItem>)value;
      if (customDataItems != null)
      {
        return String.Join(", ",
          customDataItems.Select(dataItem => dataItem.Key).ToArray());
      }
      return string.Empty;
    }

    /// <summary>
    /// Returning false means no text typed into the grid is parsed back into items.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      // Reports ContentIdCollection as the only target type.
      return destinationType == typeof(ContentIdCollection);
    }
  }
}
