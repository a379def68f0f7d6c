/*
 * Serializable severity levels with fixed values: Error 0, Warning 1, Information 2.
 */
using System;
namespace Zenleza.OC.Design.Interview.Business.Services
{
	[Serializable]
	public enum StatusFlag
	{
		Error = 0,
		Warning = 1,
		Information = 2
	}
}
