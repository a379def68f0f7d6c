namespace Zenleza.OC.Shared.ProjectSearcher
{
	#region Using directives.


	#endregion

	#region OperatorTypes
	/// <summary>
	/// The supported logical operators
	/// </summary>
	public enum OperatorTypes
	{
		/// <summary>
		/// Logical operator AND
		/// </summary>
		AND,

		/// <summary>
		/// Logical operator OR
		/// </summary>
		OR,

		/// <summary>
		/// Logical operator NOT
		/// </summary>
		NOT
	}
	#endregion

	#region FactorTypes
	/// <summary>
	/// Types of factors
	/// </summary>
	public enum FactorTypes
	{
		/// <summary>
		/// Quoted string
		/// </summary>
		QuotedConstant,

		/// <summary>
		/// Unquoted string
		/// </summary>
		UnquotedConstant,

		/// <summary>
		/// The name of a column in the project space database table.
		/// </summary>
		Column,

		/// <summary>
		/// The name of a project variable
		/// </summary>
		FastVariable
	}
	#endregion

	#region FactorComparerTypes
	/// <summary>
	/// Summary description for FactorComparerTypes.
	/// </summary>
	public enum FactorComparerTypes
	{
		/// <summary>
		/// Specifies equals comparison
		/// </summary>
		EQUALS,

		/// <summary>
		/// Specifies the use of SQL LIKE within the comparison (permits '%' char)
		/// </summary>
		LIKE
	}
	#endregion
}
