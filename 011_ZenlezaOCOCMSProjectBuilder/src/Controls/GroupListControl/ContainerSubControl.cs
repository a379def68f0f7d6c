using System;
using System.Windows.Forms;

namespace Zenleza.OC.OCMS.ProjectBuilder.Controls.GroupListControl
{
    /// <summary>
    /// The panel that holds the items of a container. Only the root list's panel takes the focus,
    /// so keyboard input and ContainsFocus always meet the list body. Command keys are offered to
    /// the owning container first (CommandKeyPress), and a change in the scroll bars is reported
    /// (ScrollStateChanged), because the column edges depend on them.
    /// </summary>
    public class ContainerSubControl : Panel
    {
        private readonly bool _root;
        private bool _hScroll;
        private bool _vScroll;

        public ContainerSubControl(bool root)
        {
            _root = root;
            SetStyle(ControlStyles.Selectable, root);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            TabStop = root;
        }

        public event KeyEventHandler CommandKeyPress;
        public event EventHandler ScrollStateChanged;

        /// <summary>
        /// True while any item in this panel runs an expand or collapse animation.
        /// </summary>
        public bool IsAnimationRunning
        {
            get
            {
                foreach (Control control in Controls)
                {
                    var item = control as Item;
                    if (item != null && item.IsAnimationRunning)
                        return true;
                }
                return false;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (CommandKeyPress != null)
            {
                var e = new KeyEventArgs(keyData);
                CommandKeyPress(this, e);
                if (e.Handled)
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (_root)
                Focus();
            base.OnMouseDown(e);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (HScroll != _hScroll || VScroll != _vScroll)
            {
                _hScroll = HScroll;
                _vScroll = VScroll;
                OnScrollStateChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnScrollStateChanged(EventArgs e)
        {
            if (ScrollStateChanged != null)
                ScrollStateChanged(this, e);
        }
    }
}
