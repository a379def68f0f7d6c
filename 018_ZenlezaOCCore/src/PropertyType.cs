/*
 * Two-valued enum that separates DesignTime, 0, from RunTime, 1.
 */
namespace Zenleza.OC.Core
{
	internal enum PropertyType
	{
		DesignTime = 0,
		RunTime = 1
	}
}
