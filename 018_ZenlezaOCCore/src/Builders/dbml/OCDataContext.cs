/*
 * Row classes for two script queries: one row holds a whole script with id, name, language, code
 * and a row version stamp, and the other holds a single nullable bit. Oc52ScriptStore.Load builds
 * its ScriptData from the name, language and code of the first kind. Its Save reads the bit to
 * choose between update and insert.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;
	
	public class lib_getscriptResult
	{
		
		private int _ScriptID;
		
		private string _ScriptName;
		
		private string _ScriptLanguage;
		
		private string _Script;
		
		private System.Data.Linq.Binary _Stamp;
		
		public lib_getscriptResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScriptID", DbType="Int NOT NULL")]
		public int ScriptID
		{
			get
			{
				return this._ScriptID;
			}
			set
			{
				if ((this._ScriptID != value))
				{
					this._ScriptID = value;
				}
			}
		}
		
		/// <summary>
		/// Names are limited to 50 characters and declared not null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScriptName", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string ScriptName
		{
			get
			{
				return this._ScriptName;
			}
			set
			{
				if ((this._ScriptName != value))
				{
					this._ScriptName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ScriptLanguage", DbType="NVarChar(50) NOT NULL", CanBeNull=false)]
		public string ScriptLanguage
		{
			get
			{
				return this._ScriptLanguage;
			}
			set
			{
				if ((this._ScriptLanguage != value))
				{
					this._ScriptLanguage = value;
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never keeps this Text column out of LINQ to SQL's update conflict
		/// comparisons.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Script", DbType="Text NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Script
		{
			get
			{
				return this._Script;
			}
			set
			{
				if ((this._Script != value))
				{
					this._Script = value;
				}
			}
		}
		
		/// <summary>
		/// A rowversion value generated by the database; it is mapped but not read by the shown
		/// script store.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Stamp", DbType="rowversion", CanBeNull=true)]
		public System.Data.Linq.Binary Stamp
		{
			get
			{
				return this._Stamp;
			}
			set
			{
				if ((this._Stamp != value))
				{
					this._Stamp = value;
				}
			}
		}
	}
	
	public class lib_ScriptExistsResult
	{
		
		private System.Nullable<bool> _Column1;
		
		public lib_ScriptExistsResult()
		{
		}
		
		/// <summary>
		/// The empty Name matches an unnamed result column; Save treats a null value like false and
		/// inserts the script.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="", Storage="_Column1", DbType="Bit")]
		public System.Nullable<bool> Column1
		{
			get
			{
				return this._Column1;
			}
			set
			{
				if ((this._Column1 != value))
				{
					this._Column1 = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
