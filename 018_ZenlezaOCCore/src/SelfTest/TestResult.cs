namespace Zenleza.OC.Core.SelfTest
{
    using System;

    /// <summary>
    /// A struct containing a test result
    /// </summary>
    [Serializable]
    public struct TestResult
    {
        public string ErrorReason;
        public bool Success;

        /// <summary>
        /// The reason is stored in ErrorReason, whatever the success flag is.
        /// </summary>
        public TestResult(bool success, string reason)
        {
            Success = success;
            ErrorReason = reason;
        }
    }
}
