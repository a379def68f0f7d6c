/*
 * Runs a named event handler from a compiled .NET script assembly for the current item. Execute
 * gets the assembly from the script facade, finds a handler method by event name and argument
 * types, creates a new instance of the class that declares it and invokes the method inside a
 * ScriptContext. Handler lookups are cached in a static dictionary keyed by interned
 * EventHandlerIndexer objects, so repeated events skip the reflection scan. While the handler is
 * found and run, an AssemblyResolve hook lets the runtime load other compiled scripts by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
    /// <summary>
    /// This class exposes functionality to execucte a .NET script.
    /// </summary>
	public abstract class DotNetExecuter : ScriptExecuter
	{
		private readonly IScriptFacade _scriptFacade;
		/// <summary>
		/// Shared by all executers. Keys compare by reference, which works because
		/// EventHandlerIndexer hands out one instance per assembly, event name and argument-type
		/// string. Null results are stored too, so an event with no handler is not searched for
		/// again.
		/// </summary>
		private static readonly ConcurrentDictionary<EventHandlerIndexer, MethodInfo> _eventHandlers = new ConcurrentDictionary<EventHandlerIndexer, MethodInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetExecuter"/> class.
        /// </summary>
        /// <param name="currentItem">The current item.</param>
        /// <param name="script">The script.</param>
        /// <param name="scriptFacade">The script facade.</param>
		protected DotNetExecuter(IItemBase currentItem, IScriptData script, IScriptFacade scriptFacade) : base(currentItem, script)
		{
			_scriptFacade = scriptFacade;
		}

        /// <summary>
        /// Gets the script assembly.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns>Assembly.</returns>
        /// <exception cref="System.ArgumentNullException">script</exception>
        /// <exception cref="ScriptException">
        /// The script {0} ({1}) was requested, but has not been compiled.
        /// </exception>
		private Assembly GetScriptAssembly(IScriptData script)
		{
			using (Tracing.GetSourceRegion("DotNetCompiler.GetScriptAssembly"))
			{
				if (script == null)
					throw new ArgumentNullException("script");

				Assembly assembly = _scriptFacade.GetCompiledScript(script);

				// Null means the facade holds no compiled assembly for this script; the
				// ScriptException raised here is wrapped in OCException by Execute.
				if (assembly == null)
				{
					throw new ScriptException(string.Format("The script {0} ({1}) was requested, but has not been compiled", script.Name, script.Language));
				}

				return assembly;
			}
		}

		/// <summary>
		/// Executes the script.
		/// </summary>
		/// <param name="EventName">Name of the event.</param>
		/// <param name="Arguments">The arguments.</param>
		/// <exception cref="System.ArgumentNullException">EventName</exception>
        /// <exception cref="OCException">
        /// There was an error executing the script {0} ({1})
        /// </exception>
		public override object Execute(string EventName, ref object[] Arguments)
		{
            using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion(string.Format("DotNetCompiler.Execute(script:'{0}')", Script.Name)))
            {
                // Checked before the try, so a null event name surfaces as ArgumentNullException
                // rather than being wrapped.
                if (EventName == null)
					throw new ArgumentNullException("EventName");

				try
				{
					Assembly scriptAssembly = GetScriptAssembly(Script);

					// Hooked before the lookup because scanning the assembly's types and running
					// the handler may need assemblies that the script references.
					AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

					try
					{
						MethodInfo eventMemberInfo = GetEventHandlerMethodFromAssembly(scriptAssembly, EventName, Arguments);
						// No matching handler is not an error; Execute then returns null.
						if (eventMemberInfo != null)
						{
						    // The context spans both constructing the script instance and invoking
						    // the handler.
						    using (ScriptContext context = ScriptContext.Begin((Project)CurrentItem.Owner, CurrentItem, CurrentItem.ExecutionContext.User, CurrentItem.ExecutionContext))
						    {
						        object scriptInstance = GetScriptInstance(eventMemberInfo);
						        return InvokeEventMember(scriptInstance, eventMemberInfo, Arguments);
						    }
						}
                        return null;
                    }
					finally
					{
						// Unhooked in finally so the handler does not stay attached to the
						// AppDomain after a failure.
						AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
					}
				}
				catch (Exception ex)
				{
                    // Any failure inside the try, from a missing compiled assembly to an exception
                    // thrown by the script itself, is traced as Critical and rethrown as
                    // OCException with the original as inner exception.
                    string message = string.Format("There was an error executing the script {0} ({1})", Script.Name, Script.Language);
					traceSource.TraceEvent(TraceEventType.Critical, 0, message);
					throw new OCException(message, ex);
				}
			}
		}


		/// <summary>
		/// Attempts to gets the relevant event handler from the script assembly given.
		/// </summary>
		/// <param name="assembly">The script assembly.</param>
		/// <param name="eventName">Name of the event that triggered the script.</param>
		/// <param name="args">The arguments.</param>
		/// <returns></returns>
		private static MethodInfo GetEventHandlerMethodFromAssembly(Assembly assembly, string eventName, object[] args)
		{
			// Null arguments count as object, the same rule the indexer uses, so the cache key and
			// the signature search agree.
			Type[] argTypes = args.Select(x => x == null ? typeof(object) : x.GetType()).ToArray();
			var eventHandlerIndexer = EventHandlerIndexer.GetInstance(assembly, eventName, args);
			// The factory runs only on a cache miss; concurrent misses may each run it, but only
			// one result is kept.
			return _eventHandlers.GetOrAdd(eventHandlerIndexer, e => GetEventHandlerMethodFromAssembly(assembly, eventName, argTypes));
		}

		private static MethodInfo GetEventHandlerMethodFromAssembly(Assembly assembly, string eventName, Type[] argTypes)
		{
			// Candidates are classes not marked NoEventSink, in the order GetTypes returns them.
			Type[] types = assembly.GetTypes().Where(IsEventSink).ToArray();

			// The first candidate type whose method passes IsEventHook wins.
			return types
				.Select(t => SelectEventHandlerMethodFromCandidateType(t, eventName, argTypes))
				.Where(t => t != null)
				.FirstOrDefault(IsEventHook);
		}

        private static MethodInfo SelectEventHandlerMethodFromCandidateType(Type candidateType, string eventName, Type[] argTypes)
        {
            // Exact signature first, then any method of that name; e.g. event "OnSave" with args
            // ("x", null) tries OnSave(String, Object), then OnSave alone. GetMethod by name alone
            // throws AmbiguousMatchException when the name is overloaded, which Execute wraps.
            return candidateType.GetMethod(eventName, argTypes) ??
                   candidateType.GetMethod(eventName);
        }

		private static bool IsEventSink(Type type)
		{
			return type.IsClass && !type.GetCustomAttributes(typeof (NoEventSinkAttribute), true).Any();
		}

		private static bool IsEventHook(MemberInfo member)
		{
			// All on an empty sequence is true, so a method without EventHook attributes is
			// accepted; with attributes, every one must agree.
			return member.GetCustomAttributes(typeof(EventHookAttribute), true).Cast<EventHookAttribute>().All(eh => eh.ShouldHook(member));
		}

        private static object GetScriptInstance(MemberInfo eventHandlerMemberInfo)
        {
            using (Tracing.GetSourceRegion(string.Format("Invoking contructor on type:'{0}'", eventHandlerMemberInfo.ReflectedType)))
            {
	            // A fresh instance per execution, built with the public parameterless constructor
	            // of the type the method was found on.
	            var constructor = eventHandlerMemberInfo.ReflectedType.GetConstructor(Type.EmptyTypes);
                return constructor.Invoke(new object[] { });
            }
        }

        private static object InvokeEventMember(object scriptInstance, MemberInfo eventMember, object[] args)
        {
            using (Tracing.GetSourceRegion(string.Format("Invoking member '{1}' on type:'{0}'", eventMember.ReflectedType.Name, eventMember.Name)))
            {
                // Binds again by name against the actual argument values, ignoring case, instead
                // of calling the cached MethodInfo; by-ref parameter values are written back into
                // args, the same array Execute received by ref.
                return eventMember.ReflectedType.InvokeMember(eventMember.Name,
                                                                BindingFlags.IgnoreCase |
                                                                BindingFlags.Instance | BindingFlags.Public |
                                                                BindingFlags.InvokeMethod, null,
                                                                scriptInstance, args);
            }
        }

		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
            using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion("DotNetCompiler.CurrentDomain_AssemblyResolve"))
            {
				if (sender == null)
					throw new ArgumentNullException("sender");

				traceSource.TraceEvent(TraceEventType.Information, 0, string.Format("Resolving '{0}'", args.Name));
				// The requested assembly name is looked up as a script name; returning null leaves
				// resolution to the runtime's other handlers.
				IScriptData script = _scriptFacade.GetScript(args.Name);

				if (script != null)
				{
					traceSource.TraceEvent(TraceEventType.Information, 0, string.Format("Resolved from script with name: '{0}'", args.Name));
					return _scriptFacade.GetCompiledScript(_scriptFacade.GetScript(args.Name));
				}

				return null;
			}
		}

		/// <summary>
		/// Used for indexing all event handler methods in a single assembly by
		/// event name and argument types.
		/// </summary>
		private class EventHandlerIndexer
		{

			/// <summary>
			/// Maps assembly, then event name, then argument-type string to the one indexer
			/// instance for that combination.
			/// </summary>
			private static ConcurrentDictionary<Assembly, ConcurrentDictionary<string, ConcurrentDictionary<string, EventHandlerIndexer>>> _indexers = new ConcurrentDictionary<Assembly, ConcurrentDictionary<string, ConcurrentDictionary<string, EventHandlerIndexer>>>();

			/// <summary>
			/// Private so that instances come only from GetInstance, which keeps them unique per
			/// key.
			/// </summary>
			private EventHandlerIndexer() { }

			public static EventHandlerIndexer GetInstance(Assembly assembly, string eventName, IEnumerable<object> args)
			{
				return GetInstance(assembly, eventName, args.Select(a => a == null ? typeof(object) : a.GetType()));
			}

			private static EventHandlerIndexer GetInstance(Assembly assembly, string eventName, IEnumerable<Type> argTypes)
			{
				return GetInstance(assembly, eventName, GetArgTypesString(argTypes));
			}

			private static string GetArgTypesString(IEnumerable<Type> argTypes)
			{
				// Joins full type names with colons; e.g. args ("a", 5) give
				// "System.String:System.Int32", and no args give an empty string.
				return argTypes.Select(t => t.FullName).DefaultIfEmpty(String.Empty).Aggregate((a, n) => a + ":" + n);
			}

			private static EventHandlerIndexer GetInstance(Assembly assembly, string eventName, string argTypes)
			{
				// GetOrAdd at each level creates missing inner dictionaries and returns the
				// existing indexer when the key was seen before.
				return
					_indexers.GetOrAdd(assembly, a => new ConcurrentDictionary<string, ConcurrentDictionary<string, EventHandlerIndexer>>()).GetOrAdd(
						eventName, e => new ConcurrentDictionary<string, EventHandlerIndexer>()).GetOrAdd(
							argTypes, a => new EventHandlerIndexer());
			}
		}
	}
}
