using System;
namespace Zenleza.OC.Shared
{
	/// <summary>
	/// Serializable match rule made of an expression, a match type and a negation flag. The default
	/// is Contains on an empty expression, not negated.
	/// </summary>
	[Serializable]
	public class QueryFilter
	{
		#region constructors

		/// <summary>
		/// Initializes a new instance of the QueryFilter struct.
		/// </summary>
		public QueryFilter()
			: this(QueryFilterMatchType.Contains, string.Empty, false)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the QueryFilter struct.
		/// </summary>
		public QueryFilter(QueryFilterMatchType matchType, string matchExpression)
			: this(matchType, matchExpression, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the QueryFilter struct.
		/// </summary>
		public QueryFilter(QueryFilterMatchType matchType, string matchExpression, bool negativeMatchType)
		{
			this.matchType = matchType;
			// Stored as given, including null.
			this.matchExpression = matchExpression;
			this.negativeMatchType = negativeMatchType;
		}
		#endregion

		#region properties

		public QueryFilterMatchType MatchType
		{
			get { return matchType; }
			set { matchType = value; }
		}

		public bool NegativeMatchType
		{
			get { return negativeMatchType; }
			set { negativeMatchType = value; }
		}

		public string MatchExpression
		{
			get { return matchExpression; }
			set { matchExpression = value; }
		}

		#endregion
		#region members

		private QueryFilterMatchType matchType;
		private bool negativeMatchType;
		private string matchExpression;

		#endregion
	}
}
