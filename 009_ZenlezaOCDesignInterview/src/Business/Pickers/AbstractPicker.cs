/*
 * Turns an array name into one of two pickers and pairs each picker with the other's array.
 * CreatePicker compares the name without regard to case: "CityArray" gives a CityCodePicker,
 * "ZipArray" gives a ZipCodePicker, and any other name gives null. Each concrete picker reports
 * its own array as PickerName and the other picker's array as MapName. It also holds an optional
 * IElement in Map, and Clone passes that same Map to a new picker of the same type.
 */
using System;
using Zenleza.OC.Design.Interview.Business.Services;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Pickers
{
	#region Abstract
	[Serializable]
	public abstract class AbstractPicker : IPicker, ICloneable
	{
		public AbstractPicker()
		{
			_map = null;
		}
		public AbstractPicker(IElement map)
		{
			_map = map;
		}

		#region IPicker Members

		private IElement _map;
		public IElement Map
		{
			get {return _map;}
			set {_map = value;}
		}

		/// <summary>
		/// Example: "cityarray" matches "CityArray" without regard to case and yields a
		/// CityCodePicker. A null or unrecognised name falls through both comparisons and yields
		/// null, so callers must check the result.
		/// </summary>
		public static IPicker CreatePicker(string name)
		{
			if (String.Compare(name, "CityArray", true) == 0)
			{
				return new CityCodePicker();
			}
			if (String.Compare(name, "ZipArray", true) == 0)
			{
				return new ZipCodePicker();
			}
			return null;
		}

		public abstract string PickerName {get;}
		public abstract string MapName {get;}

	    #endregion

		#region ICloneable Members

		public abstract object Clone();

		#endregion
	}
	#endregion

	[Serializable]
	public class CityCodePicker : AbstractPicker
	{
		public CityCodePicker()
		{}
		public CityCodePicker(IElement map)
			:base(map)
		{}

		#region AbstractPicker Members

		private const string MAP_NAME = "ZipArray";
		public override string MapName
		{
			get {return MAP_NAME;}
		}

		#endregion

		#region IPicker Members

		private const string PICKER_NAME = "CityArray";
		public override string PickerName
		{
			get {return PICKER_NAME;}
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{return new CityCodePicker(Map);}

		#endregion
	}

	[Serializable]
	public class ZipCodePicker : AbstractPicker
	{
		public ZipCodePicker()
		{}
		public ZipCodePicker(IElement map)
			:base(map)
		{}

		#region AbstractPicker Members

		private const string MAP_NAME = "CityArray";
		public override string MapName
		{
			get
			{
				return MAP_NAME;
			}
		}

		#endregion

		#region IPicker Members

		private const string PICKER_NAME = "ZipArray";
		public override string PickerName
		{
			get
			{return PICKER_NAME;}
		}

		#endregion

		#region ICloneable Members
		public override object Clone()
		{
			return new ZipCodePicker(Map);
		}

		#endregion
	}
}
