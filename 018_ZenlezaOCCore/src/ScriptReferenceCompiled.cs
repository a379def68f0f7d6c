using System;
using System.ComponentModel;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
	/// <summary>
	/// This class represents a script which is a compiled script that can be referenced by other scripts
	/// as opposed to <see cref="ScriptReferenceUncompiled"/> that amongst contains a script which must be compiled
	/// (compilation will occur on a after-save basis).
	///
	/// The name of a script reference is the type name qualified with the assembly name
	/// </summary>
	/// <remarks>The script needs to be compiled by an external compiler before this script reference works</remarks>
	public class ScriptReferenceCompiled : ScriptReference
	{
		public ScriptReferenceCompiled(string ScriptString)
		{}

		/// <summary>
		/// [DO NOT USE!]
		/// No longer suppported. Use some other means of identifying this instance.
		/// </summary>
		/// <value>The id.</value>
		/// <remarks>No longer suppported. Use some other means of identifying this instance.</remarks>
		public override object ID
		{
			// The ID is the ToString text.
			get { return ToString(); }
		}

		/// <summary>
		/// Compiled references sort after the other kinds and compare by their text among
		/// themselves.
		/// </summary>
		public override int CompareTo(ScriptReference other)
		{
			if (!(other is ScriptReferenceCompiled))
				return 1;
			return String.Compare(ToString(), other.ToString(), StringComparison.InvariantCultureIgnoreCase);
		}

	    #region PropertyChanged
        /// <summary>
        /// Gets or sets a value indicating whether propagate this script to child elements
        /// </summary>
        [PropertyInfo("PropagateToChildren", PropertyType.DesignTime)]
        public override bool PropagateToChildren { get; set; }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Copy to a local so a concurrent unsubscribe cannot leave a null delegate between check
		/// and call.
		/// </summary>
		private void InvokePropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handlers = PropertyChanged;
			if (handlers != null)
				handlers(this, e);
		}

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
            // Every instance returns this same text, and ID returns it too.
            return "class, assembly";
		}

	    #endregion
	}
}
