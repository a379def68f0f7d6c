/*
 * Loads users by ID or by login and keeps every loaded or new user in a list, so repeated lookups
 * on one instance return the same object. Each user is registered with the persistence store,
 * which writes tracked changes when Save calls Commit. The constructor opens the connection, and
 * each lookup opens it again if it is closed. Dispose closes the connection only when this reader
 * owns it.
 */
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.Core.Builders.Legacy;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
	internal class UserDatabaseReader :  IUserStore
	{
		private readonly System.Data.IDbConnection _connection;
		private readonly bool _disposeConnectionOnDispose;
		/// <summary>
		/// Lookups check this list first; SingleOrDefault throws if two cached users match the same
		/// ID or login.
		/// </summary>
		private readonly IList<User> _users = new List<User>();
		private readonly OcUserEntityPersistanceStore _persistanceStore;

		public UserDatabaseReader(System.Data.IDbConnection connection, bool disposeConnectionOnDispose)
		{
			_connection = connection;
			_disposeConnectionOnDispose = disposeConnectionOnDispose;
			_persistanceStore = new OcUserEntityPersistanceStore(connection);
			EnsureConnectionOpen();
		}

		public IOCUser GetUser(long userId)
		{
			var user = _users
				.Where(u => (long)u.ID == userId)
				.SingleOrDefault();
			if (user != null )
				return user;

			EnsureConnectionOpen();

			using (var builder = new UsersDataContext(_connection))
			{
				var userRows = builder.UserGet(userId);
				// Only the first returned row is used, because the loop returns at once; no rows
				// falls through to the exception.
				foreach (var row in userRows)
				{
					user = new User();
					user.Init(row.User_ID, row.User_Login_ID, row.User_Data);
					_persistanceStore.TrackChanges(user);
					_users.Add(user);
					return user;
				}

				throw new OCException("User does not exist.");
			}
		}

		public IOCUser GetUserFromLogonID(string logonId)
		{
			var user = _users
				.Where(u => u.LoginID == logonId)
				.SingleOrDefault();
			if (user != null)
				return user;

			EnsureConnectionOpen();

			using (var builder = new UsersDataContext(_connection))
			{
				var userRows = builder.UserGetByLogin(logonId);
				// Same path as GetUser: the first row is cached and returned, and no rows throws.
				foreach (var row in userRows)
				{
					user = new User();
					user.Init(row.User_ID, row.User_Login_ID, row.User_Data);
					_persistanceStore.TrackChanges(user);
					_users.Add(user);
					return user;
				}

				throw new OCException("User with specified logon does not exist");
			}
		}

		public IOCUser CreateNewUser()
		{
			var user = new User();
			// A new user is registered before InitNew runs, while loaded users are registered
			// after Init.
			_persistanceStore.TrackChanges(user);
			user.InitNew();
			_users.Add(user);
			return user;
		}

		public void Save()
		{
			_persistanceStore.Commit();
		}

		public void Dispose()
		{
			// A connection passed in by the caller stays open and belongs to the caller.
			if (_disposeConnectionOnDispose)
				_connection.Dispose();
		}

		private void EnsureConnectionOpen()
		{
			// Only the Closed state triggers Open; other states are left as they are.
			if (_connection.State == System.Data.ConnectionState.Closed)
				_connection.Open();
		}
	}
}
