/*
 * Service contract that gives read-only access to a CommandStack from the legacy framework.
 */
namespace Zenleza.OC.Design.Interview.Business.Services
{
	using WinForms = System.Windows.Forms;
	using Zenleza.OC.Design.Common.LegacyFramework;
	
	public interface ICommandStackService
	{
		CommandStack CommandStack {get;}
	}
}
