/*
 * A serializable ApplicationException subtype with the usual empty, message, and
 * message-with-cause constructors.
 */
using System;

namespace Zenleza.OC.Design.Interview.Interface.Conversion.Xml
{
	[Serializable]
	public class InvalidProjectXmlException : ApplicationException
	{
		public InvalidProjectXmlException()
		{
		}

		public InvalidProjectXmlException(string message) : base(message)
		{
		}

		/// <summary>
		/// Passes the cause to the base, so it is available as InnerException.
		/// </summary>
		public InvalidProjectXmlException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
