#pragma warning disable 1591

namespace Zenleza.OC.Interview.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public partial class QuestionnaireDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
    #region Extensibility Method Definitions
    partial void OnCreated();
    #endregion
		
		public QuestionnaireDataContext() : 
				base(global::Zenleza.OC.Interview.Properties.Settings.Default.OCConnectionString, mappingSource)
		{
			OnCreated();
		}
		
		public QuestionnaireDataContext(string connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public QuestionnaireDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public QuestionnaireDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public QuestionnaireDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
			OnCreated();
		}
		
		public System.Data.Linq.Table<QuestionnaireAnswer> QuestionnaireAnswers
		{
			get
			{
				return this.GetTable<QuestionnaireAnswer>();
			}
		}
		
		public System.Data.Linq.Table<QuestionnaireQuestion> QuestionnaireQuestions
		{
			get
			{
				return this.GetTable<QuestionnaireQuestion>();
			}
		}
		
		public System.Data.Linq.Table<QuestionnairePage> QuestionnairePages
		{
			get
			{
				return this.GetTable<QuestionnairePage>();
			}
		}

		public System.Data.Linq.Table<Questionnaire> Questionnaires
		{
			get
			{
				return this.GetTable<Questionnaire>();
			}
		}

		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.QuestionnaireExists")]
		public ISingleResult<QuestionnaireExistsResult> QuestionnaireExists([global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireName", DbType="NVarChar(250)")] string questionnaireName)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), questionnaireName);
			return ((ISingleResult<QuestionnaireExistsResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertQuestionnaire")]
		public int InsertQuestionnaire([global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireID", DbType="Int")] ref System.Nullable<int> questionnaireID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireName", DbType="NVarChar(200)")] string questionnaireName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireText", DbType="NVarChar(500)")] string questionnaireText, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireDescription", DbType="NVarChar(2000)")] string questionnaireDescription, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="SuppressStartPage", DbType="Bit")] System.Nullable<bool> suppressStartPage, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomProperties", DbType="NText")] string customProperties, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireUid", DbType="UniqueIdentifier")] System.Nullable<System.Guid> questionnaireUid, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Data", DbType="NText")] string data)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), questionnaireID, questionnaireName, questionnaireText, questionnaireDescription, suppressStartPage, customProperties, questionnaireUid, data);
			questionnaireID = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertQuestionnairePage")]
		public int InsertQuestionnairePage([global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnairePageID", DbType="Int")] ref System.Nullable<int> questionnairePageID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageNo", DbType="Int")] System.Nullable<int> pageNo, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageName", DbType="NVarChar(250)")] string pageName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageText", DbType="NVarChar(500)")] string pageText, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PageDescription", DbType="NVarChar(200)")] string pageDescription, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireID", DbType="Int")] System.Nullable<int> questionnaireID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomProperties", DbType="NText")] string customProperties, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ValidationScriptName", DbType="NVarChar(250)")] string validationScriptName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="ValidationScriptFunction", DbType="NVarChar(250)")] string validationScriptFunction, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnairePageUid", DbType="UniqueIdentifier")] System.Nullable<System.Guid> questionnairePageUid, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Condition", DbType="NText")] string condition, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Data", DbType="NText")] string data)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), questionnairePageID, pageNo, pageName, pageText, pageDescription, questionnaireID, customProperties, validationScriptName, validationScriptFunction, questionnairePageUid, condition, data);
			questionnairePageID = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertQuestionnaireQuestion")]
		public int InsertQuestionnaireQuestion([global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireQuestionID", DbType="Int")] ref System.Nullable<int> questionnaireQuestionID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireID", DbType="Int")] System.Nullable<int> questionnaireID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnairePageID", DbType="Int")] System.Nullable<int> questionnairePageID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionName", DbType="NVarChar(200)")] string questionName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionText", DbType="NVarChar(500)")] string questionText, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionDescription", DbType="NVarChar(2000)")] string questionDescription, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionType", DbType="NVarChar(50)")] string questionType, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="SortOrder", DbType="Int")] System.Nullable<int> sortOrder, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Required", DbType="Bit")] System.Nullable<bool> required, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="VariableMode", DbType="Int")] System.Nullable<int> variableMode, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="VariableName", DbType="NVarChar(255)")] string variableName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="DisplayMode", DbType="NVarChar(50)")] string displayMode, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="DefaultAnswer", DbType="NVarChar(255)")] string defaultAnswer, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomProperties", DbType="NText")] string customProperties, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Active", DbType="Bit")] System.Nullable<bool> active, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireQuestionUid", DbType="UniqueIdentifier")] System.Nullable<System.Guid> questionnaireQuestionUid, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Data", DbType="NText")] string data)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), questionnaireQuestionID, questionnaireID, questionnairePageID, questionName, questionText, questionDescription, questionType, sortOrder, required, variableMode, variableName, displayMode, defaultAnswer, customProperties, active, questionnaireQuestionUid, data);
			questionnaireQuestionID = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.InsertQuestionnaireAnswer")]
		public int InsertQuestionnaireAnswer([global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireAnswerID", DbType="Int")] ref System.Nullable<int> questionnaireAnswerID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireID", DbType="Int")] System.Nullable<int> questionnaireID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireQuestionID", DbType="Int")] System.Nullable<int> questionnaireQuestionID, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AnswerName", DbType="NVarChar(50)")] string answerName, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AnswerText", DbType="NVarChar(1024)")] string answerText, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="AnswerDescription", DbType="NVarChar(1000)")] string answerDescription, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="SortOrder", DbType="Int")] System.Nullable<int> sortOrder, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PurposesToAdd", DbType="NVarChar(500)")] string purposesToAdd, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PurposesToRemove", DbType="NVarChar(500)")] string purposesToRemove, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="PurposesToReset", DbType="NVarChar(500)")] string purposesToReset, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="CustomProperties", DbType="NText")] string customProperties, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="QuestionnaireAnswerUid", DbType="UniqueIdentifier")] System.Nullable<System.Guid> questionnaireAnswerUid, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Data", DbType="NText")] string data)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), questionnaireAnswerID, questionnaireID, questionnaireQuestionID, answerName, answerText, answerDescription, sortOrder, purposesToAdd, purposesToRemove, purposesToReset, customProperties, questionnaireAnswerUid, data);
			questionnaireAnswerID = ((System.Nullable<int>)(result.GetParameterValue(0)));
			return ((int)(result.ReturnValue));
		}
	}

	#region Entities 
	#region Tables
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuestionnaireAnswers")]
	public partial class QuestionnaireAnswer : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _QuestionnaireAnswerID;
		
		private System.Nullable<int> _QuestionnaireQuestionID;
		
		private string _AnswerName;
		
		private string _AnswerText;
		
		private string _AnswerDescription;
		
		private System.Nullable<int> _SortOrder;
		
		private string _PurposesToAdd;
		
		private string _PurposesToRemove;
		
		private string _PurposesToReset;
		
		private int _QuestionnaireID;
		
		private string _CustomProperties;
		
		private System.Guid _QuestionnaireAnswerUid;

		private string _Data;

		private EntityRef<QuestionnaireQuestion> _QuestionnaireQuestion;

    #region Extensibility Method Definitions
    partial void OnCreated();
    partial void OnQuestionnaireAnswerIDChanging(int value);
    partial void OnQuestionnaireAnswerIDChanged();
    partial void OnQuestionnaireQuestionIDChanging(System.Nullable<int> value);
    partial void OnQuestionnaireQuestionIDChanged();
    partial void OnAnswerNameChanging(string value);
    partial void OnAnswerNameChanged();
    partial void OnAnswerTextChanging(string value);
    partial void OnAnswerTextChanged();
    partial void OnAnswerDescriptionChanging(string value);
    partial void OnAnswerDescriptionChanged();
    partial void OnSortOrderChanging(System.Nullable<int> value);
    partial void OnSortOrderChanged();
    partial void OnPurposesToAddChanging(string value);
    partial void OnPurposesToAddChanged();
    partial void OnPurposesToRemoveChanging(string value);
    partial void OnPurposesToRemoveChanged();
    partial void OnPurposesToResetChanging(string value);
    partial void OnPurposesToResetChanged();
    partial void OnQuestionnaireIDChanging(int value);
    partial void OnQuestionnaireIDChanged();
    partial void OnCustomPropertiesChanging(string value);
    partial void OnCustomPropertiesChanged();
    partial void OnQuestionnaireAnswerUidChanging(System.Guid value);
    partial void OnQuestionnaireAnswerUidChanged();
    partial void OnDataChanging(string value);
    partial void OnDataChanged();
    #endregion

		public QuestionnaireAnswer()
		{
			this._QuestionnaireQuestion = default(EntityRef<QuestionnaireQuestion>);
			OnCreated();
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireAnswerID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int QuestionnaireAnswerID
		{
			get
			{
				return this._QuestionnaireAnswerID;
			}
			set
			{
				if ((this._QuestionnaireAnswerID != value))
				{
					this.OnQuestionnaireAnswerIDChanging(value);
					this.SendPropertyChanging();
					this._QuestionnaireAnswerID = value;
					this.SendPropertyChanged("QuestionnaireAnswerID");
					this.OnQuestionnaireAnswerIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireQuestionID", DbType="Int")]
		public System.Nullable<int> QuestionnaireQuestionID
		{
			get
			{
				return this._QuestionnaireQuestionID;
			}
			set
			{
				if ((this._QuestionnaireQuestionID != value))
				{
					if (this._QuestionnaireQuestion.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.OnQuestionnaireQuestionIDChanging(value);
					this.SendPropertyChanging();
					this._QuestionnaireQuestionID = value;
					this.SendPropertyChanged("QuestionnaireQuestionID");
					this.OnQuestionnaireQuestionIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnswerName", DbType="NVarChar(50)")]
		public string AnswerName
		{
			get
			{
				return this._AnswerName;
			}
			set
			{
				if ((this._AnswerName != value))
				{
					this.OnAnswerNameChanging(value);
					this.SendPropertyChanging();
					this._AnswerName = value;
					this.SendPropertyChanged("AnswerName");
					this.OnAnswerNameChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnswerText", DbType="NVarChar(1024)")]
		public string AnswerText
		{
			get
			{
				return this._AnswerText;
			}
			set
			{
				if ((this._AnswerText != value))
				{
					this.OnAnswerTextChanging(value);
					this.SendPropertyChanging();
					this._AnswerText = value;
					this.SendPropertyChanged("AnswerText");
					this.OnAnswerTextChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AnswerDescription", DbType="NVarChar(1000)")]
		public string AnswerDescription
		{
			get
			{
				return this._AnswerDescription;
			}
			set
			{
				if ((this._AnswerDescription != value))
				{
					this.OnAnswerDescriptionChanging(value);
					this.SendPropertyChanging();
					this._AnswerDescription = value;
					this.SendPropertyChanged("AnswerDescription");
					this.OnAnswerDescriptionChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SortOrder", DbType="Int")]
		public System.Nullable<int> SortOrder
		{
			get
			{
				return this._SortOrder;
			}
			set
			{
				if ((this._SortOrder != value))
				{
					this.OnSortOrderChanging(value);
					this.SendPropertyChanging();
					this._SortOrder = value;
					this.SendPropertyChanged("SortOrder");
					this.OnSortOrderChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposesToAdd", DbType="NVarChar(500)")]
		public string PurposesToAdd
		{
			get
			{
				return this._PurposesToAdd;
			}
			set
			{
				if ((this._PurposesToAdd != value))
				{
					this.OnPurposesToAddChanging(value);
					this.SendPropertyChanging();
					this._PurposesToAdd = value;
					this.SendPropertyChanged("PurposesToAdd");
					this.OnPurposesToAddChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposesToRemove", DbType="NVarChar(500)")]
		public string PurposesToRemove
		{
			get
			{
				return this._PurposesToRemove;
			}
			set
			{
				if ((this._PurposesToRemove != value))
				{
					this.OnPurposesToRemoveChanging(value);
					this.SendPropertyChanging();
					this._PurposesToRemove = value;
					this.SendPropertyChanged("PurposesToRemove");
					this.OnPurposesToRemoveChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposesToReset", DbType="NVarChar(500)")]
		public string PurposesToReset
		{
			get
			{
				return this._PurposesToReset;
			}
			set
			{
				if ((this._PurposesToReset != value))
				{
					this.OnPurposesToResetChanging(value);
					this.SendPropertyChanging();
					this._PurposesToReset = value;
					this.SendPropertyChanged("PurposesToReset");
					this.OnPurposesToResetChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireID", DbType="Int NOT NULL")]
		public int QuestionnaireID
		{
			get
			{
				return this._QuestionnaireID;
			}
			set
			{
				if ((this._QuestionnaireID != value))
				{
					this.OnQuestionnaireIDChanging(value);
					this.SendPropertyChanging();
					this._QuestionnaireID = value;
					this.SendPropertyChanged("QuestionnaireID");
					this.OnQuestionnaireIDChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CustomProperties", DbType="NText", UpdateCheck=UpdateCheck.Never)]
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
					this.OnCustomPropertiesChanging(value);
					this.SendPropertyChanging();
					this._CustomProperties = value;
					this.SendPropertyChanged("CustomProperties");
					this.OnCustomPropertiesChanged();
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireAnswerUid", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid QuestionnaireAnswerUid
		{
			get
			{
				return this._QuestionnaireAnswerUid;
			}
			set
			{
				if ((this._QuestionnaireAnswerUid != value))
				{
					this.OnQuestionnaireAnswerUidChanging(value);
					this.SendPropertyChanging();
					this._QuestionnaireAnswerUid = value;
					this.SendPropertyChanged("QuestionnaireAnswerUid");
					this.OnQuestionnaireAnswerUidChanged();
				}
			}
		}
		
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
					this.OnDataChanging(value);
					this.SendPropertyChanging();
					this._Data = value;
					this.SendPropertyChanged("Data");
					this.OnDataChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnaireQuestion_QuestionnaireAnswer", Storage="_QuestionnaireQuestion", ThisKey="QuestionnaireQuestionID", OtherKey="QuestionnaireQuestionID", IsForeignKey=true)]
		public QuestionnaireQuestion QuestionnaireQuestion
		{
			get
			{
				return this._QuestionnaireQuestion.Entity;
			}
			set
			{
				QuestionnaireQuestion previousValue = this._QuestionnaireQuestion.Entity;
				if (((previousValue != value) 
							|| (this._QuestionnaireQuestion.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._QuestionnaireQuestion.Entity = null;
						previousValue.QuestionnaireAnswers.Remove(this);
					}
					this._QuestionnaireQuestion.Entity = value;
					if ((value != null))
					{
						value.QuestionnaireAnswers.Add(this);
						this._QuestionnaireQuestionID = value.QuestionnaireQuestionID;
					}
					else
					{
						this._QuestionnaireQuestionID = default(Nullable<int>);
					}
					this.SendPropertyChanged("QuestionnaireQuestion");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
	#endregion
	#endregion
}
#pragma warning restore 1591
