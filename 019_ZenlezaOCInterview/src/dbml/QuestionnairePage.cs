/*
 * Maps rows of dbo.QuestionnairePages to objects for LINQ to SQL. Each page sits between a parent
 * Questionnaire and a set of child QuestionnaireQuestion rows. Each column setter does nothing
 * when the value is unchanged; otherwise it raises PropertyChanging before writing its field and
 * PropertyChanged after, so listeners see only real edits. The Questionnaire reference and the
 * QuestionnaireQuestions set are kept in step from both ends. Assigning the reference moves the
 * page between parents' page sets and copies the parent key into QuestionnaireID, while adding or
 * removing a question in the set rewrites that question's back-reference.
 */
namespace Zenleza.OC.Interview.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuestionnairePages")]
	public class QuestionnairePage : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Shared by every PropertyChanging raise, so no new args object is made per setter call;
		/// the empty name says only that some property is about to change.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _QuestionnairePageID;
		
		private int _QuestionnaireID;
		
		private int _PageNo;
		
		private string _PageDescription;
		
		private string _CustomProperties;
		
		private string _ValidationScriptName;
		
		private string _ValidationScriptFunction;
		
		private string _Condition;
		
		private System.Guid _QuestionnairePageUid;
		
		private string _Data;
		
		private EntitySet<QuestionnaireQuestion> _QuestionnaireQuestions;
		
		private EntityRef<Questionnaire> _Questionnaire;

		public QuestionnairePage()
		{
			// The set calls attach_ or detach_ whenever a question is added to or removed from it,
			// which is how each question's QuestionnairePage reference follows membership.
			this._QuestionnaireQuestions = new EntitySet<QuestionnaireQuestion>(new Action<QuestionnaireQuestion>(this.attach_QuestionnaireQuestions), new Action<QuestionnaireQuestion>(this.detach_QuestionnaireQuestions));
			// Starts with no loaded or assigned parent, so QuestionnaireID may still be set
			// directly until the Questionnaire reference is loaded or assigned.
			this._Questionnaire = default(EntityRef<Questionnaire>);
		}
		
		/// <summary>
		/// Filled by the database identity on insert and copied back into this field afterwards, so
		/// a new page reads 0 here until it is submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnairePageID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int QuestionnairePageID
		{
			get
			{
				return this._QuestionnairePageID;
			}
			set
			{
				if ((this._QuestionnairePageID != value))
				{
					this.SendPropertyChanging();
					this._QuestionnairePageID = value;
					this.SendPropertyChanged("QuestionnairePageID");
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
					// Once a parent object is loaded or assigned, the key has to change through
					// the Questionnaire property instead, otherwise the key and the referenced
					// object would disagree.
					if (this._Questionnaire.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuestionnaireID = value;
					this.SendPropertyChanged("QuestionnaireID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PageNo", DbType="Int NOT NULL")]
		public int PageNo
		{
			get
			{
				return this._PageNo;
			}
			set
			{
				if ((this._PageNo != value))
				{
					this.SendPropertyChanging();
					this._PageNo = value;
					this.SendPropertyChanged("PageNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PageDescription", DbType="NVarChar(200)")]
		public string PageDescription
		{
			get
			{
				return this._PageDescription;
			}
			set
			{
				if ((this._PageDescription != value))
				{
					this.SendPropertyChanging();
					this._PageDescription = value;
					this.SendPropertyChanged("PageDescription");
				}
			}
		}
		
		/// <summary>
		/// NText columns are left out of the optimistic concurrency comparison, since SQL Server
		/// cannot compare ntext values for equality; Condition and Data follow the same rule.
		/// </summary>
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
					this.SendPropertyChanging();
					this._CustomProperties = value;
					this.SendPropertyChanged("CustomProperties");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValidationScriptName", DbType="NVarChar(250)")]
		public string ValidationScriptName
		{
			get
			{
				return this._ValidationScriptName;
			}
			set
			{
				if ((this._ValidationScriptName != value))
				{
					this.SendPropertyChanging();
					this._ValidationScriptName = value;
					this.SendPropertyChanged("ValidationScriptName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ValidationScriptFunction", DbType="NVarChar(250)")]
		public string ValidationScriptFunction
		{
			get
			{
				return this._ValidationScriptFunction;
			}
			set
			{
				if ((this._ValidationScriptFunction != value))
				{
					this.SendPropertyChanging();
					this._ValidationScriptFunction = value;
					this.SendPropertyChanged("ValidationScriptFunction");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Condition", DbType="NText", UpdateCheck=UpdateCheck.Never)]
		public string Condition
		{
			get
			{
				return this._Condition;
			}
			set
			{
				if ((this._Condition != value))
				{
					this.SendPropertyChanging();
					this._Condition = value;
					this.SendPropertyChanged("Condition");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnairePageUid", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid QuestionnairePageUid
		{
			get
			{
				return this._QuestionnairePageUid;
			}
			set
			{
				if ((this._QuestionnairePageUid != value))
				{
					this.SendPropertyChanging();
					this._QuestionnairePageUid = value;
					this.SendPropertyChanged("QuestionnairePageUid");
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
					this.SendPropertyChanging();
					this._Data = value;
					this.SendPropertyChanged("Data");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnairePage_QuestionnaireQuestion", Storage="_QuestionnaireQuestions", ThisKey="QuestionnairePageID", OtherKey="QuestionnairePageID")]
		public EntitySet<QuestionnaireQuestion> QuestionnaireQuestions
		{
			get
			{
				return this._QuestionnaireQuestions;
			}
			set
			{
				// Assign refills the existing set rather than replacing it, so the attach and
				// detach callbacks wired in the constructor stay in effect.
				this._QuestionnaireQuestions.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Questionnaire_QuestionnairePage", Storage="_Questionnaire", ThisKey="QuestionnaireID", OtherKey="QuestionnaireID", IsForeignKey=true)]
		public Questionnaire Questionnaire
		{
			get
			{
				return this._Questionnaire.Entity;
			}
			set
			{
				Questionnaire previousValue = this._Questionnaire.Entity;
				// The second test lets a first assignment through even when it equals the current
				// unloaded value, for example null on a new page.
				if (((previousValue != value) 
							|| (this._Questionnaire.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before removal so that a removal path which
						// sets this page's Questionnaire back to null meets an unchanged value and
						// stops.
						this._Questionnaire.Entity = null;
						previousValue.QuestionnairePages.Remove(this);
					}
					// Stored before adding to the new parent's set, so any call back into this
					// setter during Add finds the same value already in place and returns.
					this._Questionnaire.Entity = value;
					if ((value != null))
					{
						value.QuestionnairePages.Add(this);
						// Copies the parent key into the column: a parent with QuestionnaireID 7
						// leaves this page with QuestionnaireID 7, and assigning null resets it to
						// 0.
						this._QuestionnaireID = value.QuestionnaireID;
					}
					else
					{
						this._QuestionnaireID = default(int);
					}
					this.SendPropertyChanged("Questionnaire");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Called before each field write so that listeners such as a change tracker can record the
		/// state before the edit.
		/// </summary>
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
		
		private void attach_QuestionnaireQuestions(QuestionnaireQuestion entity)
		{
			// Runs when a question enters QuestionnaireQuestions; the question's own setter then
			// stores this page and copies its QuestionnairePageID.
			this.SendPropertyChanging();
			entity.QuestionnairePage = this;
		}
		
		private void detach_QuestionnaireQuestions(QuestionnaireQuestion entity)
		{
			// Clearing the back-reference also resets the question's QuestionnairePageID to 0
			// through that setter.
			this.SendPropertyChanging();
			entity.QuestionnairePage = null;
		}
	}
}
