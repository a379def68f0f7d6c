/*
 * Keeps User objects in sync with the database through LINQ to SQL data contexts opened on one
 * shared connection. TrackChanges records each user's VariablesXml as first seen and subscribes to
 * the user's change and delete events, which add that user once to a pending list. Commit first
 * reassigns the XML of any user whose XML differs from its snapshot, then writes every pending
 * user and clears the list. StoreUser chooses insert, delete or update from the user's flags and
 * throws if the user still reports itself modified or new afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zenleza.OC.Core.Builders.dbml;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders.Legacy
{
    internal class OcUserEntityPersistanceStore
    {
        private readonly IDbConnection _connection;
        /// <summary>
        /// Users that raised a change or delete event since the last Commit, each listed once.
        /// </summary>
        private readonly IList<User> _changedObjects = new List<User>();
        /// <summary>
        /// VariablesXml per user as last recorded; Commit compares the current XML against it.
        /// </summary>
        private readonly IDictionary<User, string> _originalUserData = new Dictionary<User, string>();

        public OcUserEntityPersistanceStore(IDbConnection connection)
        {
            _connection = connection;
        }

        public void TrackChanges(User user)
        {
            if (user == null) throw new ArgumentNullException("user");

            // Only the first snapshot is kept; tracking a user again does not overwrite it.
            if (!_originalUserData.ContainsKey(user))
                _originalUserData.Add(user, user.VariablesXml);

            // Both events feed the same pending list, and StoreUser later decides from the user's
            // flags what to write.
            user.OnChange += UserOnChange;
            user.OnDelete += UserOnDelete;
        }

        private void UserOnChange(object sender, EventArgs e)
        {
            var user = (User)sender;
            if (!_changedObjects.Contains(user))
                _changedObjects.Add(user);
        }

        private void UserOnDelete(object sender, EventArgs e)
        {
            var user = (User)sender;
            if (!_changedObjects.Contains(user))
                _changedObjects.Add(user);
        }

        public void Commit()
        {
            // To prevent logical deletion for invalid data,
            // ensure that the data has changed before calling StoreUser with change-tracking.
            foreach (var original in _originalUserData.ToList())
                if (original.Key.VariablesXml != original.Value)
                {
                    // Set original data to trigger internal data change tracking.
                    var xml = original.Key.VariablesXml;
                    original.Key.VariablesXml = xml;
                    // Changing the dictionary inside the loop works because the loop runs over a
                    // ToList copy; the refreshed snapshot means a later Commit sees no difference
                    // unless the XML changes again.
                    _originalUserData[original.Key] = xml;
                }

            // Pending users are written in the order their first event arrived.
            foreach (var changedObj in _changedObjects)
                StoreUser(changedObj);

            // Clear all tracked changes because we already flushed them.
            _changedObjects.Clear();
        }

        private void StoreUser(User user)
        {
            if (user.NewObject)
            {
                // A user that is new and already deleted has nothing to write; returning here also
                // skips the saved-state check at the end.
                if (user.Deleted)
                    return;

                SaveNewObject(user);
            }
            else if (user.Deleted)
                DeleteObject(user);
            else if (user.Modified)
                UpdateObject(user);

            // Write paths end with user.Save(), which is expected to clear these flags; an
            // existing, unmodified, undeleted user writes nothing and passes this check.
            if (user.Modified || user.NewObject)
                throw new OCException("DatabaseBuilder Error: StoreEntity() error - entity has not been marked as saved.");
        }

        private void SaveNewObject(User user)
        {
            // Each write opens its own data context on the shared connection.
            using (UsersDataContext context = new UsersDataContext(_connection))
            {
                dbml.User dbUser = new dbml.User() { User_Data = user.VariablesXml, User_Login_ID = user.LoginID };
                context.Users.InsertOnSubmit(dbUser);

                context.SubmitChanges();

                // Check for updated ID.
                dbUser = context.Users.Where(u => u.User_Login_ID == user.LoginID).Single();
                // The new row is found again by login id, so Single throws unless exactly one row
                // has that login.
                user.InitID(dbUser.User_ID);
            }
            // Save runs only after the database ID has been set on the user.
            user.Save();
        }

        private void DeleteObject(User user)
        {
            throw new OCException("Unexpected");
        }

        private void UpdateObject(User user)
        {
            using (UsersDataContext context = new UsersDataContext(_connection))
                context.UserUpdate((long?)user.ID, user.VariablesXml);
            user.Save();
        }
    }
}
