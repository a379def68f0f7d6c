using System;
using System.Linq;
using System.Reflection;

namespace Zenleza.OC.Core.Script
{
	[AttributeUsage(AttributeTargets.Method)]
	public abstract partial class EventHookAttribute : Attribute
	{

		public abstract bool ShouldHook(MemberInfo member);
	}

	/// <summary>
	/// An EventHookAttribute that is used to only hook a member if its type declares the proxied public instance method.
	/// </summary>
	public class RunIfProxyEventHookAttribute : EventHookAttribute
	{
		private readonly string _proxiedMethodName;


		public RunIfProxyEventHookAttribute(string proxiedMethodName)
		{
			_proxiedMethodName = proxiedMethodName;
		}

		public override bool ShouldHook(MemberInfo member)
		{
			// Only public instance methods declared on the reflected type itself count; inherited
			// ones and properties with that name do not.
			if (member.ReflectedType.GetMember(_proxiedMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Any((m) => m.MemberType == MemberTypes.Method))
			{
				return true;
			}

			return false;
		}
	}
}
