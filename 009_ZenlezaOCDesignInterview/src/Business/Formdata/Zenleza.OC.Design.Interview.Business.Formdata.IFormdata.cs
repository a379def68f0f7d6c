/*
 * Exposes a form data item's name, type and data as read-only strings.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
	public interface IFormdata
	{
		string Name { get; }
		string Type { get; }
		string Data { get; }
	}
}
