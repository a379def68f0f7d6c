/*
 * Runs one process-wide server object that owns a StructureMap container, an event manager, the
 * plug-in extensibility manager and the security provider, and hands out execution contexts per
 * thread. CreateContext creates a dedicated SQL connection for each context, registers services
 * built around it, and pushes the context on a thread-local stack. Disposing a context fires
 * OnReleaseContext, disposes that connection and pops the stack, so contexts on one thread must be
 * disposed in reverse order of creation. Project and user stores are resolved lazily from the
 * container through factories that capture the context's connection. Self tests are gathered from
 * a built-in component and from plug-ins.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;


using Zenleza.OC.Core.Builders;
using Zenleza.OC.Core.Extensibility;
using Zenleza.OC.Core.SelfTest;
using Zenleza.OC.Interview.Questionnaire;
using Zenleza.OC.Interview.Runtime;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Datasource;
using Zenleza.OC.Shared.Eventing;
using Zenleza.OC.Shared.Interview.Runtime;
using Zenleza.OC.Shared.Security;
using Zenleza.OC.Shared.Script;
using Zenleza.OC.Shared.Util;

using StructureMap;
using StructureMap.Interceptors;

namespace Zenleza.OC.Core
{
    public class OCServer : IOCServer
    {
        /// <summary>
        /// The singleton instance of the IOCServer.
        /// </summary>
        public static readonly OCServer Instance = new OCServer();

        /// <summary>
        /// The contexts created by this thread. The last element in the stack is the currently active context.
        /// </summary>
        [ThreadStatic]
        private static ConcurrentStack<IOcExecutionContext> _threadContexts;


        /// <summary>
        /// The Services provided by the IOC server.
        /// </summary>
        private readonly IServiceDispenser _services;


        /// <summary>
        /// The IOC container.
        /// </summary>
        private readonly IContainer _container;
        /// <summary>
        /// Named channels such as OnCreate, OnInitContext and OnReleaseContext are fired and
        /// listened to through this manager.
        /// </summary>
        private readonly EventManager _events;
        private readonly ExtensibilityManager _extensibilityManager;

        /// <summary>
        /// Mapping of execution contexts to connections. Each execution context has a dedicated connection to the database,
        /// which we track through this mapping.
        /// </summary>
        private readonly IDictionary<IOcExecutionContext, IDbConnection> _connectionByContext;

        /// <summary>
        /// Builds every execution context; CreateContext passes it the security token, the store
        /// factories and the per-context service dispenser.
        /// </summary>
        private readonly ISecurityProvider _securityProvider;

        /// <summary>
        /// This constructor is not visible outside this assembly. New instances of this class
        /// should not be created from outside the framework assemblies.
        /// </summary>
        private OCServer()
        {
            using(Tracing.GetSourceRegion("OCServer.Ctor", 0))
            {
                // Order matters: _services wraps the container through the Container property, so
                // the container must be assigned first, and _events must exist before
                // RegisterOnCreateEvent adds its listener. The extensibility manager and security
                // provider receive this object while _services and _connectionByContext are still
                // unassigned.
                _container = InitializeStructureMapContainer();
                _events = new EventManager();
                _extensibilityManager = new ExtensibilityManager(this);
                _securityProvider = SecurityProviderFactory.CreateProvider(this);
                _extensibilityManager.StartupComplete();

                _connectionByContext = new ConcurrentDictionary<IOcExecutionContext, IDbConnection>();

                // Resolves straight from the container and is passed to every per-context
                // ServiceDispenser created in CreateContext.
                _services = new StructureMapContainerServiceDispenser(Container);

                RegisterOnCreateEvent();
            }

            Tracing.Source.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, "Process Engine Started");
        }

        public IContainer Container
        {
            get { return _container; }
        }

        public IServiceProvider Services
        {
            get { return _services; }
        }

        /// <summary>
        /// Initializes the structure map container.
        /// </summary>
        private static Container InitializeStructureMapContainer()
        {
            // A configured set of service providers supplies the base container; otherwise an
            // empty one is used, and in both cases the registrations below are added to it.
            Container map = OcConfiguration.Instance.ConfigurationSection.ServiceProviders == null ?
                new Container() : OcConfiguration.Instance.ConfigurationSection.ServiceProviders.GetContainer();

            map.Configure(x =>
            {
                x.For<IDatasourceFacade>().Singleton().Use<DatasourceFacade>();

                // Each IUserStore resolved is a DatabaseUserStore wrapped in an
                // AspNetCachingUserStore.
                x.For<IUserStore>().EnrichWith((ioc, org) => new AspNetCachingUserStore(org))
                    .Use<DatabaseUserStore>();

                x.For<IResourceLocker>().Singleton().Use<ConcurrentMonitorBasedResourceLocker>();

                // One AsyncSavingProjectStore is shared process-wide; its factory creates a new
                // SqlConnection through CreateConnection each time it builds a reader-writer, so
                // it does not use any context's connection.
                x.ForRequestedType<AsyncSavingProjectStore>()
                 .CacheBy(InstanceScope.Singleton).TheDefault.IsThis(
                     new AsyncSavingProjectStore(() => new Oc52DatabaseProjectReaderWriter(CreateConnection(), null)));
                x.For<AsyncProjectWriter>().Use<AsyncProjectWriter>();
                
                x.For<Oc52DatabaseProjectReaderWriter>().Use<Oc52DatabaseProjectReaderWriter>();
                // Each EnrichWith step receives the store built so far and returns a wrapper
                // around it, so the resolved IProjectStore is an Oc52DatabaseProjectStore inside
                // caching, optional synchronization, context-binding and eventing layers.
                x.For<IProjectStore>()
                    .EnrichWith((c, o) => new AspNetCachingProjectStore(o, () => c.GetInstance<Oc52DatabaseProjectReaderWriter>()))
                    .EnrichWith((c, o) => new CachingProjectStore(o))
                    .EnrichWith((c, o) => {
                        // The rule is read from the Zenleza.DbReaderFactory section on every
                        // resolution; None leaves the store unwrapped, Lax and Strict wrap it
                        // using the shared IResourceLocker, and an unrecognised value or a missing
                        // section makes the resolution throw.
                        switch (GetDbReaderFactoryConfiguration().SynchronizationRules)
                        {
                            case SynchronizationRules.None:
                                return o;
                            case SynchronizationRules.Lax:
                                return new LaxSynchronizedProjectStore(o, c.GetInstance<IResourceLocker>());
                            case SynchronizationRules.Strict:
                                return new StrictSynchronizedProjectStore(o, c.GetInstance<IResourceLocker>());
                            default:
                                throw new ArgumentOutOfRangeException();
                        }})
                    .EnrichWith((c, o) => new ContextBindingProjectStore(o, c.GetInstance<IOcExecutionContext>()))
                    .EnrichWith((c, o) => new EventingProjectStore(o, c.GetInstance<IOcExecutionContext>()))
                    .Use<Oc52DatabaseProjectStore>();
            });

            if (map == null)
            {
                throw new OCException("Could not initialize the fallback StructureMap container service provider.");
            }

            return map;
        }

        /// <summary>
        /// Gets the data reader factory configuration section.
        /// </summary>
        /// <returns>The data reader factory configuration section.</returns>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">Thrown if the configuration section could not be loaded.</exception>
        private static DbReaderFactoryConfigurationSection GetDbReaderFactoryConfiguration()
        {
            // The direct cast throws InvalidCastException if the section is registered under
            // another type; only a missing section becomes the ConfigurationErrorsException below.
            var section = (DbReaderFactoryConfigurationSection)ConfigurationManager.GetSection("Zenleza.DbReaderFactory");
            if (section == null)
            {
                throw new ConfigurationErrorsException("The DbReaderFactory configuration section was not found.");
            }
            return section;
        }

        /// <summary>
        /// Registers the on create event.
        /// </summary>
        private void RegisterOnCreateEvent()
        {
            // Items raising OnCreate are registered with their context's interview session
            // factory; senders that are not IItemBase, or lack a context or factory, are ignored
            // rather than failing the event.
            EventHandler onCreateEvent = (o, e) =>
                                             {
                                                 var item = o as IItemBase;

                                                 if (item == null || item.ExecutionContext == null || item.ExecutionContext.InterviewSessionFactory == null)
                                                 {
                                                     return;
                                                 }
                                                 item.ExecutionContext.InterviewSessionFactory.RegisterNewItem(item);
                                             };

            Events["OnCreate"].AddListener(onCreateEvent);
        }

        /// <summary>
        /// The context created by this thread.
        /// </summary>
        /// <returns>The context created by this thread.</returns>
        internal IOcExecutionContext CurrentContext
        {
            get
            {
                // Null on a thread that never called CreateContext; an empty stack means every
                // context created on this thread has been disposed.
                if (_threadContexts == null)
                {
                    return null;
                }
                IOcExecutionContext context;
                if (_threadContexts.TryPeek(out context))
                {
                    return context;
                }
                return null;
            }
        }

        public ExtensibilityManager Extensibility
        {
            get { return _extensibilityManager; }
        }

        public ISecurityProvider SecurityProvider
        {
            get { return _securityProvider; }
        }

        /// <summary>
        /// Gets the OC server's EventHandlerManager.
        /// </summary>
        /// <returns>The OC Servers's EventHandlerManager.</returns>
        public EventManager Events
        {
            get { return _events; }
        }

        /// <summary>
        /// Gets the version number of the OC server.
        /// </summary>
        public static string Version
        {
            get { return Globals.VersionCode; }
        }

        /// <summary>
        /// Gets the full version number of the OC server.
        /// </summary>
        public static string FullVersion
        {
            get { return Globals.FullVersion; }
        }

        /// <summary>
        /// Creates a new execution context for this thread.
        /// </summary>
        /// <returns>The newly created execution context.</returns>
        public IOcExecutionContext CreateContext()
        {
            return CreateContext(null);
        }

        /// <summary>
        /// Every context gets its own SqlConnection, created here but not opened; all factories and
        /// services below capture that same instance, and it is disposed only when the context is
        /// disposed.
        /// </summary>
        public IOcExecutionContext CreateContext(string securityToken)
        {
            var connection = CreateConnection();

            // The stores are built lazily through these factories; With(connection) supplies this
            // context's connection for that single resolution, and the project store also receives
            // the context itself.
            Func<IUserStore> createUserStore = () => Container.With(connection).GetInstance<IUserStore>();
            Func<IOcExecutionContext, IProjectStore> createProjectStore = ctx => Container.With(connection).With(ctx).GetInstance<IProjectStore>();

            Func<IProjectListProvider> createProjectListProvider = () => ProjectListProviderFactory.Create(connection);         
            Func<IInterviewSessionFactory> createSessionFactory = () =>
                                                                      {
                                                                          var inMemorySchema = new Oc51And52DatabaseSchemaQuestionnaireManager(connection);
                                                                          return new InterviewSessionFactory(inMemorySchema);
                                                                      };

            // The connection, script store, script facade, executer factory and server parameters
            // are registered on a dispenser created over the shared _services.
            var context = new ServiceDispenser(_services);
            context.AddService(typeof(IDbConnection), connection);

            var scriptStore = new Oc52ScriptStore(connection);
            context.AddService(typeof(IScriptStore), scriptStore);

            var scriptFacade = new Script.ScriptFacade(scriptStore);
            context.AddService(typeof(IScriptFacade), scriptFacade);

            context.AddService(typeof(IScriptExecuterFactory), new Script.ScriptExecuterFactory(scriptFacade, scriptStore));
            // Server parameters read and write through this context's connection; the fixed
            // provider cannot replace it.
            var serverParameters = new OCServerParameters(new FixedConnectionConnectionProvider(connection));

            context.AddService(typeof(IOcServerParameters), serverParameters);
            
            IOcExecutionContext executionContext = _securityProvider.CreateExecutionContext(securityToken,
                createUserStore, createProjectStore, createProjectListProvider, createSessionFactory, 
                context, this);

            // The subscription routes disposal to RemoveContext, which finds the connection
            // through the mapping added next and disposes it.
            executionContext.Disposed += ContextDisposed;
            _connectionByContext.Add(executionContext, connection);

            // The stack is created lazily because a thread-static field has no per-thread
            // initializer; the new context becomes CurrentContext for this thread until it is
            // disposed.
            if (_threadContexts == null)
            {
                _threadContexts = new ConcurrentStack<IOcExecutionContext>();
            }
            _threadContexts.Push(executionContext);

            // OnInitContext listeners run after the context is already current on this thread.
            Events["OnInitContext"].Fire(this, new OCExecutionContextEventArgs(executionContext));

            return executionContext;
        }

        /// <summary>
        /// Every call returns a new, unopened SqlConnection built from the configured connection
        /// string.
        /// </summary>
        private static IDbConnection CreateConnection()
        {
            return new SqlConnection(OcConfiguration.Instance.ConfigurationSection.ConnectionString);
        }

        private void ContextDisposed(object sender, EventArgs e)
        {
            RemoveContext((IOcExecutionContext) sender);
        }

        /// <summary>
        /// Removes the context from the thread context stack.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <exception cref="System.InvalidOperationException">
        /// Could not remove context from thread context stack. There were no threads on the stack."
        /// or
        /// Could not remove context from thread context stack. The context on the thread stack was not the context currently being disposed. Contexts may not have been properly nested.
        /// </exception>
        private void RemoveContext(IOcExecutionContext context)
        {
            // OnReleaseContext fires while the context's connection is still alive, so listeners
            // can use it. The connection is disposed and unmapped before the stack is checked, so
            // a nesting error still releases it. Example: with A then B created on one thread,
            // disposing B then A succeeds, while disposing A first pops B and throws.
            Events["OnReleaseContext"].Fire(this, new OCExecutionContextEventArgs(context));

            IDbConnection connection = _connectionByContext[context];
            connection.Dispose();
            _connectionByContext.Remove(context);

            IOcExecutionContext dell;
            if (!_threadContexts.TryPop(out dell))
            {
                throw new InvalidOperationException(
                    "Could not remove context from thread context stack. There were no threads on the stack.");
            }
            if (dell != context)
            {
                throw new InvalidOperationException("Could not remove context from thread context stack. The context on the thread stack was not the context currently being disposed. Contexts may not have been properly nested.");
            }
        }

        /// <summary>
        /// Only the extensibility manager is shut down; contexts still open keep their connections
        /// until they are disposed.
        /// </summary>
        public void Shutdown()
        {
            Extensibility.Shutdown();
        }

        /// <summary>
        /// Each call returns a fresh enumerator, so separate calls do not share a position.
        /// </summary>
        public IEnumerable GetSelfTests()
        {
            return new SelfTestEnumerator();
        }

        /// <summary>
        /// Flattens the tests of several components into one sequence: the built-in SelfTests
        /// first, then each plug-in whose implementation is an ISelfTestComponent, in PlugIns
        /// order. It is its own IEnumerable, so enumerating the same instance again without Reset
        /// does not start over.
        /// </summary>
        private class SelfTestEnumerator : IEnumerator, IEnumerable
        {
            /// <summary>
            /// Contains all components that declare that they hold tests.
            /// </summary>
            private readonly ArrayList _selfTestComponents;
            
            /// <summary>
            /// The current self test component.
            /// </summary>
            private int _componentIndex = -1;

            /// <summary>
            /// The current self test.
            /// </summary>
            private int _listIndex = -1;

            /// <summary>
            /// The list of tests for the current self test component.
            /// </summary>
            private IList _currentTests;

            public SelfTestEnumerator()
            {
                _selfTestComponents = new ArrayList {new SelfTests()};
                foreach (PlugIn plugin in OCServer.Instance.Extensibility.PlugIns)
                {
                    var tests = plugin.Implementation as ISelfTestComponent;
                    if (tests != null)
                    {
                        _selfTestComponents.Add(tests);
                    }
                }
                // Reset leaves an empty current list, so the first MoveNext immediately advances
                // to component 0.
                Reset();
            }

            public IEnumerator GetEnumerator()
            {
                return this;
            }

            public void Reset()
            {
                _componentIndex = -1;
                _listIndex = -1;
                _currentTests = new ArrayList();
            }

            public object Current
            {
                get
                {
                    return _currentTests[_listIndex];
                }
            }

            /// <summary>
            /// Steps within the current list and, at its end, loads the next component's tests,
            /// skipping components whose list is empty. Example: components with 2, 0 and 1 tests
            /// yield positions (0,0), (0,1) and (2,0), then false once the component index reaches
            /// the count of 3.
            /// </summary>
            public bool MoveNext()
            {
                while (true)
                {
                    _listIndex++;
                    if (_listIndex != _currentTests.Count)
                    {
                        break;
                    }
                    _componentIndex++;
                    if (_componentIndex == _selfTestComponents.Count)
                    {
                        return false;
                    }
                    // GetTests runs once per component per pass, when the enumerator first reaches
                    // that component.
                    _currentTests = ((ISelfTestComponent) _selfTestComponents[_componentIndex]).GetTests();
                    _listIndex = -1;
                }
                return true;
            }
        }

        /// <summary>
        /// Hands out one fixed connection; Dispose only drops the reference and does not dispose
        /// the connection, which OCServer disposes through _connectionByContext when the context
        /// goes away.
        /// </summary>
        private class FixedConnectionConnectionProvider : IDbConnectionProvider
        {
            private bool _disposed;
            private IDbConnection _connection;

            public FixedConnectionConnectionProvider(IDbConnection connection)
            {
                _connection = connection;
            }

            public IDbConnection GetConnection()
            {
                if(_disposed)
                {
                    throw new ObjectDisposedException("Resource disposed.");
                }

                return _connection;
            }

            public void CreateNewConnection(bool closeOldConnection)
            {
                // Always throws, so users of this provider can only work with the connection the
                // context was created with.
                throw new NotSupportedException("A fixed connection provider can not create new connections.");
            }

            public void Dispose()
            {
                if(!_disposed)
                {
                    _connection = null;
                    _disposed = true;
                }
            }
        }

        private class StructureMapContainerServiceDispenser : IServiceDispenser
        {
            private readonly IContainer _container;

            public StructureMapContainerServiceDispenser(IContainer container)
            {
                _container = container;
            }

            #region Implementation of IServiceProvider

            /// <summary>
            /// Gets the service object of the specified type.
            /// </summary>
            /// <returns>
            /// A service object of type <paramref name="serviceType"/>.
            /// -or-
            /// null if there is no service object of type <paramref name="serviceType"/>.
            /// </returns>
            /// <param name="serviceType">An object that specifies the type of service object to get.
            ///                     </param>
            public object GetService(Type serviceType)
            {
                // HasService resolves an instance to test for the type, and the instance returned
                // is then resolved a second time.
                if (HasService(serviceType))
                {
                    return _container.GetInstance(serviceType);
                }
                // An unregistered type throws OCException carrying the container's WhatDoIHave
                // listing.
                throw new OCException(String.Format("Plugin family type '{0}' not found in the IOC container. Contents of container: {1} ", serviceType, _container.WhatDoIHave()));
            }

            #endregion

            #region Implementation of IServiceDispenser

            public T GetService<T>()
            {
                return (T)GetService(typeof(T));
            }

            public bool HasService(Type serviceType)
            {
                // TryGetInstance gives null for a type with no default registration, which counts
                // as absent.
                return _container.TryGetInstance(serviceType) != null;
            }

            public bool HasService<T>()
            {
                return HasService(typeof(T));
            }

            #endregion
        }
    }
}
