/*
 * Builds error messages for plugin settings, used by PlugIn.GetSettingInt, GetSettingLong and
 * GetSettingString. Each message appends the setting name so the failing entry can be identified.
 */
namespace Zenleza.OC.Core.ErrMsg
{
	internal class PlugIn
	{
		private PlugIn()
		{
		}

		public static string SettingNotInt( string settingName )
		{
			return "PlugIn error: Trying to read an integer setting from registry, but the setting read was not an integer. Setting: " + settingName;
		}

		public static string SettingDoesntExist( string settingName )
		{
			return "PlugIn error: Trying to read a setting that doesn't exists and no default value was specified. Setting: " + settingName;
		}
	}
}
