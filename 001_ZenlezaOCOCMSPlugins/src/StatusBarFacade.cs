/*
 * Shows status text and progress in the application's status bar through one shared instance.
 * NewProgressBar adds a fixed-width progress panel and keeps it in a field; IncrementProgressBar,
 * CurrentProgressValue and Maximum act on that panel, and CloseProgressBar removes it. While no
 * panel exists, those members do nothing or return fallback values.
 */
using System.Windows.Forms;
using Zenleza.OC.Design.Common;
using Zenleza.OC.Design.Common.Controls;

namespace Zenleza.OC.OCMS.Plugins
{
    public sealed class StatusBarFacade
        : IProgressBarProvider
    {
        public static readonly StatusBarFacade Instance = new StatusBarFacade();

        private ProgressBarStatusPanel _progressBarStatusPanel;

        private StatusBarFacade()
        {
        }

        public int Maximum
        {
            get
            {
                if (_progressBarStatusPanel != null)
                {
                    return _progressBarStatusPanel.ProgressBar.Maximum;
                }
                // With no progress panel open, the maximum is reported as 1 rather than 0.
                return 1;
            }
        }

        public void IncrementProgressBar(int value)
        {
            if (_progressBarStatusPanel != null)
            {
                _progressBarStatusPanel.ProgressBar.Increment(value);
            }
        }

        public int CurrentProgressValue
        {
			get
			{
				if( _progressBarStatusPanel != null )
				{
					return _progressBarStatusPanel.ProgressBar.Value;
				}
				return 0;
			}
			set
			{
				if (_progressBarStatusPanel != null)
				{
					_progressBarStatusPanel.ProgressBar.Value = value;
				}
			}
        }

        public void UpdateText(string text)
        {
            OcmsFrameworkFacade.Instance._ocmsApplication.StatusBarText =
                text;
        }

        public void NewProgressBar(int maximum, string text)
        {
            OcmsFrameworkFacade.Instance._ocmsApplication.StatusBarText =
                text;

            // The text panel is set to size to its contents so the 300-pixel progress panel fits
            // beside it; CloseProgressBar sets it back to Spring.
            OcmsFrameworkFacade.Instance._ocmsApplication.OcmsStatusBar.Panels[0].AutoSize =
                StatusBarPanelAutoSize.Contents;

            _progressBarStatusPanel =
                new ProgressBarStatusPanel(OcmsFrameworkFacade.Instance._ocmsApplication.OcmsStatusBar);

            _progressBarStatusPanel.AutoSize = StatusBarPanelAutoSize.None;
            _progressBarStatusPanel.Width = (300);
            _progressBarStatusPanel.ProgressBar.Maximum = maximum;

            OcmsFrameworkFacade.Instance._ocmsApplication.OcmsStatusBar.Panels.Add(_progressBarStatusPanel);
        }

        public void CloseProgressBar(string text)
        {
            // With no panel open, the method does nothing, not even update the text.
            if (_progressBarStatusPanel != null)
            {
                _progressBarStatusPanel.Remove();

                OcmsFrameworkFacade.Instance._ocmsApplication.OcmsStatusBar.Panels.Remove(
                    _progressBarStatusPanel);

                // Clearing the field makes the other members fall back to their no-panel
                // behaviour.
                _progressBarStatusPanel = null;

                OcmsFrameworkFacade.Instance._ocmsApplication.OcmsStatusBar.Panels[0].AutoSize =
                    StatusBarPanelAutoSize.Spring;

                OcmsFrameworkFacade.Instance._ocmsApplication.StatusBarText =
                    text;
            }
        }
    }
}
