using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenleza.OC.Design.Common.Controls.PropertyViewer;

namespace Zenleza.OC.OCMS.Plugins
{
    /// <summary>
    /// The floating properties window: a property viewer filling the form, with the menus handed
    /// in by the editor that opened it.
    /// </summary>
    public class PropertiesViewerForm : Form
    {
        private PropertyViewerControl _propertyViewer;

        public PropertiesViewerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the given menus above the (still empty) property grid.
        /// </summary>
        public PropertiesViewerForm(IList<MultipleItemContainer<string, ToolStripItem[]>> menuList)
            : this()
        {
            _propertyViewer.SetDisplayedObjects(null, menuList);
        }

        public PropertyViewerControl PropertyViewer
        {
            get { return _propertyViewer; }
        }

        private void InitializeComponent()
        {
            _propertyViewer = new PropertyViewerControl();
            SuspendLayout();
            // 
            // _propertyViewer
            // 
            _propertyViewer.Dock = DockStyle.Fill;
            _propertyViewer.Name = "_propertyViewer";
            _propertyViewer.TabIndex = 0;
            // 
            // PropertiesViewerForm
            // 
            ClientSize = new Size(300, 450);
            Controls.Add(_propertyViewer);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "PropertiesViewerForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Properties";
            ResumeLayout(false);
        }
    }
}
