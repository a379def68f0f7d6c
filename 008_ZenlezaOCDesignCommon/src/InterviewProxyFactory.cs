/*
 * Creates, fills and serializes interview proxies. A reference string or a ProxyType picks the
 * concrete simple proxy, FillProxy copies the server name and credentials into its Properties, and
 * the result is returned inside an InterviewProxyWrapper. ToByteArray and FromByteArray round-trip
 * a proxy through BinaryFormatter. The single shared instance hooks the AppDomain's
 * AssemblyResolve so that deserialization can find this assembly even when the stored assembly
 * name differs in version.
 */
namespace Zenleza.OC.Design.Common
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    using Zenleza.OC.Design.Common.Exceptions;

    /// <summary>
    /// This class is used to access interviews at runtime.
    /// </summary>
    public class InterviewProxyFactory
    {
        /// <summary>
        /// Use this to instantiate the InterviewProxyFactory.
        /// </summary>
        public static readonly InterviewProxyFactory Instance = new InterviewProxyFactory();

        /// <summary>
        /// Initializes a new instance of the <see cref="InterviewProxyFactory"/> class.
        /// </summary>
        private InterviewProxyFactory()
        {
            // Runs once, when the static Instance is first initialized; the private constructor
            // keeps any second instance from adding a duplicate handler, and the handler stays
            // attached for the life of the AppDomain.
            AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// The create proxy.
        /// </summary>
        /// <param name="interviewref">
        /// The interviewref.
        /// </param>
        /// <param name="serverName">
        /// The server Name.
        /// </param>
        /// <param name="credentials">
        /// The credentials.
        /// </param>
        /// <returns>
        /// The <see cref="IInterviewProxy"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public IInterviewProxy CreateProxy(string interviewref, string serverName, Credentials credentials)
        {
            if (interviewref == null)
            {
                throw new ArgumentNullException("interviewref");
            }

            IInterviewProxy proxy = null;
            // "Questionnaire: " is 15 characters long, so "Questionnaire: abc" yields the
            // reference "abc"; the two prefixes cannot both match, so at most one proxy is
            // created.
            if (interviewref.StartsWith("Questionnaire: "))
            {
                proxy = new SimpleQuestionnaireInterviewProxy(interviewref.Substring(15));
            }

            if (interviewref.StartsWith("Tree: "))
            {
                // "Tree: " is 6 characters long, so "Tree: x" passes "x" to the proxy.
                proxy = new SimpleTreeInterviewProxy(interviewref.Substring(6));
            }

            // Any other reference ends here, including an empty string or a prefix in a different
            // letter case.
            if (proxy == null)
            {
                throw new CouldNotOpenInfoPathInAdvanceWorkflowDesigner(interviewref);
            }

            FillProxy(proxy, serverName, credentials);

            // Callers receive the wrapper, not the concrete proxy; the values set by FillProxy
            // live on the inner proxy.
            return new InterviewProxyWrapper(proxy);
        }

        /// <summary>
        /// The create proxy.
        /// </summary>
        /// <param name="interviewref">
        /// The interviewref.
        /// </param>
        /// <returns>
        /// The <see cref="IInterviewProxy"/>.
        /// </returns>
        public IInterviewProxy CreateProxy(string interviewref)
        {
            return this.CreateProxy(interviewref, null, null);
        }

        /// <summary>
        /// The create proxy.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="serverName">
        /// The server Name.
        /// </param>
        /// <param name="credentials">
        /// The credentials.
        /// </param>
        /// <returns>
        /// The <see cref="IInterviewProxy"/>.
        /// </returns>
        public IInterviewProxy CreateProxy(ProxyType type, string serverName, Credentials credentials)
        {
            IInterviewProxy proxy = null;
            if (type == ProxyType.Questionnaire)
            {
                // The proxy is created with an empty reference string instead of one parsed from a
                // reference.
                proxy = new SimpleQuestionnaireInterviewProxy(string.Empty);
            }

            if (type == ProxyType.Tree)
            {
                proxy = new SimpleTreeInterviewProxy(string.Empty);
            }

            FillProxy(proxy, serverName, credentials);
            return new InterviewProxyWrapper(proxy);
        }

        /// <summary>
        /// The create proxy.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The <see cref="IInterviewProxy"/>.
        /// </returns>
        public IInterviewProxy CreateProxy(ProxyType type)
        {
            return this.CreateProxy(type, null, null);
        }

        /// <summary>
        /// The to byte array.
        /// </summary>
        /// <param name="proxy">
        /// The proxy.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/>.
        /// </returns>
        public byte[] ToByteArray(IInterviewProxy proxy)
        {
            // The whole proxy object graph must be serializable for BinaryFormatter; the bytes are
            // copied out of the stream before it is disposed.
            IFormatter formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, proxy);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The from byte array.
        /// </summary>
        /// <param name="proxydata">
        /// The proxydata.
        /// </param>
        /// <returns>
        /// The <see cref="IInterviewProxy"/>.
        /// </returns>
        public IInterviewProxy FromByteArray(byte[] proxydata)
        {
            IFormatter formatter = new BinaryFormatter();
            using (var stream = new MemoryStream(proxydata))
            {
                // Expects bytes produced by ToByteArray. A null array throws from the MemoryStream
                // constructor, and a payload whose root is not an IInterviewProxy fails the cast
                // with InvalidCastException. Type lookup during deserialization may go through
                // CurrentDomain_AssemblyResolve.
                return (IInterviewProxy)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// The fill proxy.
        /// </summary>
        /// <param name="proxy">
        /// The proxy.
        /// </param>
        /// <param name="servername">
        /// The servername.
        /// </param>
        /// <param name="credentials">
        /// The credentials.
        /// </param>
        private static void FillProxy(IInterviewProxy proxy, string servername, Credentials credentials)
        {
            // Null arguments add no entries, so the overloads called without a server or
            // credentials set none of these keys.
            if (servername != null)
            {
                proxy.Properties["servername"] = servername;
            }

            if (credentials != null)
            {
                proxy.Properties["username"] = credentials.UserName;
                proxy.Properties["password"] = credentials.Password;
                proxy.Properties["domain"] = credentials.Domain;
                // bool.ToString stores the flags as "True" or "False".
                proxy.Properties["useWindowsAuthentication"] = credentials.UseWindowsAuthentication.ToString();
                proxy.Properties["useCurrentWindowsUser"] = credentials.UseCurrentWindowsUser.ToString();
            }
        }

        /// <summary>
        /// The current domain_ assembly resolve.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// The <see cref="Assembly"/>.
        /// </returns>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // Cuts FullName at its first comma, leaving only the simple assembly name without
            // version, culture or public key token.
            string executingAssemblyNameWithoutVersion = executingAssembly.FullName.Substring(
                0,
                executingAssembly.FullName.IndexOf(','));
            // Matching is by prefix of the requested name, so any request whose name begins with
            // these characters gets the executing assembly; returning null lets other handlers
            // run, or lets the default failure proceed.
            if (args.Name.StartsWith(executingAssemblyNameWithoutVersion))
            {
                return Assembly.GetExecutingAssembly();
            }

            return null;
        }
    }
}
