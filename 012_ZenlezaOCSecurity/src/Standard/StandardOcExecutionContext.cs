using System;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Eventing;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Security.Standard
{
    /// <summary>
    /// The execution context the security providers hand out. Each store, provider and the
    /// security context is created from its factory on first use, so a request only pays for what
    /// it touches; disposing the context saves the loaded projects (unless
    /// SuppressProjectUpdates was called) and disposes what was created.
    /// </summary>
    public class StandardOcExecutionContext : IOcExecutionContext
    {
        private readonly string _securityToken;
        private readonly Func<IUserStore> _userStoreCreate;
        private readonly Func<IOcExecutionContext, IProjectStore> _projectStoreCreateFromContext;
        private readonly Func<IProjectListProvider> _projectListProviderCreate;
        private readonly Func<IInterviewSessionFactory> _interviewSessionFactoryCreate;
        private readonly Func<IOcExecutionContext, ISecurityContext> _securityContextCreate;
        private readonly IServiceDispenser _services;
        private readonly IOCServer _server;
        private readonly Guid _transactionId = Guid.NewGuid();

        private IUserStore _userStore;
        private IProjectStore _projectStore;
        private IProjectListProvider _projectListProvider;
        private IInterviewSessionFactory _interviewSessionFactory;
        private ISecurityContext _securityContext;
        private IOCUser _user;
        private bool _userLoaded;
        private bool _suppressProjectUpdates;
        private bool _disposed;

        public event EventHandler Disposed;
        public event EventHandler BeforeDispose;

        public StandardOcExecutionContext(string securityToken, Func<IUserStore> userStoreCreate, Func<IOcExecutionContext, IProjectStore> projectStoreCreateFromContext, Func<IProjectListProvider> projectListProviderCreate, Func<IInterviewSessionFactory> interviewSessionFactoryCreate, Func<IOcExecutionContext, ISecurityContext> securityContextCreate, IServiceDispenser services, IOCServer server)
        {
            _securityToken = securityToken;
            _userStoreCreate = userStoreCreate;
            _projectStoreCreateFromContext = projectStoreCreateFromContext;
            _projectListProviderCreate = projectListProviderCreate;
            _interviewSessionFactoryCreate = interviewSessionFactoryCreate;
            _securityContextCreate = securityContextCreate;
            _services = services;
            _server = server;
        }

        public string SecurityToken
        {
            get { return _securityToken; }
        }

        public ISecurityContext SecurityContext
        {
            get
            {
                if (_securityContext == null)
                {
                    _securityContext = _securityContextCreate(this);
                }
                return _securityContext;
            }
        }

        public IInterviewSessionFactory InterviewSessionFactory
        {
            get
            {
                if (_interviewSessionFactory == null && _interviewSessionFactoryCreate != null)
                {
                    _interviewSessionFactory = _interviewSessionFactoryCreate();
                }
                return _interviewSessionFactory;
            }
        }

        /// <summary>
        /// The user the security context names, looked up once in the user store; null when the
        /// security context has no logon id.
        /// </summary>
        public IOCUser User
        {
            get
            {
                if (!_userLoaded)
                {
                    string logonId = SecurityContext.GetLogonId();
                    _user = logonId == null ? null : UserStore.GetUserFromLogonID(logonId);
                    _userLoaded = true;
                }
                return _user;
            }
        }

        public UserType LoggedInUserType
        {
            get { return SecurityContext.UserType; }
        }

        public IProjectStore ProjectStore
        {
            get
            {
                if (_projectStore == null)
                {
                    _projectStore = _projectStoreCreateFromContext(this);
                }
                return _projectStore;
            }
        }

        public IUserStore UserStore
        {
            get
            {
                if (_userStore == null)
                {
                    _userStore = _userStoreCreate();
                }
                return _userStore;
            }
        }

        public IProjectListProvider ProjectListProvider
        {
            get
            {
                if (_projectListProvider == null)
                {
                    _projectListProvider = _projectListProviderCreate();
                }
                return _projectListProvider;
            }
        }

        public IServiceDispenser Services
        {
            get { return _services; }
        }

        /// <summary>
        /// The server's event manager, so events fired through a context reach the listeners the
        /// server and its plug-ins registered.
        /// </summary>
        public EventManager Events
        {
            get { return _server.Events; }
        }

        /// <summary>
        /// Logged under the id of this context's user and one transaction id per context.
        /// </summary>
        public void WriteLogMessage(string type, string message, long? workflowInstanceId, object itemId)
        {
            IOCUser user = User;
            string userId = user == null || user.ID == null ? null : user.ID.ToString();
            DbLogReaderWriter.WriteLogMessage(userId, type, message, _transactionId, workflowInstanceId, itemId);
        }

        public void SuppressProjectUpdates()
        {
            _suppressProjectUpdates = true;
        }

        /// <summary>
        /// BeforeDispose runs while the stores can still be used; then the loaded projects are
        /// saved, the created stores disposed and Disposed raised. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            if (BeforeDispose != null)
            {
                BeforeDispose(this, EventArgs.Empty);
            }

            try
            {
                if (_projectStore != null && !_suppressProjectUpdates)
                {
                    _projectStore.Save();
                }
            }
            finally
            {
                if (_projectStore != null)
                {
                    _projectStore.Dispose();
                }
                if (_projectListProvider != null)
                {
                    _projectListProvider.Dispose();
                }
                if (_userStore != null)
                {
                    _userStore.Dispose();
                }

                if (Disposed != null)
                {
                    Disposed(this, EventArgs.Empty);
                }
            }
        }
    }
}
