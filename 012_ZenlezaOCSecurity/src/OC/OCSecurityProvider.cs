/*
 * Issues and resolves base-64 security tokens that are stored in the database. CreateToken stores
 * random bytes with a login id, a timeout and a uid through Security_TokenInsert, and it returns
 * those bytes encoded. LookupToken maps a token back to its login id and uid through
 * Security_TokenGet. CreateExecutionContext builds an OCExecutionContext whose security-context
 * delegate calls CreateSecurityContext, which finds the token's user in the context's user store.
 * Password login and user creation throw NotImplementedException.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Security.OC
{
    public class OCSecurityProvider : ISecurityProvider, IPasswordLoginProvider, IUserStorage
    {
        private const int DEFAULT_TIMEOUT = 20;
        private const int PASSWORD_SIZE = 64;
        private const int SALT_SIZE = 8;
        /// <summary>
        /// Number of random bytes per token; 64 bytes encode to an 88-character base-64 string.
        /// </summary>
        private const int TOKEN_SIZE = 64;

        #region IPasswordLoginProvider Members

        public string Login(string username, string password, out LoginResult errorCode)
        {
            throw new NotImplementedException("Login is no longer implemented for this security provider.");   
        }

        #endregion

        #region ISecurityProvider Members

        public IOcExecutionContext CreateExecutionContext(string securityToken, Func<IUserStore> userStoreCreate, Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext, Func<IProjectListProvider> projectListProviderCreate, Func<IInterviewSessionFactory> interviewSessionFactoryCreate, IServiceDispenser services, IOCServer server)
        {
            string logonId;
            Guid uid;
            // LookupToken throws ArgumentException for a string that is not base-64, so a
            // malformed token fails here before any context is built.
            OCSecurityProvider.LookupToken(securityToken, out logonId, out uid);
            // The security context is not built yet; the delegate defers CreateSecurityContext
            // until the execution context asks for it, passing the finished context as ctx.
            return new OCExecutionContext(securityToken, 
                userStoreCreate, 
                projectStoreCreateFromContext, projectListProviderCreate, interviewSessionFactoryCreate,
                ctx => this.CreateSecurityContext(securityToken, ctx),
                services,
                server);
        }
        #endregion

        /// <summary>
        /// Both arguments are checked before any database call. An unknown token gives a null logon
        /// id, which is passed to GetUserFromLogonID as is.
        /// </summary>
        private ISecurityContext CreateSecurityContext(string securityToken, IOcExecutionContext executionContext)
        {
            if (securityToken == null)
            {
                throw new ArgumentNullException("securityToken");
            }

            if (executionContext == null)
            {
                throw new ArgumentNullException("executionContext");
            }

            string logonId;
            Guid uid;
            OCSecurityProvider.LookupToken(securityToken, out logonId, out uid);
            IUserStore userStore = executionContext.UserStore;
            IOCUser user = userStore.GetUserFromLogonID(logonId);
            return new OCSecurityContext(securityToken, executionContext, user);
        }

        #region ISecurityProvider Members

        /// <summary>
        /// Checks only that the string is valid base-64 and does not look up the token, so a
        /// well-formed but unknown token still counts as understood. A null string throws
        /// ArgumentNullException, which is not caught here.
        /// </summary>
        public bool UnderstandsTokenFormat(string serializedSecurityToken)
        {
            try
            {
                //Validate that it is a base 64 encoded String
                Convert.FromBase64String(serializedSecurityToken);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Holds the database types for ids and tokens; the private constructor keeps the class
        /// from being created.
        /// </summary>
        internal class DBUtils
        {
            public const DbType IdDbType = DbType.Int64;
            public const DbType TokenDbType = DbType.Binary;

            private DBUtils()
            {
            }
        }

        /// <summary>
        /// logonID must be a decimal integer string: long.Parse throws FormatException otherwise,
        /// or OverflowException past the Int64 range. A fresh random Guid becomes the token's uid.
        /// </summary>
        public string CreateToken(string securityToken, string logonID, int timeout)
        {
            var lid = long.Parse(logonID);
            return OCSecurityProvider.CreateToken(lid, timeout, Guid.NewGuid());
        }

        /// <summary>
        /// Returns the same random bytes it stored, base-64 encoded, so the string handed back is
        /// exactly what LookupToken later decodes to find the row. loginID is typed object but sent
        /// as Int64, so it must convert to a 64-bit integer.
        /// </summary>
        public static string CreateToken(object loginID, int timeout, Guid uid)
        {
            byte[] token = SecurityUtils.GenerateRandomBytes(TOKEN_SIZE);

            DataUtil.ExecuteStoredProcNonQuery("Security_TokenInsert",
                                               new[]
                                                   {
                                                       DataUtil.CreateParameter("Login_ID", loginID, DbType.Int64),
                                                       DataUtil.CreateParameter("Token", token, DbType.Binary),
                                                       DataUtil.CreateParameter("Timeout", timeout, DbType.Int32),
                                                       DataUtil.CreateParameter("Uid", uid, DbType.Guid)
                                                   }
                );

            return Convert.ToBase64String(token);
        }

        public string CreateUser(string securityToken, string username, string password, string[] serverRoles,
                                 out UserCreationErrorCode errorCode)
        {
            throw new NotImplementedException("CreateUser is no longer implemented for this security provider.");
        }

        public string CreateAnonymousUser(string securityToken)
        {
            throw new NotImplementedException("CreateAnonymousUser is no longer implemented for this security provider.");
        }

        private string CreateUser(string securityToken,
                                  string username,
                                  string password,
                                  bool anonymous,
                                  string roles,
                                  out UserCreationErrorCode errorCode)
        {
            throw new NotImplementedException("CreateUser is no longer implemented for this security provider.");
        }

        /// <summary>
        /// Decodes the token and reads only the first row that Security_TokenGet returns. A missing
        /// row gives a null logon id and Guid.Empty instead of an exception. A DBNull login id
        /// gives null while the uid is still read. Example: a Token_Login_ID of 42 comes back as
        /// the string "42".
        /// </summary>
        public static void LookupToken(string securityToken, out string logonID, out Guid uid)
        {
            byte[] tokenBytes = null;
            try
            {
                tokenBytes = Convert.FromBase64String(securityToken);
            }
            catch (FormatException e)
            {
                // The FormatException is wrapped as ArgumentException, so callers get the
                // parameter name while the cause stays as the inner exception.
                throw new ArgumentException("The value is not a valid security token. A base-64 encoded byte-array was expected.", "securityToken", e);
            }

            using (IDataReader reader = DataUtil.ExecuteStoredProc("Security_TokenGet",
                                                    new[] { DataUtil.CreateParameter("Token", tokenBytes, DbType.Binary) }))
            {
                if (reader.Read())
                {
                    object logonId = reader["Token_Login_ID"];
                    if (logonId == System.DBNull.Value)
                    {
                        logonID = null;
                    }
                    else
                    {
                        logonID = Convert.ToString(logonId);
                    
                    }
                    uid = (Guid)reader["Token_Uid"];
                }
                else
                {
                    logonID = null;
                    uid = Guid.Empty;
                }
            }
        }
    }
}
