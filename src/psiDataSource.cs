/*
 * Describes a pull-style data source for indexing. It declares StdCall callback types that native
 * code uses to fetch the next document with its stream, report each document's outcome, and
 * rewind. It also holds the per-document result struct and the step enum used for progress.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// dts_pi_MergeStatusInfo.copyTo casts a raw int step into this enum, so these values must
    /// match the native numbering; an unknown number becomes an unnamed enum value without error.
    /// </summary>
    public enum IndexingStep
    {
        ixStepNone = 0,
        ixStepBegin = 1,
        ixStepCreatingIndex = 2,
        ixStepCheckingFiles = 3,
        ixStepReadingFiles = 4,
        ixStepStoringWords = 5,
        ixStepMerging = 6,
        ixStepCompressing = 7,
        ixStepDone = 8,
        ixStepVerifyingIndex = 9,
        ixStepMergingIndexes = 10,
        ixStepRemovingDeletedFiles = 11,
        ixStepCommittingChanges = 12,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_DataSourceArray
    {
        int valid1;
        IntPtr pObject;
        int valid2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct dts_pi_DataSourceDocResult
    {
        public int DocId;
        public int DocWordCount;
        public int DocTypeId;
        public int WasDocError;
        /// <summary>
        /// This is a raw pointer, not a marshaled string, so managed code has to read it itself.
        /// </summary>
        public IntPtr DocError;
    }

    /// <summary>
    /// A bool return from a delegate marshals by default as a 4-byte Win32 BOOL.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate bool dts_pi_DataSource_GetNextDocFn(ref dts_pi_DataSourceDoc docToReturn, ref dts_pi_Stream docStream, IntPtr thisHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate void dts_pi_DataSource_NotifyDocResultFn(ref dts_pi_DataSourceDocResult docResult, IntPtr thisHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate bool dts_pi_DataSource_RewindFn(IntPtr thisHandle);
}
