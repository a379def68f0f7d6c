/*
 * Stacks a menu strip, an owner-drawn object chooser and a property grid from top to bottom.
 * SetDisplayedObjects is the single entry point: it unhooks the old objects, stores the new
 * non-null ones, rebuilds the menus, and then shows either the single object or all of them
 * together in the grid. Objects that implement IPropertyDisplayable draw their own chooser entry
 * and give the grid a separate PropertyObject. Their Changed event repaints the chooser and
 * refreshes the grid, marshalled to the UI thread when needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls.PropertyViewer
{
    /// <summary>
    /// The designer's properties window content: a menu bar for the menus handed in by the
    /// editor, a list of the displayed objects (drawn by each IPropertyDisplayable) and a
    /// property grid for the chosen object, or for all of them when several are displayed.
    /// </summary>
    public class PropertyViewerControl : UserControl, IPropertyGridService
    {
        private readonly MenuStrip _menuStrip;
        private readonly ComboBox _objectsComboBox;
        private readonly PropertyGrid _propertyGrid;
        /// <summary>
        /// Kept in step with the chooser's items; SetDisplayedObjects is the only place that clears
        /// and refills both.
        /// </summary>
        private readonly List<object> _displayedObjects = new List<object>();

        public PropertyViewerControl()
        {
            _menuStrip = new MenuStrip();
            // Hidden until SetMenus adds at least one top menu.
            _menuStrip.Visible = false;
            _menuStrip.Dock = DockStyle.Top;

            _objectsComboBox = new ComboBox();
            _objectsComboBox.Dock = DockStyle.Top;
            _objectsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Owner drawn so each IPropertyDisplayable can paint its own entry in
            // ObjectsComboBoxDrawItem.
            _objectsComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            _objectsComboBox.ItemHeight = 18;
            _objectsComboBox.DrawItem += ObjectsComboBoxDrawItem;
            _objectsComboBox.SelectedIndexChanged += ObjectsComboBoxSelectedIndexChanged;

            _propertyGrid = new PropertyGrid();
            _propertyGrid.Dock = DockStyle.Fill;
            _propertyGrid.ToolbarVisible = false;

            // Docking is applied in reverse order of adding, so the menu strip ends up on top, the
            // chooser sits below it and the grid fills the rest.
            Controls.Add(_propertyGrid);
            Controls.Add(_objectsComboBox);
            Controls.Add(_menuStrip);
            Size = new System.Drawing.Size(250, 400);
        }

        /// <summary>
        /// The grid, for hosts that need to refresh it or change its look.
        /// </summary>
        public PropertyGrid PropertyGrid
        {
            get { return _propertyGrid; }
        }

        /// <summary>
        /// Shows the objects (IPropertyDisplayables or plain objects) and merges the menus: each
        /// container's items go under the top menu whose text is the container's first item.
        /// </summary>
        public void SetDisplayedObjects(ICollection list, IList<MultipleItemContainer<string, ToolStripItem[]>> menuList)
        {
            // Handlers come off the previous objects first, so replaced objects stop refreshing
            // this control.
            foreach (object old in _displayedObjects)
            {
                IPropertyDisplayable displayable = old as IPropertyDisplayable;
                if (displayable != null)
                {
                    displayable.Changed -= DisplayableChanged;
                }
            }
            _displayedObjects.Clear();
            _objectsComboBox.Items.Clear();
            if (list != null)
            {
                foreach (object item in list)
                {
                    // Null entries are skipped, so fewer objects can be shown than list.Count.
                    if (item == null)
                    {
                        continue;
                    }
                    _displayedObjects.Add(item);
                    _objectsComboBox.Items.Add(item);
                    IPropertyDisplayable displayable = item as IPropertyDisplayable;
                    if (displayable != null)
                    {
                        displayable.Changed += DisplayableChanged;
                    }
                }
            }
            // Menus are rebuilt before the grid is filled; a null menu list removes all menus.
            SetMenus(menuList);
            ShowInGrid();
        }

        public ICollection GetDisplayedObjects()
        {
            // Returns a copy, so callers cannot change the stored list.
            return _displayedObjects.ToArray();
        }

        private void SetMenus(IList<MultipleItemContainer<string, ToolStripItem[]>> menuList)
        {
            // Mono leaves an item in the menu it came from when another menu takes it, and does
            // not paint it in the new one, so the old menus give their items back first.
            foreach (ToolStripMenuItem top in _menuStrip.Items)
            {
                top.DropDownItems.Clear();
            }
            _menuStrip.Items.Clear();
            if (menuList != null)
            {
                foreach (MultipleItemContainer<string, ToolStripItem[]> menu in menuList)
                {
                    ToolStripMenuItem top = null;
                    // A later container with the same text reuses the top menu made for an earlier
                    // one, so two containers titled "Edit" give one Edit menu holding both item
                    // sets.
                    foreach (ToolStripItem existing in _menuStrip.Items)
                    {
                        // Text is matched exactly, with case.
                        if (existing.Text == menu.Item1)
                        {
                            top = (ToolStripMenuItem)existing;
                        }
                    }
                    if (top == null)
                    {
                        top = new ToolStripMenuItem(menu.Item1);
                        _menuStrip.Items.Add(top);
                    }
                    if (menu.Item2 != null)
                    {
                        top.DropDownItems.AddRange(menu.Item2);
                    }
                }
            }
            // The strip shows whenever a top menu exists, even one whose container brought no
            // items.
            _menuStrip.Visible = _menuStrip.Items.Count > 0;
        }

        private void ShowInGrid()
        {
            if (_displayedObjects.Count == 1)
            {
                // Choosing index 0 lets ObjectsComboBoxSelectedIndexChanged put the single object
                // into the grid.
                _objectsComboBox.SelectedIndex = 0;
                return;
            }
            // With zero or several objects nothing is chosen. The grid then shows the properties
            // shared by all of the objects, or nothing when there are none.
            _objectsComboBox.SelectedIndex = -1;
            object[] propertyObjects = new object[_displayedObjects.Count];
            for (int i = 0; i < propertyObjects.Length; i++)
            {
                propertyObjects[i] = GetPropertyObject(_displayedObjects[i]);
            }
            _propertyGrid.SelectedObjects = propertyObjects;
        }

        private static object GetPropertyObject(object item)
        {
            IPropertyDisplayable displayable = item as IPropertyDisplayable;
            return displayable != null ? displayable.PropertyObject : item;
        }

        private void ObjectsComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the choice, as ShowInGrid does for several objects, leaves the grid as
            // SelectedObjects set it.
            if (_objectsComboBox.SelectedItem != null)
            {
                _propertyGrid.SelectedObject = GetPropertyObject(_objectsComboBox.SelectedItem);
            }
        }

        private void ObjectsComboBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            // The index is -1 when the box paints with nothing chosen.
            if (e.Index < 0)
            {
                return;
            }
            object item = _objectsComboBox.Items[e.Index];
            IPropertyDisplayable displayable = item as IPropertyDisplayable;
            if (displayable != null)
            {
                displayable.DrawItem(e, Font);
                return;
            }
            e.DrawBackground();
            // Plain objects are drawn with the text Convert.ToString gives them.
            TextRenderer.DrawText(e.Graphics, Convert.ToString(item), Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }

        private void DisplayableChanged(object sender, EventArgs e)
        {
            // Changed may be raised on another thread, so the call is reposted to the UI thread
            // without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(DisplayableChanged), sender, e);
                return;
            }
            _objectsComboBox.Invalidate();
            _propertyGrid.Refresh();
        }
    }
}
