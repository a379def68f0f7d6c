/*
 * Maps rows of dbo.QuestionnaireQuestions for LINQ to SQL, each with one parent QuestionnairePage
 * and a set of child QuestionnaireAnswer rows. Column setters write only when the value differs
 * and bracket the write with PropertyChanging and PropertyChanged, giving listeners a before and
 * an after. The QuestionnairePage reference and the page's QuestionnaireQuestions set call into
 * each other, so changing either side updates the other side and QuestionnairePageID. The answer
 * set plays the same role one level down. QuestionnaireID is a plain column with no reference
 * behind it here, so it changes only when assigned.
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

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.QuestionnaireQuestions")]
	public class QuestionnaireQuestion : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One instance serves every PropertyChanging raise, because the event carries no property
		/// name here.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _QuestionnaireQuestionID;
		
		private int _QuestionnairePageID;
		
		private string _QuestionName;
		
		private string _QuestionText;
		
		private string _QuestionDescription;
		
		private string _QuestionType;
		
		/// <summary>
		/// Nullable because the SortOrder column allows NULL; a question with no order holds null
		/// rather than 0.
		/// </summary>
		private System.Nullable<int> _SortOrder;
		
		private bool _Required;
		
		private int _VariableMode;
		
		private string _VariableName;
		
		private int _QuestionnaireID;
		
		private string _DisplayMode;
		
		private string _DefaultAnswer;
		
		private string _CustomProperties;
		
		private bool _Active;
		
		private System.Guid _QuestionnaireQuestionUid;
		
		private string _Data;
		
		private EntitySet<QuestionnaireAnswer> _QuestionnaireAnswers;
		
		private EntityRef<QuestionnairePage> _QuestionnairePage;

		public QuestionnaireQuestion()
		{
			// Wires the answer set to this object's attach and detach hooks, so adding an answer
			// to the set also points that answer at this question.
			this._QuestionnaireAnswers = new EntitySet<QuestionnaireAnswer>(new Action<QuestionnaireAnswer>(this.attach_QuestionnaireAnswers), new Action<QuestionnaireAnswer>(this.detach_QuestionnaireAnswers));
			// With nothing loaded or assigned yet, QuestionnairePageID may still be written
			// directly.
			this._QuestionnairePage = default(EntityRef<QuestionnairePage>);
		}
		
		/// <summary>
		/// Identity primary key: the database assigns it at insert and AutoSync.OnInsert copies it
		/// back into this field.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireQuestionID", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int QuestionnaireQuestionID
		{
			get
			{
				return this._QuestionnaireQuestionID;
			}
			set
			{
				if ((this._QuestionnaireQuestionID != value))
				{
					this.SendPropertyChanging();
					this._QuestionnaireQuestionID = value;
					this.SendPropertyChanged("QuestionnaireQuestionID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnairePageID", DbType="Int NOT NULL")]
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
					// With a page already loaded or assigned, a direct key change would leave the
					// key pointing at one page and the reference at another, so it throws; move
					// the question by setting QuestionnairePage instead.
					if (this._QuestionnairePage.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._QuestionnairePageID = value;
					this.SendPropertyChanged("QuestionnairePageID");
				}
			}
		}
		
		/// <summary>
		/// CanBeNull=false marks the column as not nullable for the mapping; the setter itself
		/// still accepts null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionName", DbType="NVarChar(200) NOT NULL", CanBeNull=false)]
		public string QuestionName
		{
			get
			{
				return this._QuestionName;
			}
			set
			{
				if ((this._QuestionName != value))
				{
					this.SendPropertyChanging();
					this._QuestionName = value;
					this.SendPropertyChanged("QuestionName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionText", DbType="NVarChar(500)")]
		public string QuestionText
		{
			get
			{
				return this._QuestionText;
			}
			set
			{
				if ((this._QuestionText != value))
				{
					this.SendPropertyChanging();
					this._QuestionText = value;
					this.SendPropertyChanged("QuestionText");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionDescription", DbType="NVarChar(2000)")]
		public string QuestionDescription
		{
			get
			{
				return this._QuestionDescription;
			}
			set
			{
				if ((this._QuestionDescription != value))
				{
					this.SendPropertyChanging();
					this._QuestionDescription = value;
					this.SendPropertyChanged("QuestionDescription");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionType", DbType="NVarChar(20) NOT NULL", CanBeNull=false)]
		public string QuestionType
		{
			get
			{
				return this._QuestionType;
			}
			set
			{
				if ((this._QuestionType != value))
				{
					this.SendPropertyChanging();
					this._QuestionType = value;
					this.SendPropertyChanged("QuestionType");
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
				// Lifted comparison: null and 0 count as different, so changing null to 0 raises
				// both events.
				if ((this._SortOrder != value))
				{
					this.SendPropertyChanging();
					this._SortOrder = value;
					this.SendPropertyChanged("SortOrder");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Required", DbType="Bit NOT NULL")]
		public bool Required
		{
			get
			{
				return this._Required;
			}
			set
			{
				if ((this._Required != value))
				{
					this.SendPropertyChanging();
					this._Required = value;
					this.SendPropertyChanged("Required");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VariableMode", DbType="Int NOT NULL")]
		public int VariableMode
		{
			get
			{
				return this._VariableMode;
			}
			set
			{
				if ((this._VariableMode != value))
				{
					this.SendPropertyChanging();
					this._VariableMode = value;
					this.SendPropertyChanged("VariableMode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VariableName", DbType="NVarChar(1024)")]
		public string VariableName
		{
			get
			{
				return this._VariableName;
			}
			set
			{
				if ((this._VariableName != value))
				{
					this.SendPropertyChanging();
					this._VariableName = value;
					this.SendPropertyChanged("VariableName");
				}
			}
		}
		
		/// <summary>
		/// No reference or foreign key check guards this column, and setting QuestionnairePage does
		/// not touch it, so it keeps whatever was assigned.
		/// </summary>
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
					this.SendPropertyChanging();
					this._QuestionnaireID = value;
					this.SendPropertyChanged("QuestionnaireID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DisplayMode", DbType="NVarChar(50)")]
		public string DisplayMode
		{
			get
			{
				return this._DisplayMode;
			}
			set
			{
				if ((this._DisplayMode != value))
				{
					this.SendPropertyChanging();
					this._DisplayMode = value;
					this.SendPropertyChanged("DisplayMode");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DefaultAnswer", DbType="NVarChar(255)")]
		public string DefaultAnswer
		{
			get
			{
				return this._DefaultAnswer;
			}
			set
			{
				if ((this._DefaultAnswer != value))
				{
					this.SendPropertyChanging();
					this._DefaultAnswer = value;
					this.SendPropertyChanged("DefaultAnswer");
				}
			}
		}
		
		/// <summary>
		/// Excluded from the update's concurrency check, as with every NText column in this class,
		/// because ntext cannot be compared for equality in SQL Server.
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
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Active", DbType="Bit NOT NULL")]
		public bool Active
		{
			get
			{
				return this._Active;
			}
			set
			{
				if ((this._Active != value))
				{
					this.SendPropertyChanging();
					this._Active = value;
					this.SendPropertyChanged("Active");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_QuestionnaireQuestionUid", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid QuestionnaireQuestionUid
		{
			get
			{
				return this._QuestionnaireQuestionUid;
			}
			set
			{
				if ((this._QuestionnaireQuestionUid != value))
				{
					this.SendPropertyChanging();
					this._QuestionnaireQuestionUid = value;
					this.SendPropertyChanged("QuestionnaireQuestionUid");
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
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnaireQuestion_QuestionnaireAnswer", Storage="_QuestionnaireAnswers", ThisKey="QuestionnaireQuestionID", OtherKey="QuestionnaireQuestionID")]
		public EntitySet<QuestionnaireAnswer> QuestionnaireAnswers
		{
			get
			{
				return this._QuestionnaireAnswers;
			}
			set
			{
				// Keeps the same EntitySet object, whose attach and detach hooks were wired in the
				// constructor, so removals and additions still pass through those hooks.
				this._QuestionnaireAnswers.Assign(value);
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="QuestionnairePage_QuestionnaireQuestion", Storage="_QuestionnairePage", ThisKey="QuestionnairePageID", OtherKey="QuestionnairePageID", IsForeignKey=true)]
		public QuestionnairePage QuestionnairePage
		{
			get
			{
				return this._QuestionnairePage.Entity;
			}
			set
			{
				QuestionnairePage previousValue = this._QuestionnairePage.Entity;
				// Goes ahead when the page differs, or when nothing has been loaded or assigned
				// yet, so even a first null is recorded and resets the key.
				if (((previousValue != value) 
							|| (this._QuestionnairePage.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Clearing Entity first means the old page's detach hook, which sets this
						// property to null, finds null already stored and returns without raising
						// events.
						this._QuestionnairePage.Entity = null;
						previousValue.QuestionnaireQuestions.Remove(this);
					}
					// Trace of q.QuestionnairePage = p on a new question: Entity becomes p, then
					// p.QuestionnaireQuestions.Add(q) calls attach_, which sets
					// q.QuestionnairePage = p again. That inner call finds previousValue equal to
					// p with a value assigned and returns at once, so the loop ends.
					this._QuestionnairePage.Entity = value;
					if ((value != null))
					{
						value.QuestionnaireQuestions.Add(this);
						// The key follows the object: a page with QuestionnairePageID 12 gives
						// this question 12 and null gives 0, while a page not yet inserted still
						// has 0 here.
						this._QuestionnairePageID = value.QuestionnairePageID;
					}
					else
					{
						this._QuestionnairePageID = default(int);
					}
					this.SendPropertyChanged("QuestionnairePage");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raised with the shared nameless args before any field write, so listeners learn that a
		/// change is coming but not which property.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Raised after the write with the property's name, allocating new args each time.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private void attach_QuestionnaireAnswers(QuestionnaireAnswer entity)
		{
			// Runs when an answer is added to QuestionnaireAnswers; assigning the answer's
			// QuestionnaireQuestion hands the link to that class's setter.
			this.SendPropertyChanging();
			entity.QuestionnaireQuestion = this;
		}
		
		private void detach_QuestionnaireAnswers(QuestionnaireAnswer entity)
		{
			// Runs on removal from the set and clears the answer's link to this question.
			this.SendPropertyChanging();
			entity.QuestionnaireQuestion = null;
		}
	}
}
