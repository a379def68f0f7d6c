/*
 * Tells whether a token's login holds a server role. It reads the token row through
 * Security_TokenGet and matches the role name against the comma-separated Login_ServerRoles value.
 * An unknown token throws InvalidTokenException instead of returning false.
 */
using System;
using System.Data;
using System.Runtime.Remoting.Messaging;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.Standard
{
    internal class StandardServerSecurityInspector : IServerSecurityInspector
    {
        #region IServerSecurityInspector Members

        public bool IsInRole(string securityToken, string serverRoleName)
        {
            byte[] tokenBytes = Convert.FromBase64String(securityToken);

            using (IDataReader reader = DataUtil.ExecuteStoredProc("Security_TokenGet",
             new IDataParameter[] { DataUtil.CreateParameter("Token", tokenBytes, DbType.Binary) }))
            {
                if (!reader.Read())
                {
                    throw new InvalidTokenException();
                }
                string roles = reader["Login_ServerRoles"].ToString();
                // Parts are compared exactly and case-sensitively without trimming, so with
                // "Admin, Designer" a check for Designer fails because that part is " Designer".
                string[] roleList = roles.Split(',');
                foreach (string role in roleList)
                {
                    if (role == serverRoleName)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
