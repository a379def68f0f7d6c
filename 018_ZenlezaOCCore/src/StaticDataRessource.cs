/*
 * Data resource whose Data text is built lazily from the inner dictionary as XML and cached until
 * the content changes.
 */
using System.Collections.Generic;

using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Core
{
	public class StaticDataRessource : DataRessource
	{
		private string _data;

		public StaticDataRessource()
		{ }

		/// <summary>
		/// Seeds the cached text directly; the inner dictionary is left as the base class creates
		/// it.
		/// </summary>
		public StaticDataRessource(string data)
		{
			_data = data;
		}

		public StaticDataRessource(IDictionary<string, string> source)
			: base(source)
		{
		}

		public override string Data
		{
			get
			{
				if (_data == null)
				{
					// Serializes only when the cache is empty, and later reads return the same
					// string until Changed clears it.
					_data = XmlDictionaryConvert.ToXml(InnerDictionary);
				}

				return _data;
			}
		}

		protected override void Changed()
		{
			// Reset data
			_data = null;
		}
	}
}
