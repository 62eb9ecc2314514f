/*
 * Runs a test script in native code. The job names the script, log file and environment, and the
 * return counts passes and failures. A handler receives trace messages and is polled for abort.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    public interface ITestStatusHandler
    {
        void OnTrace(int msgType, string msg);
        /// <summary>
        /// Returns a plain int, unlike the AbortValue of the indexing and search handlers.
        /// </summary>
        int CheckForAbort();
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi)]
    internal unsafe struct dts_pi_ScriptReturn
    {
        public int failCount;
        public int passCount;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi)]
    internal unsafe struct dts_pi_ScriptJob
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string scriptName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string outputLogName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string environment;
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate void dts_pi_ScriptStatus_OnTraceFn(int msgType, IntPtr msg, IntPtr thisHandle);
}
