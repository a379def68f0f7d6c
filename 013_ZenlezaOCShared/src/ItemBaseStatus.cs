namespace Zenleza.OC.Shared {
    /// <summary>
    /// Defines the different statuses an item (e.g. a workflow item) can enter.
    /// </summary>
    public static class ItemBaseStatus {
        /// <summary>
        /// Planned but is not yet in the session.
        /// </summary>
        public const int StNotCreated = 0;

        /// <summary>
        /// Created but not started.
        /// </summary>
        public const int StNotStarted = 1;

        /// <summary>
        /// Having an interview.
        /// </summary>
        public const int StInterview = 2;

        /// <summary>
        /// Started.
        /// </summary>
        public const int StStarted = 3;

        /// <summary>
        /// Closed.
        /// </summary>
        public const int StClosed = 4;

        /// <summary>
        /// The names the engine uses for the statuses above.
        /// </summary>
        public const int Undefined = StNotCreated;
        public const int Defined = StNotStarted;
        public const int RunningInterview = StInterview;
        public const int Running = StStarted;
        public const int FinishedCertain = StClosed;

        /// <summary>
        /// Determine if the status is considered as active.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>whether this status should be considered as active</returns>
        public static bool IsRunningStatus(int status) {
            // Only StInterview (2) and StStarted (3) count as running; a newly added constant is
            // treated as stopped unless listed here.
            return status == StInterview || status == StStarted;
        }

        /// <summary>
        /// Determine if the status is considered as inactive.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <returns>whether this status should be considered as inactive</returns>
        public static bool IsStoppedStatus(int status) {
            // Exact complement, so NotCreated, NotStarted, Closed and any undefined code such as 7
            // count as stopped.
            return !IsRunningStatus(status);
        }
    }
}
