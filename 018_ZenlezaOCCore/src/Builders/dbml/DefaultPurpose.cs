/*
 * Maps one row of dbo.DefaultPurposes for LINQ to SQL, with a composite key of WorkflowTemplateId
 * and PurposeNameId. Every write raises PropertyChanging before and PropertyChanged after.
 * PurposeNameId doubles as the foreign key to PurposeName, and the PurposeName setter keeps the id
 * and PurposeName.DefaultPurposes in step.
 */
#pragma warning disable 1591

namespace Zenleza.OC.Core.Builders.dbml
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.DefaultPurposes")]
	public class DefaultPurpose : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// Shared, nameless args, so PropertyChanging never names the property.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _WorkflowTemplateId;
		
		private long _PurposeNameId;
		
		private EntityRef<PurposeName> _PurposeName;
		
		public DefaultPurpose()
		{
			this._PurposeName = default(EntityRef<PurposeName>);
		}
		
		/// <summary>
		/// Both properties carry IsPrimaryKey, so a row is identified by the pair, not by either
		/// value alone.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WorkflowTemplateId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long WorkflowTemplateId
		{
			get
			{
				return this._WorkflowTemplateId;
			}
			set
			{
				if ((this._WorkflowTemplateId != value))
				{
					this.SendPropertyChanging();
					this._WorkflowTemplateId = value;
					this.SendPropertyChanged("WorkflowTemplateId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PurposeNameId", DbType="BigInt NOT NULL", IsPrimaryKey=true)]
		public long PurposeNameId
		{
			get
			{
				return this._PurposeNameId;
			}
			set
			{
				if ((this._PurposeNameId != value))
				{
					// After PurposeName is loaded or assigned, the key must be changed through the
					// reference; writing the id throws.
					if (this._PurposeName.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._PurposeNameId = value;
					this.SendPropertyChanged("PurposeNameId");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="PurposeName_DefaultPurpose", Storage="_PurposeName", ThisKey="PurposeNameId", OtherKey="PurposeNameId", IsForeignKey=true)]
		public PurposeName PurposeName
		{
			get
			{
				return this._PurposeName.Entity;
			}
			set
			{
				PurposeName previousValue = this._PurposeName.Entity;
				// The extra test lets the first assignment mark the reference as assigned even if
				// the value is unchanged.
				if (((previousValue != value) 
							|| (this._PurposeName.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// Entity is cleared before Remove so any callback that comes back into
						// this setter finds nothing left to undo.
						this._PurposeName.Entity = null;
						previousValue.DefaultPurposes.Remove(this);
					}
					this._PurposeName.Entity = value;
					if ((value != null))
					{
						value.DefaultPurposes.Add(this);
						// The key field is written directly to skip the guard above. A null
						// reference resets it to 0.
						this._PurposeNameId = value.PurposeNameId;
					}
					else
					{
						this._PurposeNameId = default(long);
					}
					this.SendPropertyChanged("PurposeName");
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
}
#pragma warning restore 1591
