/*
 * Gathers error, warning and information messages in three separate string lists, which callers
 * fill through the exposed collections. Each Has property is true once its list holds at least one
 * entry.
 */
using System.Collections.Specialized;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
    public class StatusInfo
	{
		#region Instance Variables

		/// <summary>
		/// Readonly, so each property always returns the same collection instance.
		/// </summary>
		private readonly StringCollection _errors =  new StringCollection();
		private readonly StringCollection _messages = new StringCollection();
		private readonly StringCollection _warnings = new StringCollection();
		#endregion

		#region Properties

        public StringCollection ErrorMessages
		{
			get{return _errors;}
		}
		public StringCollection WarningMessages
		{
			get{return _warnings;}
		}
		public StringCollection InformationMessages
		{
			get{return _messages;}
		}

		public bool HasErrors 
		{
			get{return _errors.Count > 0;}
		}
		public bool HasWarnings 
		{
			get{return _warnings.Count > 0;}
		}
		public bool HasMessages
		{
			get{return _messages.Count > 0;}
		}
		#endregion
	}
}
