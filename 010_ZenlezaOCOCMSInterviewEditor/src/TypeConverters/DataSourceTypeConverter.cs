using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;

using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.ExtenderInterfaces;

using Zenleza.OC.Design.Common.Controls.PropertyViewer;

using DataItemCollection=Zenleza.OC.Design.Interview.Business.DatasourceObject.DataItemCollection;

namespace Zenleza.OC.OCMS.InterviewEditor.TypeConverters
{
	///<summary>
    /// DataSourceTypeConvertor is within the WebElementServer.
    /// Shows a data item collection by the name of its data source.
	///</summary>
    internal class DataSourceTypeConverter : ExpandableObjectConverter
	{
		///<summary>
        ///this method is within the WebElementServer. User for Description.
        ///provide the data source name to the description.
        ///This method is a function which overides the parent;
        ///convert the specific desttype
        ///</summary>
        ///<param name="context">ITypeDescriptorContext</param>
        ///<param name="culture">CultureInfo</param>
        ///<param name="value">Object</param>
        ///<param name="destType">Type</param>
        ///<returns>return the object</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Only a string conversion of a DataItemCollection shows its data source name. All
			// other conversions go to ExpandableObjectConverter, so the collection still expands
			// into its properties in the grid.
			if(destType == typeof(string) && value is DataItemCollection)
			{
				DataItemCollection itemCollection = (DataItemCollection)value;
				return itemCollection.DataSourceName;
			}
			return base.ConvertTo(context, culture, value, destType);
		}
    }
}
