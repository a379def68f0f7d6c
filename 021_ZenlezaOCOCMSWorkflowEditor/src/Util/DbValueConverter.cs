using System;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.WorkflowEditor.Util
{
	/// <summary>
	/// The DataBase stores empty values as Convert.DbNull. This Class solves
	/// them when converting.
	/// </summary>
	public sealed class DbValueConverter
	{
		private DbValueConverter()
		{}

		public static object GetValue( object value )
		{
			// Any value other than DBNull is returned unchanged, including null.
			return (value == Convert.DBNull) ? null : value;
		}

		public static string GetString( object value )
		{
			// A null value that is not DBNull throws on ToString.
			return (value == Convert.DBNull) ? null : value.ToString();
		}
	}
}
