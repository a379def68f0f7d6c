/*
 * Tracks which project, item and user a script is running against, as a stack of contexts kept
 * separately for each thread. Begin pushes a new context and makes it current; End or Dispose pops
 * it and marks it ended. Nested Begin calls stack up, and each End restores the previous context.
 * Instance properties refuse to answer once their context has ended, while the static Current*
 * properties read whatever is on top of this thread's stack.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Script
{
    public class ScriptContext : IDisposable
    {
        /// <summary>
        /// Each thread sees its own stack, so contexts begun on one thread are invisible to others.
        /// </summary>
        [ThreadStatic] private static Stack<ScriptContext> _contexts;

        private readonly IItemBase _currentItem;
        private readonly IProject _currentProject;
        private readonly IOCUser _currentUser;
        private readonly IOcExecutionContext _executionContext;
        private bool _ended = false;

        /// <summary>
        /// A field initializer on a ThreadStatic field would run for only one thread, so the stack
        /// is created on first use in each thread instead.
        /// </summary>
        private static Stack<ScriptContext> Contexts
        {
            get { return _contexts ?? (_contexts = new Stack<ScriptContext>()); }
        }

        private ScriptContext(IProject project, IItemBase item, IOCUser user, IOcExecutionContext executionContext)
        {
            _currentProject = project;
            _currentItem = item;
            _currentUser = user;
            _executionContext = executionContext;
        }

        public IProject Project
        {
            get
            {
                AssertContextNotEnded();
                return _currentProject;
            }
        }

        public IItemBase Item
        {
            get
            {
                AssertContextNotEnded();
                return _currentItem;
            }
        }

        public IOCUser User
        {
            get
            {
                AssertContextNotEnded();
                return _currentUser;
            }
        }

        /// <summary>
        /// Guards every instance accessor, so a context held after End throws an OCException
        /// instead of returning stale data.
        /// </summary>
        private void AssertContextNotEnded()
        {
            if (_ended)
            {
                throw new OCException("The script context has ended.");
            }
        }

        /// <summary>
        /// The service is looked up from the security context on every access rather than cached.
        /// </summary>
        public IProjectRoleMgmt ProjectRoleMgmt
        {
            get
            {
                AssertContextNotEnded();
                return _executionContext.SecurityContext.GetService<IProjectRoleMgmt>();
            }
        }

        public IProjectSecurityInspector ProjectSecurityInspector
        {
            get
            {
                AssertContextNotEnded();
                return _executionContext.SecurityContext.GetService<IProjectSecurityInspector>();
            }
        }

        public string SecurityToken
        {
            get
            {
                AssertContextNotEnded();
                return _executionContext.SecurityToken;
            }
        }

        public string LoginId
        {
            get
            {
                AssertContextNotEnded();
                return _executionContext.User.LoginID;
            }
        }

        public UserType LoggedInUserType
        {
            get
            {
                AssertContextNotEnded();
                return _executionContext.LoggedInUserType;
            }
        }

        public IServiceDispenser Services
        {
            get
            {
                AssertContextNotEnded();
                return _executionContext.Services;
            }
        }

        /// <summary>
        /// Ends only if this context is on top of the stack; otherwise nothing is popped or marked.
        /// </summary>
        public void Dispose()
        {
            if (Current == this)
            {
                End();
            }
        }

        /// <summary>
        /// Callers pair this with Dispose or End, as in a using block, to keep the stack balanced.
        /// </summary>
        public static ScriptContext Begin(Project project, IItemBase item, IOCUser user, IOcExecutionContext executionContext)
        {
            var ctx = new ScriptContext(project, item, user, executionContext);
            Contexts.Push(ctx);
            return ctx;
        }

        /// <summary>
        /// Pops whatever is on top, not a chosen context; Stack.Pop throws
        /// InvalidOperationException when the stack is empty.
        /// </summary>
        public static void End()
        {
            var ctx = Contexts.Pop();
            ctx._ended = true;
        }

        /// <summary>
        /// These static shortcuts skip the ended check and need a current context, since they
        /// dereference Current directly.
        /// </summary>
        public static IOCUser CurrentUser
        {
            get { return Current._currentUser; }
        }

        /// <summary>
        /// Returns null rather than throwing when no context has begun on this thread.
        /// </summary>
        public static ScriptContext Current 
        {
            get 
            { return Contexts.Count > 0 ? Contexts.Peek() : null; }
        }

        public static IProject CurrentProject
        {
            get { return Current._currentProject; }
        }

        public static IItemBase CurrentItem
        {
            get { return Current._currentItem; }
        }
    }
}
