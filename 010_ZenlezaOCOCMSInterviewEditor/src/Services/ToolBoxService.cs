/*
 * Serves one fixed toolbox to every layout design surface. Items is built once, on first read,
 * from the exported types of the layout element assembly and cached in a static field. The
 * selected item is also static. The toolbox window sets it through SelectedItem or
 * SetSelectedToolboxItem, and the designer reads it with GetSelectedToolboxItem. After placing the
 * element, the designer calls SelectedToolboxItemUsed, which clears the selection and raises
 * SelectedItemChanged. Category, host and filter arguments are ignored throughout. Adding or
 * removing items throws NotSupportedException, and creator registrations are accepted but dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface.Layout;
using Zenleza.OC.Design.Interview.Interface.Layout.Config;
using Zenleza.OC.Design.Interview.Interface.LayoutElements;

namespace Zenleza.OC.OCMS.InterviewEditor.Services
{
    /// <summary>
    /// The toolbox of a layout design surface. All surfaces share one list of layout elements and
    /// one selected item, which the toolbox window sets; the designer creates the selected element
    /// where the user clicks on the page and then clears the selection.
    /// </summary>
    public class ToolBoxService : IToolboxService
    {
        /// <summary>
        /// Null until Items is first read; after that it is never rebuilt, so every instance
        /// returns the same collection.
        /// </summary>
        private static ToolboxItemCollection _items;
        /// <summary>
        /// Static, so a selection made for one surface is the selection of every surface.
        /// </summary>
        private static ToolboxItem _selectedItem;

        private readonly IDesignerHost _host;

        public ToolBoxService(IDesignerHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Raised when the shared selection changes.
        /// </summary>
        public static event EventHandler SelectedItemChanged;

        /// <summary>
        /// One item per layout element that a questionnaire element can be made from: the
        /// non-abstract core layout elements (the page itself excepted) that the default layout
        /// knows.
        /// </summary>
        public static ToolboxItemCollection Items
        {
            get
            {
                if (_items == null)
                {
                    List<ToolboxItem> items = new List<ToolboxItem>();
                    // Only the public types of the assembly that holds PageLayoutElement are
                    // considered.
                    foreach (Type type in typeof(PageLayoutElement).Assembly.GetExportedTypes())
                    {
                        // A type is kept only if it is concrete, is not the page, implements
                        // ILayoutElementCore and has a layoutable name in the default layout
                        // store. A null lookup excludes the type.
                        if (!type.IsAbstract && type != typeof(PageLayoutElement) && typeof(ILayoutElementCore).IsAssignableFrom(type)
                            && DefaultLayoutStore.GetDefault().LookupILayoutableName(type.Name) != null)
                        {
                            items.Add(new ToolboxItem(type));
                        }
                    }
                    // Sorting by display name in the current culture gives a stable order that
                    // does not depend on the order reflection returns types in.
                    items.Sort(delegate(ToolboxItem x, ToolboxItem y) { return string.Compare(x.DisplayName, y.DisplayName, StringComparison.CurrentCulture); });
                    _items = new ToolboxItemCollection(items.ToArray());
                }
                return _items;
            }
        }

        /// <summary>
        /// The item chosen in the toolbox window, or null.
        /// </summary>
        public static ToolboxItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The event fires on every set, even when the value is unchanged. Its sender is
                // null because the property is static.
                _selectedItem = value;
                if (SelectedItemChanged != null)
                {
                    SelectedItemChanged(null, EventArgs.Empty);
                }
            }
        }

        public CategoryNameCollection CategoryNames
        {
            // No categories exist: this always returns an empty collection, SelectedCategory
            // always reads null, and setting it has no effect.
            get { return new CategoryNameCollection(new string[0]); }
        }

        public string SelectedCategory
        {
            get { return null; }
            set { }
        }

        public ToolboxItem GetSelectedToolboxItem()
        {
            return _selectedItem;
        }

        public ToolboxItem GetSelectedToolboxItem(IDesignerHost host)
        {
            // The host is ignored, because the selection is shared by all surfaces.
            return _selectedItem;
        }

        public void SetSelectedToolboxItem(ToolboxItem toolboxItem)
        {
            // Goes through the property so that SelectedItemChanged is raised.
            SelectedItem = toolboxItem;
        }

        public void SelectedToolboxItemUsed()
        {
            // Clearing the selection makes SetCursor return false again and tells the toolbox
            // window that the item has been placed.
            SelectedItem = null;
        }

        public ToolboxItemCollection GetToolboxItems()
        {
            // Every overload returns the same cached collection, whatever the category or host.
            return Items;
        }

        public ToolboxItemCollection GetToolboxItems(IDesignerHost host)
        {
            return Items;
        }

        public ToolboxItemCollection GetToolboxItems(string category)
        {
            return Items;
        }

        public ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host)
        {
            return Items;
        }

        public bool IsSupported(object serializedObject, IDesignerHost host)
        {
            // Filters and host are ignored; an object is supported exactly when it deserializes to
            // a ToolboxItem.
            return IsToolboxItem(serializedObject);
        }

        public bool IsSupported(object serializedObject, ICollection filterAttributes)
        {
            return IsToolboxItem(serializedObject);
        }

        public bool IsToolboxItem(object serializedObject)
        {
            return DeserializeToolboxItem(serializedObject) != null;
        }

        public bool IsToolboxItem(object serializedObject, IDesignerHost host)
        {
            return IsToolboxItem(serializedObject);
        }

        /// <summary>
        /// A toolbox item travels as itself inside a data object (drag and drop).
        /// </summary>
        public object SerializeToolboxItem(ToolboxItem toolboxItem)
        {
            return new DataObject(typeof(ToolboxItem).FullName, toolboxItem);
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject)
        {
            // Accepts a data object carrying the item under the full name of ToolboxItem, as
            // SerializeToolboxItem builds it, or a bare ToolboxItem. Anything else yields null.
            IDataObject dataObject = serializedObject as IDataObject;
            if (dataObject != null)
            {
                return dataObject.GetData(typeof(ToolboxItem).FullName) as ToolboxItem;
            }
            return serializedObject as ToolboxItem;
        }

        public ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host)
        {
            return DeserializeToolboxItem(serializedObject);
        }

        /// <summary>
        /// Shows a cross while an item waits to be placed; false leaves the designer's cursor.
        /// </summary>
        public bool SetCursor()
        {
            if (_selectedItem == null)
            {
                return false;
            }
            // Returning true tells the designer that this service has set the cursor, so the
            // designer leaves it alone.
            Cursor.Current = Cursors.Cross;
            return true;
        }

        /// <summary>
        /// Nothing to refresh, because the item list is fixed after it is built.
        /// </summary>
        public void Refresh()
        {
        }

        public void AddToolboxItem(ToolboxItem toolboxItem)
        {
            // The item list comes only from the assembly scan, so every add and remove overload
            // throws.
            throw new NotSupportedException();
        }

        public void AddToolboxItem(ToolboxItem toolboxItem, string category)
        {
            throw new NotSupportedException();
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host)
        {
            throw new NotSupportedException();
        }

        public void AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host)
        {
            throw new NotSupportedException();
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem)
        {
            throw new NotSupportedException();
        }

        public void RemoveToolboxItem(ToolboxItem toolboxItem, string category)
        {
            throw new NotSupportedException();
        }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format)
        {
        }

        public void AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host)
        {
        }

        public void RemoveCreator(string format)
        {
        }

        public void RemoveCreator(string format, IDesignerHost host)
        {
        }
    }
}
