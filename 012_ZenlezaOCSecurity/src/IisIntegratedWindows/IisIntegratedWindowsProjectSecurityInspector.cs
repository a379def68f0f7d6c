/*
 * Decides project-role membership for a Windows-authenticated user. A user counts as in a role
 * either by explicit membership, as the standard inspector decides, or through mapping functions
 * written in the role's description. The description is split into lines and each line is parsed.
 * Every parsed function named bindaccount becomes a RoleMappingWindowsAccount, and that mapping is
 * asked about the acting Windows identity. Mappings are rebuilt from the description on each
 * check, and the first one that accepts the identity ends the search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Zenleza.OC.Security.Standard;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Security.IisIntegratedWindows
{
    internal class IisIntegratedWindowsProjectSecurityInspector : StandardProjectSecurityInspector
    {
        private readonly IOCUser _actingUser;
        private readonly WindowsIdentity _actingIdentity;

        /// <summary>
        /// actingUser must not be null; actingIdentity is stored as given and is the identity that
        /// mapped roles are tested against.
        /// </summary>
        public IisIntegratedWindowsProjectSecurityInspector(IOCUser actingUser, WindowsIdentity actingIdentity)
            : base(actingUser)
        {
            if (actingUser == null)
            {
                throw new ArgumentNullException("actingUser");
            }

            _actingUser = actingUser;
            _actingIdentity = actingIdentity;
        }

        /// <summary>
        /// Explicit membership is checked first, so the description is parsed only when the base
        /// inspector answers no.
        /// </summary>
        public override bool UserIsInRole(IProjectRole role)
        {
            if (base.UserIsInRole(role))
            {
                // User explicitly is a member of the role
                return true;
            }

            return IsUserInMappedRole(role);
        }

        /// <summary>
        /// Builds the mapping object for one parsed function: the name is lower-cased before
        /// comparing, and any name other than bindaccount throws ArgumentException.
        /// </summary>
        private IRoleMapping GetRoleMapping(Function function)
        {
            if (function == null)
            {
                throw new ArgumentNullException("function");
            }

            if (function.Name.ToLower() == "bindaccount")
            {
                return new RoleMappingWindowsAccount(function);
            }

            throw new ArgumentException(string.Format("Cannot get role mapping. Invalid function name '{0}'.", function.Name));
        }

        private IEnumerable<IRoleMapping> GetRoleMappings(IProjectRole role)
        {
            // Lines break only on the two-character CRLF sequence: "A\r\nB" yields "A" and "B",
            // while "A\nB" stays one line.
            var regex = new Regex("\r\n");
            var lines = regex.Split(role.Description);

            IEnumerable<Line> parsedLines = lines.Select(s => 
                {
                    var line = new Line();
                    line.Parse(s);
                    return line;
                });
            // Lines that fail to parse are dropped instead of failing the whole role check, and
            // expressions whose body holds no function are dropped next.
            IEnumerable<Line> succeededLines = parsedLines.Where(line => line.Result.Success);
            IEnumerable<Expression> expressions = succeededLines.SelectMany(line => line.LineBody.Expressions);
            IEnumerable<Function> functions = expressions.Select(expression => expression.Body.Function).Where(function => function != null);
            // Only functions named bindaccount, compared case-insensitively under the invariant
            // culture, are passed on to GetRoleMapping.
            IEnumerable<Function> roleMapFunctions = functions.Where(IsFunctionThatTargetsThisRoleMapper);
            IEnumerable<IRoleMapping> roleMappings = roleMapFunctions.Select(GetRoleMapping);
            // ToArray runs the lazy chain once, so all parsing and mapping construction finish,
            // and any exception surfaces, before the first mapping is tested.
            return roleMappings.ToArray();
        }

        private static bool IsFunctionThatTargetsThisRoleMapper(Function function)
        {
            var matchingFuntionNames = new[] { "bindaccount" };
            return matchingFuntionNames.Contains(
                function.Name,
                StringComparer.InvariantCultureIgnoreCase);
        }

        private bool IsUserInMappedRole(IProjectRole role)
        {
            if (role.Description == null)
            {
                // to avoid any exception such as "Object NullReference not set to an instance error"
                return false;
            }

            // Mappings are tested in description order, and the loop stops at the first one that
            // accepts the acting identity; with no mappings the result is false.
            var roleMappings = GetRoleMappings(role);
            foreach (IRoleMapping mapping in roleMappings)
            {
                if (mapping.IsUserInRole(_actingIdentity))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
