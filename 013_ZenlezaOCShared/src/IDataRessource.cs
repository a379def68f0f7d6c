using System.Collections;
using System.Collections.Generic;
namespace Zenleza.OC.Shared
{    
    using System;
    /// <summary>
    /// Base class for objects with data, usually an XML string.
    /// </summary>
    public interface IDataRessource: IDictionary<string, string>
    {
		/// <summary>
		/// The raw XML string
		/// </summary>
		string Data {get;}

		/// <summary>
		/// OnChange event.
		/// </summary>
		event EventHandler OnChange;
    }    
}
