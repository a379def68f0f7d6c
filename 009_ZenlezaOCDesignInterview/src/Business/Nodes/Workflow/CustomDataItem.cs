using System;

namespace Zenleza.OC.Design.Interview.Business.Nodes.Workflow
{
    /// <summary>
    /// One key/value pair of a node's custom data. Two items are equal when key and value are.
    /// </summary>
    [Serializable]
    public class CustomDataItem
    {
        public CustomDataItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as CustomDataItem;
            return other != null && other.Key == Key && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return (Key ?? string.Empty).GetHashCode() ^ (Value ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return Key;
        }
    }
}
