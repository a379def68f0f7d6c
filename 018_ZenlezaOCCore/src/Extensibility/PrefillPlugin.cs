/*
 * Plugin contract that is set up with project, item and init data and then asked for a value.
 */
namespace Zenleza.OC.Core.Extensibility
{
	public abstract class PrefillPlugin
	{
		public abstract void init(int projectID, string itemName, int itemID, string initData);
		public abstract object LookupValue();
	}
}
