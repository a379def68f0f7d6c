/*
 * Declares kernel32 imports for writing a string to an attached debugger and for reading the
 * high-resolution performance counter and its ticks-per-second frequency.
 */
using System.Runtime.InteropServices;

namespace Zenleza.OC.Shared.Util {

    public class Kernel32 {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since every member is a
        /// static extern.
        /// </summary>
        private Kernel32() { }

        [DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void OutputDebugString(string str);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool QueryPerformanceCounter(ref long counter);

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool QueryPerformanceFrequency(ref long freq);
    }
}
