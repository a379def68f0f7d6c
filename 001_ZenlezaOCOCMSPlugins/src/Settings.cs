/*
 * Holds one shared MDI-layout flag, which starts true, and raises PropertyChanged only when
 * UseMdiLayout actually changes value.
 */
using System.ComponentModel;

namespace Zenleza.OC.OCMS.Plugins
{
    public class Settings
    {
        private bool _useMdiLayout;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every caller reads and subscribes to this same object, because the constructor is
        /// private.
        /// </summary>
        public static readonly Settings Instance = new Settings();

        private Settings()
        {
            _useMdiLayout = true;
        }

        public bool UseMdiLayout
        {
            get { return _useMdiLayout; }
            set
            {
                // Setting the current value again returns here, so subscribers hear only real
                // changes.
                if (value == _useMdiLayout)
                {
                    return;
                }

                _useMdiLayout = value;
                OnPropertyChanged(new PropertyChangedEventArgs("UseMdiLayout"));
            }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, args);
            }
        }
    }
}
