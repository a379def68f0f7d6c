/*
 * A status bar panel that shows a progress bar over its own area. The bar starts hidden and is
 * added to the status bar's controls. Each time the owner-drawn panel is painted, the bar is moved
 * and resized to the panel's bounds and shown. Dispose detaches the handler and removes the bar.
 */
using System;
using System.Windows.Forms;

namespace Zenleza.OC.Design.Common.Controls
{
    public class ProgressBarStatusPanel : StatusBarPanel
    {
        private readonly StatusBar _parent;
        private readonly ProgressBar _progressBar = new ProgressBar();

        public ProgressBarStatusPanel(StatusBar parent)
        {
            Style = StatusBarPanelStyle.OwnerDraw;

            _parent = parent;
            _parent.DrawItem += new StatusBarDrawItemEventHandler(parent_DrawItem);

            _progressBar.Hide();
            _parent.Controls.Add(_progressBar);
        }

        public ProgressBar ProgressBar
        {
            get { return _progressBar; }
        }

        /// <summary>
        /// Only removes the bar; the draw handler stays attached until Dispose.
        /// </summary>
        public void Remove()
        {
            _parent.Controls.Remove(_progressBar);
        }

        protected override void Dispose(bool disposing)
        {
            _parent.DrawItem -= parent_DrawItem;
            if (_parent.Controls.IndexOf(_progressBar)>-1) {
                _parent.Controls.Remove(_progressBar);
            }
            base.Dispose(disposing);
        }

        private void parent_DrawItem(object sender, StatusBarDrawItemEventArgs sbdevent)
        {
            // The status bar raises DrawItem for every owner-drawn panel, so the index check
            // limits the update to this panel.
            if (sbdevent.Index == _parent.Panels.IndexOf(this))
            {
                _progressBar.Location = sbdevent.Bounds.Location;
                _progressBar.Size = sbdevent.Bounds.Size;
                _progressBar.Show();
            }
        }
    }
}
