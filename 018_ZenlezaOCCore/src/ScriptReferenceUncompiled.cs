using System;
using System.ComponentModel;
using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
	/// <summary>
	/// This class represents a script which is an uncompiled script that can be referenced 
	/// by other scripts, as opposed to <see cref="ScriptReferenceCompiled"/> that amongst contains a 
	/// script that has already been compiled. Compilation will occur on a after-save basis.
	/// </summary>
	/// <remarks>Script reference name is script name (in Script Store).</remarks>
	public class ScriptReferenceUncompiled : ScriptReference
	{
		/// <summary>
		/// Name of the script in the script store.
		/// </summary>
		private string _scriptRef;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptReferenceUncompiled"/> class.
        /// </summary>
        /// <param name="scriptRef">The script reference.</param>
        /// <param name="propagateToChildren">if set to <c>true</c> [propagate to children].</param>
        /// <exception cref="System.ArgumentNullException">scriptRef</exception>
        public ScriptReferenceUncompiled(string scriptRef, bool propagateToChildren)
		{
			// Null is rejected only here. The ScriptRef setter accepts any value.
			if (scriptRef == null)
				throw new ArgumentNullException("scriptRef");

		    PropagateToChildren = propagateToChildren;
			// Trimmed only at construction: " Main " is stored as "Main". The setter keeps
			// whitespace.
			_scriptRef = scriptRef.Trim();
		}

        /// <summary>
        /// Gets or sets the script refeence.
        /// </summary>
        /// <value>The script ref.</value>
		[PropertyInfo("ScriptRef", PropertyType.DesignTime)]
		public string ScriptRef
		{
			get { return _scriptRef; }
			set
			{
				// Raises the change event on every set, even when the value is unchanged.
				_scriptRef = value;
				InvokePropertyChanged(new PropertyChangedEventArgs("ScriptRef"));
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether propagate this script to child elements
        /// </summary>
        [PropertyInfo("PropagateToChildren", PropertyType.DesignTime)]
        public override bool PropagateToChildren { get; set; }

		/// <summary>
		/// [DO NOT USE!]
		/// No longer suppported. Use ScriptRef instead;
		/// </summary>
		/// <value>The id.</value>
		/// <remarks>No longer suppported. Use ScriptRef instead;</remarks>
		public override object ID
		{
			get { return ScriptRef; }
		}

		/// <summary>
		/// Compares the current instance with another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>
		/// A 32-bit signed integer that indicates the relative order of the objects being compared.
		/// The return value has these meanings: Value Meaning Less than zero
		/// This instance precedes <paramref name="other" /> in the sort order.
		/// Zero This instance occurs in the same position in the sort order as <paramref name="other" />. Greater than zero This instance follows <paramref name="other" /> in the sort order.
		/// </returns>
		public override int CompareTo(ScriptReference other)
		{
			// Any other reference type, or null (since "is" fails on null), gives -1, so this
			// instance sorts first.
			if (!(other is ScriptReferenceUncompiled))
				return -1;

            // Case is ignored, so "main" and "Main" compare as 0.
            return String.Compare(ScriptRef, ((ScriptReferenceUncompiled)other).ScriptRef, StringComparison.InvariantCultureIgnoreCase);
		}

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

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
			// Same value as ID, so sorting, display and identification all use the script name.
			return ScriptRef;
		}
	}
}
