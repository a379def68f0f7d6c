using System.Drawing;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS
{
    /// <summary>
    /// The designer's main window: the main menu, the tool bar area, the status bar and the MDI
    /// area in which the editors open. The menus are filled by OcmsApplication and the plug-ins.
    /// </summary>
    public class OcmsMainForm : Form
    {
        private MenuStrip _mainMenu;
        private CommandBarManager _toolBarManager;
        private StatusBar _statusBar;
        private StatusBarPanel _statusTextPanel;

        public OcmsMainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the command bars of the plug-ins, below the main menu.
        /// </summary>
        public CommandBarManager ToolBarManager
        {
            get { return _toolBarManager; }
        }

        /// <summary>
        /// The status bar; its first panel shows the status text.
        /// </summary>
        public StatusBar StatusBar
        {
            get { return _statusBar; }
        }

        private void InitializeComponent()
        {
            _mainMenu = new MenuStrip();
            _toolBarManager = new CommandBarManager();
            _statusBar = new StatusBar();
            _statusTextPanel = new StatusBarPanel();
            ((System.ComponentModel.ISupportInitialize)_statusTextPanel).BeginInit();
            SuspendLayout();
            // 
            // _mainMenu
            // 
            _mainMenu.Dock = DockStyle.Top;
            _mainMenu.Name = "_mainMenu";
            _mainMenu.TabIndex = 0;
            // 
            // _toolBarManager
            // 
            _toolBarManager.Dock = DockStyle.Top;
            _toolBarManager.Name = "_toolBarManager";
            // 
            // _statusTextPanel
            // 
            _statusTextPanel.AutoSize = StatusBarPanelAutoSize.Spring;
            _statusTextPanel.Name = "_statusTextPanel";
            // 
            // _statusBar
            // 
            _statusBar.Dock = DockStyle.Bottom;
            _statusBar.Name = "_statusBar";
            _statusBar.Panels.Add(_statusTextPanel);
            _statusBar.ShowPanels = true;
            _statusBar.TabIndex = 2;
            // 
            // OcmsMainForm
            // 
            ClientSize = new Size(1000, 700);
            IsMdiContainer = true;
            Controls.Add(_statusBar);
            Controls.Add(_toolBarManager);
            Controls.Add(_mainMenu);
            MainMenuStrip = _mainMenu;
            Name = "OcmsMainForm";
            StartPosition = FormStartPosition.WindowsDefaultLocation;
            Text = "OCMS";
            ((System.ComponentModel.ISupportInitialize)_statusTextPanel).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
