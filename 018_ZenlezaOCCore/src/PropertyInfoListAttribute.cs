using System;

namespace Zenleza.OC.Core
{
	/// <summary>
	/// Marks an item class whose properties carry <see cref="PropertyInfoAttribute"/>s.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	internal sealed class PropertyInfoListAttribute : Attribute
	{
	}
}
