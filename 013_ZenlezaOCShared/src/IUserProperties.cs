/*
 * Defines what an authenticated user record exposes: two untyped identifiers, a user name and a
 * metadata list. UserProperties implements it.
 */
using System.Collections.Generic;

using Zenleza.OC.Shared.Logging;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Holds various properties belonging to an authenticated user.
	/// </summary>
    public interface IUserProperties
    {
		/// <summary>
		/// The id/key of the user
		/// </summary>
		object UserId
		{
			get;
			set;
		}

		/// <summary>
		/// An alternative id or key of the user
		/// </summary>
		object AlternativeId
		{
			get;
			set;
		}

		/// <summary>
		/// The name of the user
		/// </summary>
		string UserName
		{
			get;
			set;
		}

		/// <summary>
		/// User properties metadata list.
		/// </summary>
		IList<MetadataItem> MetaData
		{
			// There is no setter, so callers change metadata by editing the returned list, not by
			// replacing it.
			get;
		}
    }
}
