/*
 * Class-only marker that makes script execution skip a class when it looks for event handler
 * methods.
 */
using System;

namespace Zenleza.OC.Core.Script {
[AttributeUsage(AttributeTargets.Class)]
public class NoEventSinkAttribute : Attribute {}
}
