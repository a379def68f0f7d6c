/*
 * Thrown for an invalid project variable, with a resource title and a resource description
 * formatted with the variable name and the reason.
 */
namespace Zenleza.OC.Design.Common.Exceptions
{
	[System.Serializable]
	public class InvalidProjectVariableException : Zenleza.OC.Design.Common.Exceptions.OcmsFriendlyException
	{
		public InvalidProjectVariableException(string projectVariable, string reason) : 
				base(Zenleza.OC.Design.Common.Properties.Resources.InvalidProjectVariableTitle, string.Format(Zenleza.OC.Design.Common.Properties.Resources.InvalidProjectVariableDescription, projectVariable, reason))
		{
		}
	}
}
