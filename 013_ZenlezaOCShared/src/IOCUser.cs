namespace Zenleza.OC.Shared
{
    using System.Collections;
    using System.Collections.Generic;
    /// <summary>
    /// Describes a user of the system.
    /// </summary>
	public interface IOCUser: IEntity
	{
		/// <summary>
		/// Initializes the object.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="loginID"></param>
		/// <param name="variablesXml"></param>
		void Init(long? id, string loginID, string variablesXml);

		/// <summary>
		/// The user's login id
		/// </summary>
		string LoginID { get; }

		/// <summary>
		/// Vars associated with the User
		/// </summary>
		IDictionary<string, string> Variables { get; }

		/// <summary>
		/// Returns the XML snippet of the vars of the user.		
		/// </summary>
		string VariablesXml { get; }
	}
}
