/*
 * Edits a node-valued property in a property grid through a drop-down ListBox. EditValue fetches
 * the editor service and reads the seed node from the edited instance. It then builds the list:
 * the null-text entry first, followed by the nodes from the overridable GetNodes. The service
 * blocks until a mouse-up closes the drop-down, and the chosen item is returned. The service is
 * kept in a field because the mouse-up handler needs it and runs only while EditValue is blocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using System.ComponentModel.Design;
using Zenleza.OC.Design.Interview.Business.Nodes;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Zenleza.OC.Design.Interview.Interface.Providers;
using Zenleza.OC.Design.Interview.Interface;

namespace Zenleza.OC.Design.Interview.Business.Formdata.UITypeEditors
{
    public class NodeSelector : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// This field is set in EditValue before the drop-down opens, and control_MouseUp reads it.
        /// </summary>
        private IWindowsFormsEditorService _service = null;

        #region Methods
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context!=null)
                return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle(context);
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (context != null && provider != null)
            {
                // Without an IWindowsFormsEditorService, or without a context or provider, editing
                // falls through to the base editor.
                _service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (_service != null)
                {
                    Object instance = context.Instance;
                    // The edited object must implement ISeedNodeProvider; otherwise this cast
                    // throws InvalidCastException.
                    INode seed = ((ISeedNodeProvider)instance).Seed;
                    if (seed == null) // no seed no business...
                        throw new System.Data.NoNullAllowedException("Missing Seed in Node Selector");

                    ListBox control = _CreateDropDown(value as INode, seed);
                    control.MouseUp += new MouseEventHandler(control_MouseUp);

                    // DropDownControl does not return until CloseDropDown is called, here from the
                    // mouse-up handler.
                    _service.DropDownControl(control);

                    // Choosing the null-text entry gives a string, which fails the INode cast, so
                    // the property is cleared to null.
                    INode node = control.SelectedItem as INode;
                    if (node != null)
                        return node;
                    else
                        return null;
                }
            }
            return base.EditValue(context, provider, value);
        }
        
        private ListBox _CreateDropDown(INode value, INode seed) 
        {
            ListBox listBox = new System.Windows.Forms.ListBox();

            // Add the standard entry and the values from the overwritten methods:
            listBox.Items.Add(GetNullText());
            // Index 0 always holds the null text, so node entries start at index 1.
            listBox.Items.AddRange(GetNodes(value, seed));
            
            // Fix the height because data items can be shorter than pages.
            if (listBox.Height > listBox.PreferredHeight)
                listBox.Height = listBox.PreferredHeight;
            // Preselects the current node so it appears highlighted when it is among the listed
            // items.
            listBox.SelectedItem = value;

            return listBox;
        }

        private void control_MouseUp(object sender, MouseEventArgs e)
        {
            _service.CloseDropDown();
        }
        #endregion

        #region Overwrite when needed
        /// <summary>
        /// The default list holds every IElement on the seed's page. A radio-button element is
        /// replaced by its children, so the individual options can be picked. For example, a page
        /// with a text box and a radio group of three buttons yields four entries.
        /// </summary>
        protected virtual object[] GetNodes(INode value, INode seed)
        {
            if (seed == null)
                throw new ArgumentNullException("seed");

            // Filter on interface (riRadioButtonNode returns all children)
            IPage page = seed.FindContainingPage();
            if (page != null)
            {
                IEnumerable<INode> nodes = ((INode)page).GetDescendants();

                ArrayList al = new ArrayList();
                foreach (INode node in nodes)
                    if ((node is Interface.Nodes.Interview.Elements.IElement))
                        if (node is Interface.Nodes.Interview.Elements.IRadioButtonElement)
                            al.AddRange(node.Children);
                        else
                            al.Add(node);
                return (object[])al.ToArray(typeof(object));
            }
            else
                return new object[0];
        }

        /// <summary>
        /// This is the text of the first entry, which stands for "no node".
        /// </summary>
        protected virtual string GetNullText()
        {
            return "(auto)";
        }
        #endregion
    }
}
