/*
 * Checks the security providers. A composite provider passes CreateToken to the member that
 * accepts the token, and the IIS integrated Windows provider builds an execution context. That
 * context's project security inspector grants a role when the role description binds the current
 * Windows account. The Windows test sets up an HttpContext for the current request through
 * reflection and removes it afterwards.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Principal;
using Xunit;
using Zenleza.OC.Security;
using Zenleza.OC.Security.IisIntegratedWindows;
using Zenleza.OC.Security.OC;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Tests.Security
{
    public class SecurityProviderTests
    {
        [Fact]
        public void CompositeHandsTheTokenToTheProviderThatReadsIt()
        {
            var composite = new CompositeSecurityProvider(new ISecurityProvider[] { new OCSecurityProvider(), new IIsIntegratedWindowsSecurityProvider() });
            string windowsToken = IIsIntegratedWindowsSecurityProvider.WinDelegationToken;

            // The Windows delegation token comes back unchanged.
            Assert.Equal(windowsToken, composite.CreateToken(windowsToken, "anyone", 20));
            // Only the OC provider takes a base-64 token; it reads the logon id as a number.
            Assert.Throws<FormatException>(() => composite.CreateToken("AAAA", "anyone", 20));
            // A string that no member reads is refused with SecurityException, and so is any token
            // when the composite has no providers.
            Assert.Throws<SecurityException>(() => composite.CreateToken("no token!", "anyone", 20));
            Assert.Throws<SecurityException>(() => new CompositeSecurityProvider(new ISecurityProvider[0]).CreateToken(windowsToken, "anyone", 20));
        }

        [Fact]
        public void BindAccountInTheRoleDescriptionGrantsTheRoleToThatAccountOnly()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            // The user's login id is the current Windows account name, so the store lookup and the
            // bindaccount checks below refer to the same account.
            IOCUser user = Fake.Of<IOCUser>("get_ID", 1L, "get_LoginID", identity.Name);
            IUserStore store = Fake.Of<IUserStore>("GetUserFromLogonID", user);
            var provider = new IIsIntegratedWindowsSecurityProvider();
            // The request user must be in place before CreateExecutionContext reads it; the
            // finally block clears it, so later tests see no request.
            SetRequestUser(new WindowsPrincipal(identity));
            try
            {
                using (IOcExecutionContext context = provider.CreateExecutionContext(IIsIntegratedWindowsSecurityProvider.WinDelegationToken, () => store, null, null, null, null, null))
                {
                    var inspector = context.SecurityContext.GetService<IProjectSecurityInspector>();

                    // The bindaccount line may follow other text, on its own line of the
                    // description.
                    Assert.True(inspector.UserIsInRole(Role("Case workers\r\nbindaccount(\"" + identity.Name + "\")")));
                    Assert.False(inspector.UserIsInRole(Role("bindaccount(\"NOWHERE\\nobody\")")));
                    // Without the closing parenthesis the binding is not recognised, so the role
                    // is not granted.
                    Assert.False(inspector.UserIsInRole(Role("bindaccount(\"" + identity.Name + "\"")));
                }
            }
            finally
            {
                SetRequestUser(null);
            }
        }

        private static IProjectRole Role(string description)
        {
            return Fake.Of<IProjectRole>("get_Name", "Mapped", "get_Description", description);
        }

        /// <summary>
        /// The provider reads the Windows user of the current ASP.NET request.
        /// </summary>
        private static void SetRequestUser(IPrincipal user)
        {
            // The type is loaded by its assembly-qualified name; true makes a missing System.Web
            // throw at once instead of returning null.
            Type contextType = Type.GetType("System.Web.HttpContext, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true);
            object context = null;
            if (user != null)
            {
                // HttpRequest takes a file name, a URL and a query string; the HttpResponse writes
                // to a null writer.
                object request = Activator.CreateInstance(contextType.Assembly.GetType("System.Web.HttpRequest"), "", "http://localhost/", "");
                object response = Activator.CreateInstance(contextType.Assembly.GetType("System.Web.HttpResponse"), TextWriter.Null);
                context = Activator.CreateInstance(contextType, request, response);
                contextType.GetProperty("User").SetValue(context, user);
            }
            // Current is static, so the target is null; passing a null user resets it to no
            // context.
            contextType.GetProperty("Current").SetValue(null, context);
        }
    }
}
