/*
 * Tracks the objects selected in a tree through a primary selection, a count, a change event and
 * membership checks, and replaces the selection with or without a selection type.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace Zenleza.OC.Design.Common {
	/// <summary>
	/// Provides access to the selection in a tree.
	/// </summary>
	public interface ITreeSelectionService {
		object PrimarySelection { get; }
		int SelectionCount { get; }

		event EventHandler SelectionChanged;

		ICollection GetSelectedComponents();
		bool GetComponentSelected( object component );
		void SetSelectedComponents( ICollection components , SelectionTypes selectionType );
		void SetSelectedComponents( ICollection components );
	}
}
