namespace Zenleza.OC.Core.Builders.dbml {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Reflection;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	[global::System.Data.Linq.Mapping.DatabaseAttribute(Name="OC")]
	public class UsersDataContext : System.Data.Linq.DataContext
	{
		
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new AttributeMappingSource();
		
		public UsersDataContext() : 
				base(global::Zenleza.OC.Core.Properties.Settings.Default.OCConnectionString3, mappingSource)
		{
		}
		
		public UsersDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		public UsersDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		public UsersDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public UsersDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public System.Data.Linq.Table<User> Users
		{
			get
			{
				return this.GetTable<User>();
			}
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.UserGet")]
		public ISingleResult<UserGetResult> UserGet([global::System.Data.Linq.Mapping.ParameterAttribute(Name="User_ID", DbType="BigInt")] System.Nullable<long> user_ID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), user_ID);
			return ((ISingleResult<UserGetResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.UserGetByLogin")]
		public ISingleResult<UserGetByLoginResult> UserGetByLogin([global::System.Data.Linq.Mapping.ParameterAttribute(Name="Login_ID", DbType="NVarChar(256)")] string login_ID)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), login_ID);
			return ((ISingleResult<UserGetByLoginResult>)(result.ReturnValue));
		}
		
		[global::System.Data.Linq.Mapping.FunctionAttribute(Name="dbo.UserUpdate")]
		public int UserUpdate([global::System.Data.Linq.Mapping.ParameterAttribute(Name="ID", DbType="BigInt")] System.Nullable<long> iD, [global::System.Data.Linq.Mapping.ParameterAttribute(Name="Data", DbType="NVarChar(MAX)")] string data)
		{
			IExecuteResult result = this.ExecuteMethodCall(this, ((MethodInfo)(MethodInfo.GetCurrentMethod())), iD, data);
			return ((int)(result.ReturnValue));
		}
	}

	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.[User]")]
	public class User : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private long _User_ID;
		
		private string _User_Login_ID;
		
		private string _User_Data;

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		public User()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_ID", AutoSync=AutoSync.OnInsert, DbType="BigInt NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public long User_ID
		{
			get
			{
				return this._User_ID;
			}
			set
			{
				if ((this._User_ID != value))
				{
                    SendPropertyChanging();
					this._User_ID = value;
                    SendPropertyChanged("User_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Login_ID", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string User_Login_ID
		{
			get
			{
				return this._User_Login_ID;
			}
			set
			{
				if ((this._User_Login_ID != value))
				{
                    SendPropertyChanging();
					this._User_Login_ID = value;
                    SendPropertyChanged("User_Login_ID");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Data", DbType="NVarChar(MAX)")]
		public string User_Data
		{
			get
			{
				return this._User_Data;
			}
			set
			{
				if ((this._User_Data != value))
				{
                    SendPropertyChanging();
					this._User_Data = value;
                    SendPropertyChanged("User_Data");
				}
			}
		}
		
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
		}
	}

	public class UserGetResult
	{
		
		private long _User_ID;
		
		private string _User_Login_ID;
		
		private string _User_Data;
		
		public UserGetResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_ID", DbType="BigInt NOT NULL")]
		public long User_ID
		{
			get
			{
				return this._User_ID;
			}
			set
			{
				if ((this._User_ID != value))
				{
					this._User_ID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Login_ID", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string User_Login_ID
		{
			get
			{
				return this._User_Login_ID;
			}
			set
			{
				if ((this._User_Login_ID != value))
				{
					this._User_Login_ID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Data", DbType="NVarChar(MAX)")]
		public string User_Data
		{
			get
			{
				return this._User_Data;
			}
			set
			{
				if ((this._User_Data != value))
				{
					this._User_Data = value;
				}
			}
		}
	}
	
	public class UserGetByLoginResult
	{
		
		private long _User_ID;
		
		private string _User_Login_ID;
		
		private string _User_Data;
		
		public UserGetByLoginResult()
		{
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_ID", DbType="BigInt NOT NULL")]
		public long User_ID
		{
			get
			{
				return this._User_ID;
			}
			set
			{
				if ((this._User_ID != value))
				{
					this._User_ID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Login_ID", DbType="NVarChar(256) NOT NULL", CanBeNull=false)]
		public string User_Login_ID
		{
			get
			{
				return this._User_Login_ID;
			}
			set
			{
				if ((this._User_Login_ID != value))
				{
					this._User_Login_ID = value;
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_User_Data", DbType="NVarChar(MAX)")]
		public string User_Data
		{
			get
			{
				return this._User_Data;
			}
			set
			{
				if ((this._User_Data != value))
				{
					this._User_Data = value;
				}
			}
		}
	}
}
#pragma warning restore 1591
