/*
 * Carries one row of the System_ParameterGetAll procedure's result. LINQ to SQL reads each column
 * named in a Column attribute and, through Storage, writes it straight into the backing field
 * without calling the setter. Unlike the table classes, this class raises no change events, so a
 * setter only stores a value that differs from the current one.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// A row of the System_ParameterGetAll procedure.
	/// </summary>
	public class System_ParameterGetAllResult
	{
		
		private string _Parameter_Name;
		
		private string _Parameter_Value;
		
		private string _Parameter_Description;
		
		public System_ParameterGetAllResult()
		{
		}
		
		/// <summary>
		/// CanBeNull=false matches the NOT NULL name column. Parameter_Value and
		/// Parameter_Description carry no such flag, so either may come back null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parameter_Name", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string Parameter_Name
		{
			get
			{
				return this._Parameter_Name;
			}
			set
			{
				if ((this._Parameter_Name != value))
				{
					this._Parameter_Name = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parameter_Value", DbType="NVarChar(MAX)")]
		public string Parameter_Value
		{
			get
			{
				return this._Parameter_Value;
			}
			set
			{
				if ((this._Parameter_Value != value))
				{
					this._Parameter_Value = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Parameter_Description", DbType="NVarChar(MAX)")]
		public string Parameter_Description
		{
			get
			{
				return this._Parameter_Description;
			}
			set
			{
				if ((this._Parameter_Description != value))
				{
					this._Parameter_Description = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
