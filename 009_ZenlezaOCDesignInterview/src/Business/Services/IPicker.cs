/*
 * Cloneable picker bound to an IElement through Map, exposing read-only picker and map names.
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Services
{
	using System.Windows.Forms;
	using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

	public interface IPicker: ICloneable
	{
		IElement Map
		{
			get;
			set;
		}
		string PickerName
		{
			get;
		}
		string MapName
		{
			get;
		}
	}
}
