using System;

using Zenleza.OC.OCMS.Localization;

namespace Zenleza.OC.OCMS.WorkflowEditor {
	/// <summary>
	/// The login exception.
	/// </summary>
	public class LoginException: Exception
	{
		/// <summary>
		/// The code is kept apart from the message. The message is the localized err_login_error
		/// format with this code as its argument.
		/// </summary>
		private readonly int _errorCode;

		/// <summary>
		/// Get the error code for the exception.
		/// </summary>
		public int ErrorCode
		{
			get {return _errorCode;}
		}

		/// <summary>
		/// Constructs a new login exception with the specified code.
		/// </summary>
		/// <param name="errorCode">
		/// The error code for this exception.
		/// </param>
		public LoginException(int errorCode): base (string.Format(ResourceFacade.Instance.GetMessage("err_login_error"), errorCode))
		{
			_errorCode = errorCode;
		}
	}
}
