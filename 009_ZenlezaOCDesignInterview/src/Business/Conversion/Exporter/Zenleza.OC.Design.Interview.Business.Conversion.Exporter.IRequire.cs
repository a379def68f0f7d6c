using System;
using System.Collections.Generic;
namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter
{
	/// <summary>
	/// This interface is implemented by object which must always export with a specific id.
	/// </summary>
	internal interface IRequire
	{
		/// <summary>
		/// Uid, UniqueId and the predecessor list are exported as given, so an implementer must
		/// hold them stable across exports.
		/// </summary>
		int Uid { get; set; }
		Guid UniqueId { get; set; }
		List<string> Predecessor { get; set; }
	}
}
