/*
 * Keeps a string-to-string dictionary that can also be read or replaced as an XML document,
 * holding at least one current form and building the other on demand. Setting Source drops the
 * dictionary, and the first member that reads entries parses the XML through OurDictionary and
 * ToDict. Each mutating member calls Dirty to drop the cached XML, so the next Source read
 * rebuilds it with ToXml. Parsing accepts string-array and int-array entries, but writing emits
 * only plain string entries.
 */
namespace Zenleza.OC.Shared.Util {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Xml;

  public class XmlDictionary : IDictionary<string, string> {
    private Dictionary<string, string> _innerDictionary;
    /// <summary>
    /// Null means the XML must be regenerated from _innerDictionary.
    /// </summary>
    private string _xml;

	  public XmlDictionary() {
      _innerDictionary = new Dictionary<string, string>();
      _xml = null;
    }

    public XmlDictionary(string sourceXml) {
      this.Source = sourceXml;
    }

    public string Source {
      // Returns null when both forms are null, for example after Source was set to null and no
      // entry has been read since.
      get { if (_xml == null) { this.ToXml(); } return _xml; }
      set {
        // Parsing is deferred, and the old entries are discarded rather than merged.
        _innerDictionary = null;
        _xml = value;
      }
    }

    private IDictionary<string, string> OurDictionary {
      get { if (_innerDictionary == null) { this.ToDict(); } return _innerDictionary; }
    }


    private void ToXml() {
      // A null dictionary means it was never parsed from the current _xml, so that XML is still
      // current and is left as is.
      if (_innerDictionary == null) { return; }

      StringWriter sw = new StringWriter();
      using (XmlTextWriter xw = new XmlTextWriter(sw) { Namespaces = true }) {
        xw.WriteStartElement("dict");
        // Each pair becomes an entry element that declares the schema and xsi prefixes and carries
        // key and type attributes, with the value as text; for example, key "a" and value "1" give
        // an entry with key="a", type="System.String" and content 1.
        foreach (var kvp in OurDictionary) {
          xw.WriteStartElement("entry");
          xw.WriteStartAttribute("xmlns", "schema", "http://www.w3.org/2000/xmlns/");
          xw.WriteString("http://www.w3.org/2001/XMLSchema");
          xw.WriteEndAttribute();
          xw.WriteStartAttribute("xmlns", "xsi", "http://www.w3.org/2000/xmlns/");
          xw.WriteString("http://www.w3.org/2001/XMLSchema-instance");
          xw.WriteEndAttribute();
          xw.WriteStartAttribute("key", "");
          xw.WriteString(kvp.Key);
          xw.WriteEndAttribute();
          xw.WriteStartAttribute("type", "");
          xw.WriteString(typeof(string).FullName);
          xw.WriteEndAttribute();
          xw.WriteString(kvp.Value);
          xw.WriteEndElement();
        }
        xw.WriteEndElement();
        xw.Flush();
      }

      this._xml = sw.ToString();
    }

    private void ToDict() {
      // Starts from an empty dictionary, so null or empty XML parses to zero entries.
      _innerDictionary = new Dictionary<string, string>();
      if (string.IsNullOrEmpty(_xml)) { return; }

      TextReader sr = new StringReader(_xml);
      XmlTextReader xr = new XmlTextReader(sr) { XmlResolver = null };

      xr.ReadStartElement("dict");

      while (xr.NodeType == XmlNodeType.Element) {
        // Attributes are read while the reader still sits on the entry's start tag, before
        // ReadStartElement moves past it.
        string key = xr.GetAttribute("key");
        string type = xr.GetAttribute("type");
        if (xr.IsStartElement("entry")) {
          xr.ReadStartElement("entry");
          // Array entries are flattened to comma-joined text, so items x and y give "x,y"; Add
          // throws if the key is already present.
          if (!string.IsNullOrEmpty(type) && Type.GetType(type) == typeof(string[])) {
            string arrayValue = string.Empty;
            xr.ReadStartElement("ArrayOfString");

            while (xr.Name == "string") {
              arrayValue += xr.ReadString();
              xr.ReadEndElement();
              if (xr.Name == "string") { arrayValue += ","; }
            }
            _innerDictionary.Add(key, arrayValue);
            xr.ReadEndElement();
          }
          else if (!string.IsNullOrEmpty(type) && Type.GetType(type) == typeof(int[])) {
            string arrayValue = string.Empty;
            xr.ReadStartElement("ArrayOfInt");

            while (xr.Name == "int") {
              arrayValue += xr.ReadString();
              xr.ReadEndElement();
              if (xr.Name == "int") { arrayValue += ","; }
            }
            _innerDictionary.Add(key, arrayValue);
            xr.ReadEndElement();
          }
          else {
            // Plain entries use the indexer, so a repeated key keeps its last value.
            if (xr.HasValue) {
              string sValue = xr.ReadString();
              _innerDictionary[key] = sValue;
            }
            else {
              // Content that has no value maps to an empty string.
              _innerDictionary[key] = string.Empty;
              continue;
            }

          }
        }
        else {
          // Elements other than entry are skipped whole, including their children.
          xr.Skip();
        }
        xr.ReadEndElement();

      }
      xr.Close();
    }

    private void Dirty() {
      _xml = null;
    }

    #region IDictionary<string,string> Members

    public int Count {
      get { return OurDictionary.Count; }
    }

    public bool IsReadOnly {
      get { return false; }
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
      return OurDictionary.GetEnumerator();
    }

    public bool TryGetValue(string key, out string value) {
      return OurDictionary.TryGetValue(key, out value);
    }

    public string this[string key] {
      get { return OurDictionary[key]; }
      // The write goes through OurDictionary, so any pending XML is parsed first and the cached
      // XML is then dropped.
      set { OurDictionary[key] = value; Dirty(); }
    }

    public ICollection<string> Keys {
      get { return OurDictionary.Keys; }
    }

    public ICollection<string> Values {
      get { return OurDictionary.Values; }
    }

    public bool Remove(string key) {
      // The cached XML is dropped even when nothing was removed.
      bool ret = OurDictionary.Remove(key); Dirty(); return ret;
    }
    #endregion

    #region ICollection<KeyValuePair<string,string>> Members

    public void Add(KeyValuePair<string, string> item) {
      OurDictionary.Add(item); Dirty();
    }

    public void Clear() {
      OurDictionary.Clear(); Dirty();
    }

    public bool Contains(KeyValuePair<string, string> item) {
      return OurDictionary.Contains(item);
    }

    public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex) {
      OurDictionary.CopyTo(array, arrayIndex);
    }

    public bool Remove(KeyValuePair<string, string> item) {
      bool ret = OurDictionary.Remove(item); Dirty(); return ret;
    }



    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator() {
      return this.GetEnumerator();
    }

    #endregion

    #region IDictionary<string,string> Members


    public bool ContainsKey(string key) {
      return OurDictionary.ContainsKey(key);
    }

    public void Add(string key, string value) {
      OurDictionary.Add(key, value); Dirty();
    }

    #endregion
  }
}
