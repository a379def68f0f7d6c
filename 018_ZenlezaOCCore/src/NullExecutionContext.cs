/*
 * An IOcExecutionContext whose every property getter and method throws NotImplementedException
 * when called. Only the single shared Instance exists, because the constructor is private. Dispose
 * differs from the rest: it first raises BeforeDispose and then Disposed, and only after that
 * throws. So code may hold or pass this object, and subscribe to its events, but any real use of
 * the context fails with an exception.
 */
using System;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Eventing;
using Zenleza.OC.Shared.Interview.Runtime;

namespace Zenleza.OC.Core
{
    internal class NullExecutionContext : IOcExecutionContext
    {
        /// <summary>
        /// Every user shares this one instance, so event handlers attached to it stay until they
        /// are removed.
        /// </summary>
        public static NullExecutionContext Instance = new NullExecutionContext();
        private NullExecutionContext()
        {
        }

        #region IOcExecutionContext Members

        public string SecurityToken
        {
            get { throw new NotImplementedException(); }
        }

        public ISecurityContext SecurityContext
        {
            get { throw new NotImplementedException(); }
        }

        public IInterviewSessionFactory InterviewSessionFactory
        {
            get { throw new NotImplementedException(); }
        }

        public bool DeleteMe
        {
            get { throw new NotImplementedException(); }
        }

        public IOCUser User
        {
            get { throw new NotImplementedException(); }
        }

        public UserType LoggedInUserType
        {
            get { throw new NotImplementedException(); }
        }

        public IProjectStore ProjectStore
        {
            get { throw new NotImplementedException(); }
        }

        public IUserStore UserStore
        {
            get { throw new NotImplementedException(); }
        }

        public IProjectListProvider ProjectListProvider
        {
            get { throw new NotImplementedException(); }
        }

        public IServiceDispenser Services
        {
            get { throw new NotImplementedException(); }
        }

        public EventManager Events
        {
            get { throw new NotImplementedException(); }
        }

        public void WriteLogMessage(string type, string message, long? workflowInstanceId, object itemId)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IOcExecutionContext Members

        public void SuppressProjectUpdates()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IDisposable Members

        public event EventHandler BeforeDispose;
        public event EventHandler Disposed;
        /// <summary>
        /// Both events fire before the exception, so a using block around this object still
        /// notifies subscribers and then throws while leaving the block.
        /// </summary>
        public void Dispose()
        {
            // The null checks skip events that have no subscribers. Without them, invoking an
            // empty event would throw NullReferenceException before the intended exception.
            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }

            if (Disposed != null)
            {
                Disposed(this, EventArgs.Empty);
            }
 
            throw new NotImplementedException();
        }

        #endregion
    }
}
