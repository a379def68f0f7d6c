/*
 * Issues security tokens and builds execution contexts from them. The stores and factories come in
 * as delegates rather than instances.
 */
namespace Zenleza.OC.Shared
{
    using System;
    using Zenleza.OC.Shared.Interview.Runtime;

    /// <summary>
    /// Issues security tokens and builds execution contexts from them.
    /// </summary>
    public interface ISecurityProvider
    {
        string CreateToken(string securityToken, string logonID, int timeout);

        /// <summary>
        /// The project store delegate receives the context being built, so the store can be tied to
        /// it.
        /// </summary>
        IOcExecutionContext CreateExecutionContext(string securityToken,
            Func<IUserStore> userStoreCreate,
            Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext,
            Func<IProjectListProvider> projectListProviderCreate,
            Func<IInterviewSessionFactory> interviewSessionFactoryCreate,
            IServiceDispenser services, IOCServer server);

        /// <summary>
        /// Answers from the serialized token whether this provider can handle its format.
        /// </summary>
        bool UnderstandsTokenFormat(string serializedSecurityToken);
    }
}
