using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zenleza.OC.Shared.Script {

    /// <summary>
    /// Specifies that the method or eventhandler should not be wired into the events 
    /// unless some other proxy method has been declared. This is used when inheritance is used 
    /// to extend a base eventhandler.
    /// </summary>
    public class RunIfProxyEventHookAttribute : EventHookAttribute {

        /// <summary>
        /// Name of a public instance method looked up on the reflected type; matching is
        /// case-sensitive.
        /// </summary>
        private readonly string _proxiedMethodName;

        public RunIfProxyEventHookAttribute(string proxiedMethodName) {
            _proxiedMethodName = proxiedMethodName;
        }

        /// <exception cref="ArgumentException">When either the method was not reflected from a typed, or if the method 
        /// does not have this attribute</exception>
        public override bool ShouldHook(MemberInfo member) {
            if (member == null) {
                throw new ArgumentNullException("member");
            }

            var memberType = member.ReflectedType;
            if (memberType == null) {
                throw new ArgumentException("Member was not reflected from a type.",
                                            "member");
            }

            // The cast throws InvalidCastException if a non-method member is passed.
            var typeThatMarksMethodWithAttribute = GetTypeMarkingMethodWithThisAttribute((MethodInfo)member, this);
            if (typeThatMarksMethodWithAttribute == null) {
                throw new ArgumentException("Member is not marked with this attribute.", "member");
            }

            // Looks up the proxied name on the reflected type, so overloads and inherited public
            // methods are all candidates.
            var matchingMembers = memberType
                .GetMember(_proxiedMethodName, BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.MemberType == MemberTypes.Method)
                .ToList();

            // Drops candidates declared on the marking type or its ancestors, so only a subclass's
            // own method can satisfy the proxy; the base handler alone never enables itself.
            var noneInheritingMethods = matchingMembers.Where(m =>
                                          !GetBaseTypesAndSelf(typeThatMarksMethodWithAttribute).Contains(m.DeclaringType))
                .Cast<MethodInfo>()
                .ToList();

            var doesProxiedMethodCheckOut =
                    noneInheritingMethods
                            .Where(m => {
                                       bool shouldBeHooked;
                                       // Other candidates are judged by all their hook attributes,
                                       // which may recurse into another RunIfProxy check.
                                       if (m != member) {
                                           shouldBeHooked = m.GetCustomAttributes(typeof(EventHookAttribute), true)
                                               .Cast<EventHookAttribute>()
                                               .All(eh => eh.ShouldHook(m));
                                       }
                                       else {
                                           // Exclude RunIfProxy attributes since we don't want one proxy method 
                                           // to point to another, this would be dependency loss.
                                           shouldBeHooked = m.GetCustomAttributes(typeof(EventHookAttribute), true)
                                               .Where(a => (a as RunIfProxyEventHookAttribute) == null)
                                               .Cast<EventHookAttribute>()
                                               .All(eh => eh.ShouldHook(m));
                                       }
                                       // Any single candidate passing its own hook rules is
                                       // enough; with no candidates the result is false.
                                       return shouldBeHooked;
                                   }).Any();
            return doesProxiedMethodCheckOut;
        }

        /// <summary>
        /// Walks ancestors nearest first and stops after System.Object, whose BaseType is null.
        /// </summary>
        private static IEnumerable<Type> GetBaseTypes(Type type) {
            var baseType = type.BaseType;
            while (baseType != null) {
                yield return baseType;
                baseType = baseType.BaseType;
            }
        }

        private static IEnumerable<Type> GetBaseTypesAndSelf(Type type) {
            return new[] { type }.Concat(GetBaseTypes(type));
        }

        /// <summary>
        /// Gets the closest parent definition of method, this avoids selection the entire chain
        /// and wont work in hooking.
        /// </summary>
        private static Type GetTypeMarkingMethodWithThisAttribute(MethodInfo methodWithAttribute,
                                                           RunIfProxyEventHookAttribute attribute) {
                                                               // Climbs from the given method through overridden or
                                                               // hidden definitions until one declares a RunIfProxy
                                                               // attribute for the same proxied name; inherited
                                                               // attributes are not counted because the lookup
                                                               // passes false.
                                                               for (var method = methodWithAttribute; method != null; method = GetClosestBaseDefinition(method)) {
                                                                   var allRunIfProxys = method.GetCustomAttributes(false)
                                                                                            .OfType<RunIfProxyEventHookAttribute>();
                                                                   var runIfProxysForProxiedMethod =
                                                                       allRunIfProxys.Where(a => a._proxiedMethodName == attribute._proxiedMethodName);
                                                                   if (runIfProxysForProxiedMethod.Any()) {
                                                                       return method.DeclaringType;
                                                                   }
                                                               }

                                                               return null;
                                                           }

        /// <summary>
        /// Gets the definition that is the closest ancestor to that of the method's declaring type.
        /// </summary>
        /// <returns>The closest base definition, or null if there is no base class.</returns>
        public static MethodInfo GetClosestBaseDefinition(MethodInfo method) {
            // Starts from the reflected type, not the declaring type, so a method reflected from a
            // subclass may find its own declaration again on the next step.
            var reflecteedType = method.ReflectedType;
            for (var baseType = reflecteedType.BaseType; baseType != null; baseType = baseType.BaseType) {
                // Matches by name and exact parameter types among members declared directly on
                // each base, public or not.
                var ancesterDefinition = baseType.GetMethod(method.Name,
                                      BindingFlags.DeclaredOnly | BindingFlags.Instance |
                                      BindingFlags.Public | BindingFlags.NonPublic, null,
                                      method.GetParameters().Select(p => p.ParameterType)
                                          .ToArray(),
                                      null);
                if (ancesterDefinition != null) {
                    return ancesterDefinition;
                }
            }

            return null;
        }
    }
}
