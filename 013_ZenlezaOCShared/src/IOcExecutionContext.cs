/*
 * Describes the per-request context: the security token and user, the project, user and list
 * stores, interview sessions, services and events. It is disposable and raises BeforeDispose and
 * Disposed around its disposal.
 */
namespace Zenleza.OC.Shared
{
    using System;
    using Zenleza.OC.Shared.Eventing;
    using Zenleza.OC.Shared.Interview.Runtime;

    /// <summary>
    /// The context a request runs in: the user, the stores and the services available to it.
    /// </summary>
    public interface IOcExecutionContext : IDisposable
    {
        string SecurityToken { get; }

        ISecurityContext SecurityContext { get; }

        IInterviewSessionFactory InterviewSessionFactory { get; }

        IOCUser User { get; }

        UserType LoggedInUserType { get; }

        IProjectStore ProjectStore { get; }

        IUserStore UserStore { get; }

        IProjectListProvider ProjectListProvider { get; }

        IServiceDispenser Services { get; }

        EventManager Events { get; }

        /// <summary>
        /// workflowInstanceId is nullable and itemId is untyped, so a message can be logged without
        /// a project or item.
        /// </summary>
        void WriteLogMessage(string type, string message, long? workflowInstanceId, object itemId);

        void SuppressProjectUpdates();

        event EventHandler Disposed;

        /// <summary>
        /// This is raised before Disposed, while the context can still be used.
        /// </summary>
        event EventHandler BeforeDispose;
    }
}
