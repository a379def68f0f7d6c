namespace Zenleza.OC.Shared.Util {

    /// <summary>
    /// A timer using the Kernel32 timer
    /// </summary>
    public class Timer {

        /// <summary>
        /// Initializes a new instance of the <see cref="Timer"/> class.
        /// </summary>
        public Timer() {
            // Reads ticks per second once; Time divides by this.
            Kernel32.QueryPerformanceFrequency(ref _frequency);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start() {
            // Start and Stop must both run before Time is meaningful. Stop without Start measures
            // from zero.
            Kernel32.QueryPerformanceCounter(ref _startTime);
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop() {
            Kernel32.QueryPerformanceCounter(ref _endTime);
        }

        /// <summary>
        /// Returns the timespan between Start and Stop
        /// </summary>
        public double Time {
            get {
                // Seconds as a fraction, for example 3,000,000 ticks at 10,000,000 per second
                // gives 0.3.
                return (double)(_endTime - _startTime) / (double)_frequency;
            }
        }

        /// <summary>
        /// Private variables
        /// </summary>
        private long _startTime;
        private long _endTime;
        private long _frequency;
    }
}
