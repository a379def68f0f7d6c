/*
 * Exposes three application-scoped connection strings through one shared, synchronized instance.
 * Each property looks up its value by name through the ApplicationSettingsBase indexer. When the
 * configuration holds no value, the text in the DefaultSettingValue attribute is used.
 */
namespace Zenleza.OC.Core.Properties
{
    /// <summary>
    /// The connection strings that the parameterless data contexts use; the application
    /// configuration overrides them under connectionStrings with the full setting name.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Built once by the static initializer. Synchronized wraps it so that access from several
        /// threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Application scope gives these properties no setters, so the values can't be changed or
        /// saved at run time.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=localhost;Initial Catalog=OC;Integrated Security=True")]
        public string OCConnectionString
        {
            get
            {
                // The indexer key must match the property name exactly; if it doesn't, the lookup
                // throws SettingsPropertyNotFoundException.
                return ((string)(this["OCConnectionString"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=localhost;Initial Catalog=OC;Integrated Security=True")]
        public string OCConnectionString3
        {
            get
            {
                // Same key rule as above; this setting defaults to the same text as
                // OCConnectionString.
                return ((string)(this["OCConnectionString3"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=localhost;Initial Catalog=OC60;Integrated Security=True")]
        public string OC60ConnectionString
        {
            get
            {
                // Same key rule; the default names a different catalog from the two settings
                // above.
                return ((string)(this["OC60ConnectionString"]));
            }
        }
    }
}
