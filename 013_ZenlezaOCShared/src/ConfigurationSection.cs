/*
 * Maps a custom configuration section onto typed elements: server parameters as name/value pairs,
 * plugins with their assembly location and a nested tree of setting clusters, and a StructureMap
 * container built from a raw XML block. Plugin elements can copy their tree into the Windows
 * registry. A plugin becomes a subkey under a caller's base key, each cluster becomes a nested
 * subkey, and each setting becomes a string value. The registryHelper existence checks make sure
 * keys and values that are already present are never overwritten. StructureMapConfigurationElement
 * keeps the XML it captured during deserialization and builds its container only when first asked.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using StructureMap;

namespace Zenleza.OC.Shared
{
  [ConfigurationCollection(
      typeof(ServerParameterElement),
      AddItemName = "Parameter")]
  public class ServerParameterElementCollection : ConfigurationElementCollection
  {
    /// <summary>
    /// Looks a parameter up by its name, which is the collection key; BaseGet returns null when no
    /// element has that key.
    /// </summary>
    public ServerParameterElement this[
        object key]
    {
      get
      {
        return (ServerParameterElement)BaseGet(key);
      }
    }

    protected override ConfigurationElement
        CreateNewElement()
    {
      return new ServerParameterElement();
    }

    protected override object GetElementKey(
        ConfigurationElement element)
    {
      return ((ServerParameterElement)element).Name;
    }

    /// <summary>
    /// Copies every parameter into a new dictionary keyed by name, in collection order;
    /// Dictionary.Add throws if two elements ever share a name.
    /// </summary>
    public IDictionary<string, string> ToDictionary()
    {
      Dictionary<string, string> dict = 
          new Dictionary<string, string>();

      foreach (ServerParameterElement el in this)
      {
        dict.Add(el.Name, el.Value);
      }

      return dict;
    }
  }

  /// <summary>
  /// One configured parameter; both attributes are required, and name is the key the collection
  /// uses through GetElementKey.
  /// </summary>
  public class ServerParameterElement : ConfigurationElement
  {
    [ConfigurationProperty("name",
        IsRequired = true, 
        IsKey = true)]
    public string Name
    {
      get { return (string)base["name"]; }
    }

    [ConfigurationProperty("value", 
        IsRequired = true)]
    public string Value
    {
      get { return (string)base["value"]; }
    }
  }

  [ConfigurationCollection(
      typeof(PluginElement),
      AddItemName = "Plugin")]
  public class PluginElementCollection : ConfigurationElementCollection
  {
    public PluginElement this[object key]
    {
      get { return (PluginElement)BaseGet(key); }
      
      // The setter ignores the key it is given and adds the element under its own Name, as
      // GetElementKey reports it.
      set { BaseAdd(value);}
    }

    protected override ConfigurationElement
        CreateNewElement()
    {
      return new PluginElement();
    }

    protected override object GetElementKey(ConfigurationElement element)
    {
      return ((PluginElement)element).Name;
    }
  }

  public class PluginElement : ConfigurationElement
  {
    [ConfigurationProperty("name",
        IsRequired = true,
        IsKey = true)]
    public string Name
    {
      get { return (string)this["name"]; }
      set { this["name"] = value; }
    }

    /// <summary>
    /// Optional flag that reads false when the attribute is absent.
    /// </summary>
    [ConfigurationProperty("suppressLoadExceptions",
        IsRequired = false, DefaultValue = false)]
    public bool SuppressLoadExceptions
    {
      get { return (bool)this["suppressLoadExceptions"]; }
      set { this["suppressLoadExceptions"] = value; }
    }

    [ConfigurationProperty("assemblyFile", 
        IsRequired = true)]
    public string AssemblyFile
    {
      get { return (string)this["assemblyFile"]; }
      set { this["assemblyFile"] = value;}
    }

    [ConfigurationProperty("assemblyDir", 
        IsRequired = true)]
    public string AssemblyDir
    {
      get { return (string)this["assemblyDir"]; }
      set { this["assemblyDir"] = value; }
    }

    /// <summary>
    /// Root of this plugin's settings tree, holding the plugin's direct settings and any nested
    /// clusters; ToRegistryKey walks it.
    /// </summary>
    [ConfigurationProperty("SettingsCluster", 
        IsRequired = false)]
    public PluginConfigurationElement SettingsCluster
    {
      get { return (PluginConfigurationElement)this["SettingsCluster"]; }
    }

    /// <summary>
    /// Writes the plugin's settings under baseKey and returns a handle to the plugin's subkey.
    /// </summary>
    public Microsoft.Win32.RegistryKey ToRegistryKey(
        Microsoft.Win32.RegistryKey baseKey)
    {

      string pluginKeyName = this.Name;

      // Only a missing subkey is populated. If a subkey with the plugin's name already exists,
      // none of its settings or clusters are written again, so existing registry contents take
      // precedence over the configuration.
      if (!registryHelper.RegistryKeyHasSubkey(baseKey, pluginKeyName))
      {
        Microsoft.Win32.RegistryKey pluginKey =
            baseKey.CreateSubKey(pluginKeyName);

        // Direct settings become string values on the plugin key, and each cluster then recurses
        // into its own subkey.
        foreach (PluginSettingElement pluginSetting
            in this.SettingsCluster.Settings)
        {
          pluginSetting.ToRegistryValue(pluginKey);
        }

        foreach (PluginConfigurationElement pluginSettingCluster
            in this.SettingsCluster.SettingsClusters)
        {
          pluginSettingCluster.ToRegistryKey(pluginKey);
        }
      }

      // Reopens the subkey whether it was just created or already existed; OpenSubKey called with
      // only a name gives a read-only handle.
      return baseKey.OpenSubKey(pluginKeyName);
    }

  }

  [ConfigurationCollection(
      typeof(PluginConfigurationElement),
     AddItemName = "SettingsCluster")]
  public class PluginConfigurationElementCollection
      : ConfigurationElementCollection
  {
    public PluginConfigurationElement this[object key]
    {
      get { return (PluginConfigurationElement)BaseGet(key); }
    }

    protected override ConfigurationElement
        CreateNewElement()
    {
      return new PluginConfigurationElement();
    }

    protected override object GetElementKey(ConfigurationElement element)
    {
      return ((PluginConfigurationElement)element).Name;
    }
  }

  /// <summary>
  /// A named group of settings and sub-clusters; the name defaults to "root" and serves both as the
  /// key in its parent collection and as its registry subkey name.
  /// </summary>
  public class PluginConfigurationElement : ConfigurationElement
  {
    [ConfigurationProperty("name",
        IsRequired = false,
        IsKey = true,
        DefaultValue = "root")]
    public string Name
    {
      get { return (string)this["name"]; }
    }

    [ConfigurationProperty("Settings")]
    public PluginSettingElementCollection Settings
    {
      get { return (PluginSettingElementCollection)this["Settings"]; }
    }

    [ConfigurationProperty("SettingsClusters")]
    public PluginConfigurationElementCollection SettingsClusters
    {
      get
      {
        return (PluginConfigurationElementCollection)
            this["SettingsClusters"];
      }
    }

    /// <summary>
    /// Follows the same create-only-if-missing rule as the plugin, recursing through nested
    /// clusters, so an existing cluster subkey is left as it is.
    /// </summary>
    internal Microsoft.Win32.RegistryKey ToRegistryKey(
        Microsoft.Win32.RegistryKey pluginKey)
    {
      string settingsClusterKeyName = this.Name;

      if (!registryHelper.RegistryKeyHasSubkey(
          pluginKey, settingsClusterKeyName))
      {
        Microsoft.Win32.RegistryKey settingsClusterKey =
            pluginKey.CreateSubKey(settingsClusterKeyName);

        foreach (PluginSettingElement pluginSetting
            in this.Settings)
        {
          pluginSetting.ToRegistryValue(settingsClusterKey);
        }

        foreach (PluginConfigurationElement pluginSettingCluster
            in this.SettingsClusters)
        {
          pluginSettingCluster.ToRegistryKey(settingsClusterKey);
        }

        // When the key was just created, the writable handle from CreateSubKey is returned;
        // otherwise the existing key is opened read-only below.
        return settingsClusterKey;
      }

      return pluginKey.OpenSubKey(settingsClusterKeyName);
    }
  }


  [ConfigurationCollection(
      typeof(PluginSettingElement),
      AddItemName = "Setting")]
  public class PluginSettingElementCollection
      : ConfigurationElementCollection
  {
    public PluginSettingElement this[object key]
    {
      get { return (PluginSettingElement)BaseGet(key); }
    }

    protected override ConfigurationElement
        CreateNewElement()
    {
      return new PluginSettingElement();
    }

    protected override object GetElementKey(ConfigurationElement element)
    {
      return ((PluginSettingElement)element).Name;
    }
  }

  public class PluginSettingElement : ConfigurationElement
  {
    [ConfigurationProperty("name",
        IsKey = true,
        IsRequired = true)]
    public string Name
    {
      get { return (string)this["name"]; }
    }

    [ConfigurationProperty("value", 
        IsRequired = true)]
    public string Value
    {
      get { return (string)this["value"]; }
    }

    /// <summary>
    /// Stores this setting as a string value named after the setting, but only if no value with
    /// that name exists, then returns whatever the key now holds, so a pre-existing registry value
    /// is returned unchanged.
    /// </summary>
    internal object ToRegistryValue(Microsoft.Win32.RegistryKey pluginKey)
    {
      string settingsKeyName = this.Name;

      if (!registryHelper.RegistryKeyHasValueByName(
          pluginKey, settingsKeyName))
      {
        pluginKey.SetValue(this.Name, this.Value);
      }

      return pluginKey.GetValue(settingsKeyName);
    }
  }

  public class StructureMapConfigurationElement : ConfigurationElement
  {
    /// <summary>
    /// Lock object that guards the one-time creation of the container.
    /// </summary>
    private readonly object _xmlDocumentSyncRoot = new object();

    private Container _container;
    private XmlDocument _xmlDocument;

    /// <summary>
    /// Called by the configuration system; instead of letting the base class parse attributes, it
    /// captures the whole element, start tag included, as a standalone XmlDocument, so any
    /// StructureMap markup inside is accepted.
    /// </summary>
    protected override void DeserializeElement(
        XmlReader reader, bool serializeCollectionKey)
    {
      if (reader == null)
      {
        throw new System.ArgumentNullException("reader");
      }

      if (!reader.IsStartElement())
      {
        throw new System.ArgumentException(
            "XmlReader must be placed at a start element.", "reader");
      }

      this._xmlDocument = new XmlDocument();
      // ReadOuterXml consumes the element and all its children from the reader.
      this._xmlDocument.LoadXml(reader.ReadOuterXml());
    }

    /// <summary>
    /// Builds the container once with double-checked locking. The unlocked test skips the lock
    /// after creation, and the second test inside the lock stops two threads that both saw null
    /// from each building a container. If no XML was deserialized, an empty container is returned.
    /// </summary>
    public Container GetContainer()
    {
      if (this._container == null)
      {
        lock (this._xmlDocumentSyncRoot)
        {
          if (this._container == null)
          {
            this._container = (this._xmlDocument == null)
                ? new Container()
                : new Container(x => x.AddConfigurationFromNode(
                    this._xmlDocument.DocumentElement));
          }
        }
      }

      return this._container;
    }
  }

  /// <summary>
  /// Existence tests used by the registry writers; each scans the key's name list with exact string
  /// equality and returns false when the list is empty.
  /// </summary>
  class registryHelper
  {
    public static bool RegistryKeyHasValueByName(
        Microsoft.Win32.RegistryKey key,
        string valueName)
    {
      foreach (string checkValueName in key.GetValueNames())
      {
        if (checkValueName == valueName)
          return true;
      }

      return false;
    }

    public static bool RegistryKeyHasSubkey(
      Microsoft.Win32.RegistryKey key,
      string subKeyName)
    {
      foreach (string checkKeyName in key.GetSubKeyNames())
      {
        if (checkKeyName == subKeyName)
          return true;
      }

      return false;
    }
  }
}
