/*
 * Row class that LINQ to SQL fills with questionnaire list entries: name, display text,
 * description, data and a unique id. Each property is backed by the private field named in its
 * column attribute. Only the name and the unique id are declared NOT NULL, so the other three may
 * come back null.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Linq.Expressions;
	using System;
	
	public class Questionnaire_GetListResult
	{
		
		private string _QuestionnaireName;
		
		private string _QuestionnaireText;
		
		private string _QuestionnaireDescription;
		
		private string _Data;
		
		private System.Guid _QuestionnaireUid;
		
		public Questionnaire_GetListResult()
		{
		}
		
		/// <summary>
		/// At most 200 characters and required, the same limits as the form name in
		/// GetWorkflowFormsResult.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireName", DbType="NVarChar(200) NOT NULL", CanBeNull=false)]
		public string QuestionnaireName
		{
			get
			{
				return this._QuestionnaireName;
			}
			set
			{
				if ((this._QuestionnaireName != value))
				{
					this._QuestionnaireName = value;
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
		
		/// <summary>
		/// NText data with UpdateCheck.Never, so LINQ to SQL leaves it out of update conflict
		/// checks.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Data", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string Data
		{
			get
			{
				return this._Data;
			}
			set
			{
				if ((this._Data != value))
				{
					this._Data = value;
				}
			}
		}
		
		/// <summary>
		/// A non-nullable Guid matches the NOT NULL UniqueIdentifier column, so the setter compares
		/// by value.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireUid", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid QuestionnaireUid
		{
			get
			{
				return this._QuestionnaireUid;
			}
			set
			{
				if ((this._QuestionnaireUid != value))
				{
					this._QuestionnaireUid = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
