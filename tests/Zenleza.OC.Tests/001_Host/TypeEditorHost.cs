/*
 * Stands in for the property grid when a test calls a UITypeEditor directly. GetService returns
 * this object as the IWindowsFormsEditorService. A drop-down returns at once with the given entry
 * selected, and a modal dialog is never shown and reports Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Zenleza.OC.Tests.Host
{
    /// <summary>
    /// The property grid's side of a type editor: a drop-down picks the named entry, a modal
    /// dialog is cancelled unseen.
    /// </summary>
    internal sealed class TypeEditorHost : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        private readonly string _pick;

        public TypeEditorHost(object instance, PropertyDescriptor property, string pick = null)
        {
            Instance = instance;
            PropertyDescriptor = property;
            _pick = pick;
        }

        public object Instance { get; private set; }

        public PropertyDescriptor PropertyDescriptor { get; private set; }

        public IContainer Container
        {
            get { return null; }
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        /// <summary>
        /// The editor's drop-down control must be a ListBox, or the cast throws. The call returns
        /// straight away instead of waiting for the user.
        /// </summary>
        public void DropDownControl(Control control)
        {
            ((ListBox)control).SelectedItem = _pick;
        }

        public void CloseDropDown()
        {
        }

        /// <summary>
        /// The dialog is not shown, so an editor sees a cancelled dialog and should leave the value
        /// unchanged.
        /// </summary>
        public DialogResult ShowDialog(Form dialog)
        {
            return DialogResult.Cancel;
        }

        public bool OnComponentChanging()
        {
            return true;
        }

        public void OnComponentChanged()
        {
        }
    }
}
