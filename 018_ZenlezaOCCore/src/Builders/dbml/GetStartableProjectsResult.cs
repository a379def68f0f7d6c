/*
 * Row class that LINQ to SQL fills with one startable project per result row: its name, text,
 * description, custom properties and creation date. Each column attribute maps a property to its
 * private field and SQL type. Only the name and the creation date are declared NOT NULL; the other
 * columns may come back null.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;
	
	public class GetStartableProjectsResult
	{
		
		private string _ProjectName;
		
		private string _ProjectText;
		
		private string _ProjectDescription;
		
		private string _CustomProperties;
		
		private System.DateTime _DateCreated;
		
		public GetStartableProjectsResult()
		{
		}
		
		/// <summary>
		/// NVarChar(250) caps the project name at 250 characters, and CanBeNull=false marks it as
		/// required.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectName", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string ProjectName
		{
			get
			{
				return this._ProjectName;
			}
			set
			{
				if ((this._ProjectName != value))
				{
					this._ProjectName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectText", DbType="NVarChar(MAX)")]
		public string ProjectText
		{
			get
			{
				return this._ProjectText;
			}
			set
			{
				if ((this._ProjectText != value))
				{
					this._ProjectText = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ProjectDescription", DbType="NVarChar(MAX)")]
		public string ProjectDescription
		{
			get
			{
				return this._ProjectDescription;
			}
			set
			{
				if ((this._ProjectDescription != value))
				{
					this._ProjectDescription = value;
				}
			}
		}
		
		/// <summary>
		/// Custom properties arrive as unbounded text and are only stored here, never parsed.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomProperties", DbType="NVarChar(MAX)")]
		public string CustomProperties
		{
			get
			{
				return this._CustomProperties;
			}
			set
			{
				if ((this._CustomProperties != value))
				{
					this._CustomProperties = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateCreated", DbType="DateTime NOT NULL")]
		public System.DateTime DateCreated
		{
			get
			{
				return this._DateCreated;
			}
			set
			{
				// DateTime is a value type, so this inequality compares the dates themselves.
				if ((this._DateCreated != value))
				{
					this._DateCreated = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
