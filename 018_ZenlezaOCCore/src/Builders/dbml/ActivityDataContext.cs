#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;
	
	/// <summary>
	/// Workflow list row with name, display text, description, static data and creation date; only
	/// the name and the date are NOT NULL in the column types.
	/// </summary>
	public class GetPrivateWorkflowListResult
	{
		
		private string _WorkflowName;
		
		private string _WorkflowText;
		
		private string _WorkflowDescription;
		
		private string _StaticData;
		
		private System.DateTime _DateCreated;
		
		public GetPrivateWorkflowListResult()
		{
		}
		
		/// <summary>
		/// Storage points LINQ to SQL at the field, and CanBeNull=false together with NOT NULL
		/// marks the name as always present, at most 250 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowName", DbType="NVarChar(250) NOT NULL", CanBeNull=false)]
		public string WorkflowName
		{
			get
			{
				return this._WorkflowName;
			}
			set
			{
				// String inequality compares by value, so assigning an equal string leaves the
				// field as it is.
				if ((this._WorkflowName != value))
				{
					this._WorkflowName = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowText", DbType="NVarChar(MAX)")]
		public string WorkflowText
		{
			get
			{
				return this._WorkflowText;
			}
			set
			{
				if ((this._WorkflowText != value))
				{
					this._WorkflowText = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowDescription", DbType="NVarChar(MAX)")]
		public string WorkflowDescription
		{
			get
			{
				return this._WorkflowDescription;
			}
			set
			{
				if ((this._WorkflowDescription != value))
				{
					this._WorkflowDescription = value;
				}
			}
		}
		
		/// <summary>
		/// StaticData is unbounded NVarChar(MAX) text, passed through as a plain string.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_StaticData", DbType="NVarChar(MAX)")]
		public string StaticData
		{
			get
			{
				return this._StaticData;
			}
			set
			{
				if ((this._StaticData != value))
				{
					this._StaticData = value;
				}
			}
		}
		
		/// <summary>
		/// A non-nullable DateTime matches the NOT NULL column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DateCreated", DbType="DateTime NOT NULL")]
		public System.DateTime DateCreated
		{
			get
			{
				return this._DateCreated;
			}
			set
			{
				if ((this._DateCreated != value))
				{
					this._DateCreated = value;
				}
			}
		}
	}
	
	/// <summary>
	/// Script listing row: integer id plus a name and a language of up to 50 characters each.
	/// </summary>
	public class GetScriptsResult
	{
		
		private int _ScriptID;
		
		private string _ScriptName;
		
		private string _ScriptLanguage;
		
		public GetScriptsResult()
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
	}
	
	/// <summary>
	/// Single-column row carrying a workflow instance id; BigInt maps to long.
	/// </summary>
	public class GetUserWorkflowsResult
	{
		
		private long _WorkflowInstanceId;
		
		public GetUserWorkflowsResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowInstanceId", DbType="BigInt NOT NULL")]
		public long WorkflowInstanceId
		{
			get
			{
				return this._WorkflowInstanceId;
			}
			set
			{
				if ((this._WorkflowInstanceId != value))
				{
					this._WorkflowInstanceId = value;
				}
			}
		}
	}
	
	/// <summary>
	/// Form row with a name of up to 200 characters, an optional Guid version, text of up to 500
	/// and a description of up to 2000.
	/// </summary>
	public class GetWorkflowFormsResult
	{
		
		private string _Name;
		
		private System.Nullable<System.Guid> _Version;
		
		private string _QuestionnaireText;
		
		private string _QuestionnaireDescription;
		
		public GetWorkflowFormsResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", DbType="NVarChar(200) NOT NULL", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this._Name = value;
				}
			}
		}
		
		/// <summary>
		/// Nullable because the UniqueIdentifier column has no NOT NULL.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Version", DbType="UniqueIdentifier")]
		public System.Nullable<System.Guid> Version
		{
			get
			{
				return this._Version;
			}
			set
			{
				// The comparison on nullable Guids is lifted, so null against null counts as equal
				// and nothing is assigned.
				if ((this._Version != value))
				{
					this._Version = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireText", DbType="NVarChar(500)")]
		public string QuestionnaireText
		{
			get
			{
				return this._QuestionnaireText;
			}
			set
			{
				if ((this._QuestionnaireText != value))
				{
					this._QuestionnaireText = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireDescription", DbType="NVarChar(2000)")]
		public string QuestionnaireDescription
		{
			get
			{
				return this._QuestionnaireDescription;
			}
			set
			{
				if ((this._QuestionnaireDescription != value))
				{
					this._QuestionnaireDescription = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
