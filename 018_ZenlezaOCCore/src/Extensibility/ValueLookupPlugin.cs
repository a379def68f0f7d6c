/*
 * Plugin contract that returns a value for an init-data string.
 */
namespace Zenleza.OC.Core.Extensibility
{
	internal abstract class ValueLookupPlugin
	{
		public abstract object GetValue(string initData);
	}
}
