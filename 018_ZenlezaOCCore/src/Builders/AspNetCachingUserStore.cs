/*
 * Serves users from the ASP.NET application cache before asking the inner store, keyed
 * "UserId:{id}" for reads by id and "UserLogonId:{logon}" for reads by logon id, each with a
 * 20-minute sliding expiration. The two keys are separate entries: a user read by id is not cached
 * under its logon id, and the reverse. Save and Dispose pass straight to the inner store.
 */
using System.Web;
using System.Web.Caching;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Builders
{
    class AspNetCachingUserStore : IUserStore
    {
        private readonly IUserStore _innerStore;
        private const int SlidingExpirationMinutes = 20;
        private const string UserIdPrefix = "UserId:";
        private const string UserLogonIdPrefix = "UserLogonId:";

        public AspNetCachingUserStore(IUserStore innerStore)
        {
            _innerStore = innerStore;
        }

        public void Dispose()
        {
            _innerStore.Dispose();
        }

        public IOCUser GetUser(long userID)
        {
            string cacheName = GetCacheNameForUserId(userID);
            // A miss returns null; the entry is shared by every request, so all callers get the
            // same user object while it stays cached.
            var user = (IOCUser)HttpContext.Current.Cache.Get(cacheName);
            if (user != null)
                return user;

            user = _innerStore.GetUser(userID);
            HttpContext.Current.Cache.Insert(cacheName, user, null, Cache.NoAbsoluteExpiration, System.TimeSpan.FromMinutes(SlidingExpirationMinutes));
            return user;
        }

        private static string GetCacheNameForUserId(long userId)
        {
            return $"{UserIdPrefix}{userId}";
        }

        public IOCUser GetUserFromLogonID(string logonID)
        {
            string cacheName = GetCacheNameForUserLogonId(logonID);
            var user = (IOCUser)HttpContext.Current.Cache.Get(cacheName);
            if (user != null)
                return user;

            user = _innerStore.GetUserFromLogonID(logonID);
            HttpContext.Current.Cache.Insert(cacheName, user, null, Cache.NoAbsoluteExpiration, System.TimeSpan.FromMinutes(SlidingExpirationMinutes));
            return user;
        }

        private static string GetCacheNameForUserLogonId(string userLogonId)
        {
            return $"{UserLogonIdPrefix}{userLogonId}";
        }

        public IOCUser CreateNewUser()
        {
            // A new user is cached under both keys, so a following lookup by id or by logon id in
            // any request finds it without the inner store.
            var user = _innerStore.CreateNewUser();

            //cache the user by id
            string cacheName = GetCacheNameForUserId((long)user.ID);
            HttpContext.Current.Cache.Insert(cacheName, user, null, Cache.NoAbsoluteExpiration, System.TimeSpan.FromMinutes(SlidingExpirationMinutes));

            //cache the user by logonId
            cacheName = GetCacheNameForUserLogonId(user.LoginID);
            HttpContext.Current.Cache.Insert(cacheName, user, null, Cache.NoAbsoluteExpiration, System.TimeSpan.FromMinutes(SlidingExpirationMinutes));

            return user;
        }

        public void Save()
        {
            _innerStore.Save();
        }
    }
}
