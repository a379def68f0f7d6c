/*
 * Keeps one ordered list of the selected objects for an editor. SetSelectedComponents replaces
 * that list. It then passes the new selection, together with the menu items given at construction,
 * to the property grid service found in the service container. Only after that does it raise
 * SelectionChanged, so listeners see the grid already updated. The first object kept is the
 * primary selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;

namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
    /// <summary>
    /// The selection of one questionnaire editor, shared by its tree and its layout editors. Each
    /// new selection is shown in the property grid together with the editor's menus.
    /// </summary>
    public class SelectionServiceImpl : ITreeSelectionService
    {
        private readonly IServiceContainer _serviceContainer;
        /// <summary>
        /// These items are passed unchanged to the property grid on every selection. The
        /// constructor does not check them, so they may be null.
        /// </summary>
        private readonly IList<MultipleItemContainer<string, ToolStripItem[]>> _menuItems;
        private readonly ArrayList _selection = new ArrayList();

        public SelectionServiceImpl(IServiceContainer serviceContainer, List<MultipleItemContainer<string, ToolStripItem[]>> menuItems)
        {
            if (serviceContainer == null)
            {
                throw new ArgumentNullException("serviceContainer");
            }
            _serviceContainer = serviceContainer;
            _menuItems = menuItems;
        }

        public event EventHandler SelectionChanged;

        public object PrimarySelection
        {
            get { return _selection.Count > 0 ? _selection[0] : null; }
        }

        public int SelectionCount
        {
            get { return _selection.Count; }
        }

        public ICollection GetSelectedComponents()
        {
            // Returns a copy, so a caller changing the returned array cannot change the selection.
            return _selection.ToArray();
        }

        public bool GetComponentSelected(object component)
        {
            return _selection.Contains(component);
        }

        public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
        {
            // selectionType is never read: every call replaces the whole selection, whatever type
            // is passed.
            _selection.Clear();
            if (components != null)
            {
                foreach (object component in components)
                {
                    // Nulls and repeats are dropped and order is kept. For example, {a, null, a,
                    // b} becomes [a, b], with a as the primary selection.
                    if (component != null && !_selection.Contains(component))
                    {
                        _selection.Add(component);
                    }
                }
            }

            IPropertyGridService propertyGrid = (IPropertyGridService)_serviceContainer.GetService(typeof(IPropertyGridService));
            // If no property grid service is registered, the grid step is skipped, but
            // SelectionChanged is still raised.
            if (propertyGrid != null)
            {
                propertyGrid.SetDisplayedObjects(_selection.ToArray(), _menuItems);
            }

            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        public void SetSelectedComponents(ICollection components)
        {
            SetSelectedComponents(components, SelectionTypes.Replace);
        }
    }
}
