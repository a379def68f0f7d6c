/*
 * Holds an ordered, read-only list of toolbars and raises CollectionChanged with the action, the
 * toolbar and its list position after each Add and after each Remove that finds the toolbar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.LegacyFramework;

namespace Zenleza.OC.Design.Common.LegacyFramework
{
	public class ToolBarCollection : System.Collections.ReadOnlyCollectionBase
	{
		#region Events
		/// <summary>
		/// Adds the toolbar's list index to the standard change arguments, so handlers know which
		/// position changed.
		/// </summary>
		public class ToolBarCollectionChangedEventArgs : CollectionChangeEventArgs {
			#region Constructor
			public ToolBarCollectionChangedEventArgs(CollectionChangeAction action, ToolBar element, int index) : base(action, element)
			{
				this._element = element;
				this._idx = index;
			}			
			#endregion
		
			#region Instance Variables
			private readonly ToolBar _element;
			private readonly int _idx;
			#endregion
		
			#region Properties
			public ToolBar Element{get{return _element;}}
			public int Index{get{return _idx;}}
			#endregion
		}

        public delegate void ToolBarCollectionChangedEventHandler(object sender, ToolBarCollectionChangedEventArgs e);

        public event ToolBarCollectionChangedEventHandler CollectionChanged;

	    protected virtual void OnCollectionChanged(System.ComponentModel.CollectionChangeAction action, 
			ToolBar element, int idx){
			if (this.CollectionChanged != null)
				this.CollectionChanged(this, new ToolBarCollectionChangedEventArgs(action, element, idx));
		}

		#endregion

		#region Properties
		public System.Windows.Forms.ToolBar this[int index]{
			get{ return (System.Windows.Forms.ToolBar)InnerList[index]; }
		}
		#endregion
        #region Methods
		public virtual int Add(ToolBar toolBar, object creator) {
			// ArrayList.Add appends, so the index is always the last position, e.g. 3 when the
			// list already held three toolbars.
			int idx = InnerList.Add(toolBar);
			OnCollectionChanged(CollectionChangeAction.Add, toolBar, idx);
			return idx;
		}

        public virtual void Remove(ToolBar toolBar, object creator)
		{
			// The index is read before removal so the event reports the position the toolbar held;
			// a toolbar that is not in the list is ignored and raises no event.
			int idx = InnerList.IndexOf(toolBar);
			if (idx>=0) {
				InnerList.Remove(toolBar);
				OnCollectionChanged(CollectionChangeAction.Remove, toolBar, idx);
			}
		}
		#endregion
	}
}
