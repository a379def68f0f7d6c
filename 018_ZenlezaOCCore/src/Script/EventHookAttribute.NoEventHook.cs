/*
 * Defines an event hook attribute whose ShouldHook always returns false, so the member it marks is
 * never selected as an event handler.
 */
using System;
using System.Reflection;

namespace Zenleza.OC.Core.Script {
public abstract partial class EventHookAttribute : Attribute {
}

public class NoEventHookAttribute : EventHookAttribute {
	public override bool ShouldHook(MemberInfo member) {
		return false;
	}
}
}
