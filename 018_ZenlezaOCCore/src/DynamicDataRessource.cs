/*
 * Data resource that keeps its serialized form as a cache. Data returns the stored string or
 * regenerates it from the dictionary with XmlDictionaryConvert.ToXml, and Changed clears it after
 * each edit.
 */
using System.Collections.Generic;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core
{
    public class DynamicDataRessource : DataRessource
    {
        private string _data;

        public DynamicDataRessource(IDictionary<string, string> source)
            : base(source)
        {
        }

        public DynamicDataRessource(string data)
        {
            _data = data;
        }

        public DynamicDataRessource()
        {
        }

        public override string Data
        {
            get { return _data ?? (_data = XmlDictionaryConvert.ToXml(InnerDictionary)); }
        }

        protected override void Changed()
        {
            _data = null;
        }
    }
}
