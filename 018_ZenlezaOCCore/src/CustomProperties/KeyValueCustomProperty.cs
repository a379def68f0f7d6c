using System;
using System.Xml;

namespace Zenleza.OC.Core.CustomProperties
{
    /// <summary>
    /// A customproperty element that also carries a "key" attribute, so several entries with the
    /// same name can be told apart.
    /// </summary>
    [Serializable]
    public class KeyValueCustomProperty : CustomProperty
    {
        public KeyValueCustomProperty(XmlNode content)
            : base(content)
        {
        }

        /// <summary>
        /// Creates a detached element, to be copied into a collection with AddByValue.
        /// </summary>
        public KeyValueCustomProperty(string name, string key, string value)
        {
            Name = name;
            Key = key;
            Value = value;
        }

        public string Key
        {
            get { return GetAttribute("key"); }
            set { SetAttribute("key", value); }
        }
    }
}
