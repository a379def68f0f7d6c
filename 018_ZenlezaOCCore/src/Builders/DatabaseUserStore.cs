/*
 * Caches User objects per instance so that repeated lookups by ID or login return the same object.
 * On a cache miss it opens the connection if it is closed, runs a UsersDataContext query, builds a
 * User from the first row and registers it with the persistence store before caching it. Save
 * commits tracked changes through that store.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.Core.Builders.Legacy;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
	public class DatabaseUserStore : IUserStore
	{
		private readonly IDbConnection _connection;
		private readonly OcUserEntityPersistanceStore _persistanceStore;
		private readonly IList<User> _users = new List<User>();

		public DatabaseUserStore(IDbConnection connection)
		{
			_connection = connection;
			_persistanceStore = new OcUserEntityPersistanceStore(connection);
		}

		public IOCUser GetUser(long userId)
		{
			// SingleOrDefault throws if several cached users match; a null result falls through to
			// the database.
			User userInMemory = _users.Where(u => (long)u.ID == userId).SingleOrDefault();
			if (userInMemory != null)
			{
				return userInMemory;
			}

			EnsureConnectionOpen();

			using (var usersDataContext = new UsersDataContext(_connection))
			{
				ISingleResult<UserGetResult> results = usersDataContext.UserGet(userId);

				// Returning inside the loop uses only the first row, so reaching the throw below
				// means no rows came back.
				foreach (UserGetResult result in results)
				{
					userInMemory = new User();
					userInMemory.Init(result.User_ID, result.User_Login_ID, result.User_Data);

					_persistanceStore.TrackChanges(userInMemory);
					_users.Add(userInMemory);

					return userInMemory;
				}

				throw new OCException("User does not exist.");
			}
		}

		public IOCUser GetUserFromLogonID(string logonId)
		{
			User userInMemory = _users.Where(u => u.LoginID == logonId).SingleOrDefault();
			if (userInMemory != null)
			{
				return userInMemory;
			}

			EnsureConnectionOpen();

			using (var usersDataContext = new UsersDataContext(_connection))
			{
				ISingleResult<UserGetByLoginResult> results = usersDataContext.UserGetByLogin(logonId);

				foreach (UserGetByLoginResult result in results)
				{
					userInMemory = new User();
					userInMemory.Init(result.User_ID, result.User_Login_ID, result.User_Data);

					_persistanceStore.TrackChanges(userInMemory);
					_users.Add(userInMemory);

					return userInMemory;
				}

				throw new OCException("User with specified logon does not exist");
			}
		}

		public IOCUser CreateNewUser()
		{
			var user = new User();
			// Tracking starts before InitNew sets the new user's state.
			_persistanceStore.TrackChanges(user);
			user.InitNew();
			_users.Add(user);

			return user;
		}

		public void Save()
		{
			_persistanceStore.Commit();
		}

		/// <summary>
		/// The constructor's connection is neither closed nor disposed here.
		/// </summary>
		public void Dispose()
		{
		}

		private void EnsureConnectionOpen()
		{
			// Any other state, such as Open or Broken, is left unchanged.
			if (_connection.State == ConnectionState.Closed)
				_connection.Open();
		}
	}
}
