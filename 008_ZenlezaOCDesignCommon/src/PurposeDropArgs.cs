using System.Collections.Specialized;

namespace Zenleza.OC.Design.Common
{
	/// <summary>
    /// Provides automation parameters when dropping an Purpose to a rule editor control.
	/// </summary>
	public class PurposeDropArgs
	{
		/// <summary>
		/// The caller's collection is stored by reference, so later changes to it show through
		/// PurposeNames.
		/// </summary>
		private readonly StringCollection _names;
		private readonly string _operator;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public PurposeDropArgs(StringCollection purposeName, string operatorName)
		{
			this._names = purposeName;
			this._operator = operatorName;
		}
		

		/// <summary>
		/// Gets the operator name. Can be any of
		/// <list type="bullet">
		/// <item>And</item>
		/// <item>Or</item>
		/// </list>
		/// </summary>
		public string OperatorName
		{
			get { return this._operator; }
		}

		/// <summary>
		/// Gets the purpose names being dropped, exactly as passed to the constructor.
		/// </summary>
		public StringCollection PurposeNames
		{
			get { return this._names; }
		}
	}
}
