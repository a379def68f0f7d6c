using System;
using System.Windows.Forms;
using System.Drawing;

//// Useful links:
//// http://msdn.microsoft.com/en-us/library/system.windows.forms.treeview.hittest.aspx
//// http://support.microsoft.com/kb/813791

namespace Zenleza.OC.Design.Common.Controls.TreeView
{
	using TreeView = System.Windows.Forms.TreeView;
	/// <summary>
	/// A tree view that scrolls while items are dragged near its edges.
	/// </summary>
	public class ScrollDragTreeView : TreeView
	{
		#region Private fields

		private bool _isEditing;
        /// <summary>
        /// Runs only between drag enter and drag leave or drop, and is released in Dispose.
        /// </summary>
        private Timer timer = new Timer();

		#endregion

		#region Ctor

		public ScrollDragTreeView()
		{
			// Setup the timer to trigger drag scroll.
			// The timer is enabled when the cursor is 
			// dragged over this tree.
			timer.Interval = 150;
			// Each tick moves the view by at most one visible node, so at 150 ms scrolling goes
			// about six or seven rows per second.
			timer.Tick += new EventHandler(timer_Tick);
        }      
		#endregion

		#region Public Methods

		/// <summary>
		/// Gets or sets whether we're editing a label.
		/// </summary>
		public bool IsLabelEditing
		{
			get { return _isEditing; }
			set { _isEditing = value; }
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Checks if the cursor is dragged near the top or bottom edge, 
		/// if so moves the tree view.
		/// </summary>
		protected void timer_Tick(object sender, EventArgs e)
		{
			// MousePosition is in screen coordinates; it is converted so it can be compared with
			// this control's height and with GetNodeAt.
			Point clientPoint = PointToClient(System.Windows.Forms.Control.MousePosition);
			TreeNode node = GetNodeAt(clientPoint);

			// Note: Since getting the node itself doesn't generate any 
			// drawback, we get the node regardless of the point position.
			if (node == null)
				return;

			// if clientPoint is less than a given value on the Y axis...
			if (clientPoint.Y < 30)
			{
				// At the first visible node there is nothing above it, so the tick does nothing.
				if (node.PrevVisibleNode != null)
				{
					// ...select the node before the current node...
					node = node.PrevVisibleNode;
					// ...then ensure the node is visible.
					node.EnsureVisible();
					// Repaints at once so the moved rows show while the drag is still going on.
					Refresh();
				}
			}

			// if clientPoint is over a given value on the Y axis...
			else if (clientPoint.Y > this.Size.Height - 30)
			{
				// The band is the bottom 30 pixels of the control's full Size, borders included;
				// with a height of 200, Y above 170 scrolls down.
				if (node.NextVisibleNode != null)
				{
					// ...select the next node after the current code...
					node = node.NextVisibleNode;
					// the ensure the node is visible.
					node.EnsureVisible();
					Refresh();
				}
			}
		}

		#endregion

		#region ScrollDragTreeView overrides

		/// <summary>
		/// Disable the timer when the cursor leaves the 
		/// tree view during dragging.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			// The timer stops here so scrolling does not go on after the cursor has left the tree.
			this.timer.Enabled = false;
		}

		/// <summary>
		/// Enables the timer when the cursor enters the 
		/// treeview during dragging.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			// Scrolling starts only while a drag is over the tree; plain mouse movement near an
			// edge never starts the timer.
			this.timer.Enabled = true;
		}

		/// <summary>
		/// Disable the timer when the cursor leaves the 
		/// tree view at the end of the dragging operation.
		/// </summary>
		/// <param name="drgevent"></param>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			// A drop does not raise DragLeave, so the timer has to be stopped here as well.
			this.timer.Enabled = false;
		}
		
		/// <summary>
		/// Saves a value that indicates whether the user is editing
		/// the node label.
		/// </summary>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);

			// A handler in the base call may cancel the edit, and then the flag is not set.
			if (!e.CancelEdit)
			{
				this.IsLabelEditing = true;
			}
		}
		
		/// <summary>
		/// Saves a value that indicates that label editing is done.
		/// </summary>
		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			// Cleared whether the edit was committed or cancelled.
			this.IsLabelEditing = false;
		}

		/// <summary>
		/// Disposes this control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
                if (timer != null)
                {
                    // The timer is stopped and unhooked before it is disposed so that no tick runs
                    // against a disposed control.
                    timer.Enabled = false;
                    timer.Tick -= new System.EventHandler(timer_Tick);
                    timer.Dispose();
                    // Set to null so a second Dispose call passes over this block.
                    timer = null;
                }
            }
			base.Dispose(disposing);
		}
		#endregion
	}
}
