/*
 * Declares the abort-check callback type and the block that hands native code a script handler's
 * callbacks plus an opaque handle.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate int dts_pi_CheckForAbortStaticFn(IntPtr thisHandle);

    [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi)]
    internal unsafe struct dts_pi_ScriptStatusHandler
    {
        public int bHaveData;
        /// <summary>
        /// Both callback types take an IntPtr handle like this one as their last argument.
        /// </summary>
        public IntPtr thisHandle;
        public dts_pi_ScriptStatus_OnTraceFn pTraceFn;
        public dts_pi_CheckForAbortStaticFn pCheckForAbortFn;
    }

}
