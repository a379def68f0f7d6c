/*
 * Holds one style read from a stylesheet: its class name, the cleaned rule body, and optional
 * metadata such as description, friendly name, category, element list and whether to hide the
 * body. StylesFacade fills these from regex matches and metadata XML, and ToString builds its
 * display text.
 */
using System;
using System.Collections;

namespace Zenleza.OC.OCMS.InterviewEditor.Facades
{
	/// <summary>
	/// A class representing a style, pulled in from a CSS file
	/// </summary>
	public class Style
    {
        #region private instance definitions
        private string           _name = string.Empty;
		private string           _implementation = string.Empty;
		private string           _description = String.Empty;
		private string           _friendlyName = String.Empty;
		private string           _category = String.Empty;
		/// <summary>
		/// True means Elements lists where the style applies; metadata starting with "not " sets it
		/// false.
		/// </summary>
		private bool             _elementListIsInclusive = true;
		private IList            _elements;
		private bool           _hideImplementation;
        #endregion

        

	
	public string Name 
		{
			get { return _name;}
			set { _name = value;}
		}
		
		public string Implementation 
		{
			get { return _implementation;}
			// Flattens the rule body to one line by dropping line breaks and both braces, trimming
			// the ends, then turning each double space into one in a single pass, so "{ color:red;
			// }" is stored as "color:red;".
			set { _implementation = value.Replace(Environment.NewLine, "").Replace("{","").Replace("}","").Trim().Replace("  "," "); }
		}
		
		public string Description 
		{
			get { return this._description;}
			set { this._description = value;}
		}
		
		public string FriendlyName 
		{
			get { return this._friendlyName;}
			set { this._friendlyName = value;}
		}
		
		public string Category 
		{
			get { return this._category;}
			set { this._category = value;}
		}
		
		public IList Elements 
		{
			get { return this._elements;}
			set { this._elements = value;}
		}
		
		public bool ElementListIsInclusive 
		{
			get { return this._elementListIsInclusive;}
			set { this._elementListIsInclusive = value;}
		}
		
		public bool HideImplementation
		{
			get { return this._hideImplementation;}
			set { this._hideImplementation = value;}
		}

		#region overrides

		public override string ToString()
		{
			// Uses FriendlyName, or Name when that is empty, adds the description in brackets if
			// any, then the body in braces unless hidden; Name "Head1", Description "a header",
			// body "color:red;" gives "Head1 (a header) {color:red;}".
			string toShow;
			if (this.FriendlyName == string.Empty)
			{
				toShow = this.Name;
			}
			else
			{
				toShow = this.FriendlyName;
			}
			if (this.Description != string.Empty)
			{
				toShow = toShow + " (" + this.Description + ")";
			}
			if (!this.HideImplementation)
			{
				toShow = toShow + " {" + this.Implementation + "}";
			}
			return toShow;
		}
        #endregion
    }
}
