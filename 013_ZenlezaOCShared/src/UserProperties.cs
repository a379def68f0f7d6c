/*
 * Serializable in-memory implementation of IUserProperties. It holds a user name, two untyped ids
 * and a metadata list. Every shorter constructor passes null for what it omits to the
 * four-argument constructor, which always creates a metadata list, so MetaData is never null. The
 * id and name properties are plain get/set over their fields with no checks.
 */
using System;
using System.Collections.Generic;

using Zenleza.OC.Shared.Logging;


namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Holds various properties belonging to an authenticated user.
	/// </summary>
	[Serializable]
	public class UserProperties : IUserProperties
	{
		#region Private Member Variables
		private string userName;
		private object userId;
		private object alternativeId;
		/// <summary>
		/// Assigned only in the constructor and never replaced afterwards; only its contents
		/// change.
		/// </summary>
		private List<MetadataItem> metaData;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="UserProperties"/> class.
		/// </summary>
		public UserProperties()
			: this(null, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserProperties"/> class.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		public UserProperties(string userName)
			: this(userName, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserProperties"/> class.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		/// <param name="userId">The user id.</param>
		public UserProperties(string userName, object userId)
			: this(userName, userId, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserProperties"/> class.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		/// <param name="userId">The user id.</param>
		/// <param name="alternativeId">The alternative id.</param>
		public UserProperties(string userName, object userId, object alternativeId)
			: this(userName, userId, alternativeId, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserProperties"/> class.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		/// <param name="userId">The user id.</param>
		/// <param name="alternativeId">The alternative id.</param>
		/// <param name="metaData">The metadata.</param>
		public UserProperties(string userName, object userId, object alternativeId, IList<MetadataItem> metaData)
		{
			this.userName = userName;
			this.userId = userId;
			this.alternativeId = alternativeId;

			if(metaData != null)
			{
				// The given list is copied into a new one, so later adds or removes on the
				// caller's list do not affect this instance. The MetadataItem objects themselves
				// are shared, not cloned.
				this.metaData = new List<MetadataItem>(metaData);
			}
			else
			{
				// A null argument, which every shorter constructor passes, yields an empty list
				// instead of null.
				this.metaData = new List<MetadataItem>();
			}
		}
		#endregion

		#region UserProperties Class Public Properties
		/// <summary>
		/// The id/key of the user
		/// </summary>
		public object UserId
		{
			get
			{
				return userId;
			}
			set
			{
				userId = value;
			}
		}

		/// <summary>
		/// An alternative id or key of the user
		/// </summary>
		public object AlternativeId
		{
			get
			{
				return alternativeId;
			}
			set
			{
				alternativeId = value;
			}
		}

		/// <summary>
		/// The name of the user
		/// </summary>
		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				userName = value;
			}
		}

		/// <summary>
		/// User properties metadata list.
		/// </summary>
		public IList<MetadataItem> MetaData
		{
			get
			{
				// Returns the internal list itself, not a copy, so callers that add or remove
				// items change this object's metadata directly.
				return metaData;
			}
		}
		#endregion

	}
}
