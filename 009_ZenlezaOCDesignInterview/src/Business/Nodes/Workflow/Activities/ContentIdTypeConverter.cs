/*
 * Displays a ContentId in the property grid as its Name, and turns null into an empty string.
 * Converting from any type is refused, so the value is read-only as text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Zenleza.OC.Design.Interview.Business.ImportExport;
using Zenleza.OC.Design.Interview.Business.Nodes.Interview;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow.Activities
{
  class ContentIdTypeConverter : TypeConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context,
      CultureInfo culture, Object value, Type destinationType)
    {
      // A non-null value that is not a ContentId makes this cast throw.
      var rid = (ContentId)value;
      if (rid != null)
      {
        return rid.Name;
      }
      return string.Empty;
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      // Only string is offered as a target type.
      return destinationType == typeof(string);
    }
  }
}
