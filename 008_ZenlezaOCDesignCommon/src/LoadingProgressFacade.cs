/*
 * Provides one shared instance through which loading code advances a progress bar; increments go
 * to whichever IProgressBarProvider is set and are dropped while none is set.
 */
namespace Zenleza.OC.Design.Common
{
    public sealed class LoadingProgressFacade
    {
        private LoadingProgressFacade()
        { }

        public static readonly LoadingProgressFacade Instance = new LoadingProgressFacade();

        #region Private fields

        IProgressBarProvider _progressBarProvider;

        #endregion

        #region Public properties

        public IProgressBarProvider ProgressBarProvider
        {
            get { return _progressBarProvider; }
            set { _progressBarProvider = value; }
        }

        /// <summary>
        /// Only stored here; no method of this class reads it.
        /// </summary>
        public int TotalRange { get; set; }

        public int Step
        {
            get { return _step; }
            set { _step = value; }
        }
        int _step;

        #endregion

        #region Public method

        public void Increment(int value)
        {
            if (_progressBarProvider != null)
                _progressBarProvider.IncrementProgressBar(value);
        }

        public void PerformStep()
        {
            // Step starts at 0, so until it is set PerformStep advances by nothing.
            Increment(_step);
        }

        #endregion
    }
}
