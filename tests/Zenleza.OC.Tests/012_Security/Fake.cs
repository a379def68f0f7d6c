using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Zenleza.OC.Tests.Security
{
    /// <summary>
    /// Test double for the 013 interfaces that the host hands to the security code: each member
    /// (by name, "get_X" for a property) answers from a given function; others give the default.
    /// </summary>
    internal class Fake : RealProxy, IRemotingTypeInfo
    {
        private readonly Dictionary<string, Func<object[], object>> _members = new Dictionary<string, Func<object[], object>>();
        private readonly Type _type;

        private Fake(Type type)
            : base(type)
        {
            _type = type;
        }

        public static T Of<T>(params object[] nameThenValue)
        {
            var fake = new Fake(typeof(T));
            for (int i = 0; i < nameThenValue.Length; i += 2)
            {
                object value = nameThenValue[i + 1];
                var func = value as Func<object[], object>;
                fake._members[(string)nameThenValue[i]] = func ?? (args => value);
            }
            return (T)fake.GetTransparentProxy();
        }

        public string TypeName { get; set; }

        /// <summary>
        /// An ACL entry is read both as IAclEntry and as IEntity, so every fake is an IEntity too.
        /// </summary>
        public bool CanCastTo(Type fromType, object o)
        {
            return fromType.IsAssignableFrom(_type) || fromType == typeof(Zenleza.OC.Shared.IEntity);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object result;
            Func<object[], object> member;
            if (_members.TryGetValue(call.MethodName, out member))
            {
                result = member(call.Args);
            }
            else if (call.MethodName == "GetHashCode")
            {
                result = GetHashCode();
            }
            else if (call.MethodName == "Equals")
            {
                result = ReferenceEquals(GetTransparentProxy(), call.Args[0]);
            }
            else
            {
                Type type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                result = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            }
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
