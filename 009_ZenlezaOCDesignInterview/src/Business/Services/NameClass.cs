/*
 * Abstract serializable base holding a single name, empty rather than null by default, which
 * ToString returns unchanged.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    [Serializable]
	public abstract class NameClass
	{
		private string _name;

        protected NameClass()
		{
			_name = "";
		}

		protected NameClass(string name)
		{
			this._name = name;
		}

		public virtual string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
