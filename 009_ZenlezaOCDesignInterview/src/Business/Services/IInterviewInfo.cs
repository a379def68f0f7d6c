/*
 * Read-only name, description and string-to-string metadata that describe an interview.
 */
using System.Collections.Generic;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	public interface IInterviewInfo
	{
		string Name { get;}
		string Description { get;}
		IDictionary<string,string> Metadata { get;}
	}
}
