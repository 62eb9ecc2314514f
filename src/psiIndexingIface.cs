/*
 * Defines how indexing progress reaches managed code: the handler interface, StdCall callback
 * types for progress, merge and verify updates, and the native layouts for a merge status report
 * and an index job request. copyTo turns native merge status into the shared IndexProgressInfo, so
 * one handler serves both indexing and merging.
 */
namespace evveVan.Engine {
    using System;
    using System.Runtime.InteropServices;

    public interface IIndexStatusHandler
    {
        void OnProgressUpdate(IndexProgressInfo info);
        AbortValue CheckForAbort();
    }

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate void dts_pi_IndexStatus_OnProgressUpdateFn(ref dts_pi_IndexProgressInfo prog, IntPtr thisHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate void dts_pi_IndexStatus_OnMergeStatusUpdateFn(ref dts_pi_MergeStatusInfo info, IntPtr thisHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    unsafe internal delegate void dts_pi_IndexStatus_OnVerifyStatusUpdateFn(ref dts_pi_VerifyStatusInfo info, IntPtr thisHandle);

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    unsafe internal struct dts_pi_MergeStatusInfo
    {
        public int structSize;
        public IntPtr text;
        public int docsChecked;
        public int docsToMerge;
        public int docsMerged;
        public int wordsToMerge;
        public int wordsMerged;
        public int step;
        public int docsAdded;
        public int docsSkipped;
        public int docsUpdated;
        public int percentDone;
        /// <summary>
        /// Marshaled inline as exactly 16 ints; a managed copy sent to native code needs an array
        /// of at least 16 elements, or marshaling fails.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
        public int[] reserved;

        /// <summary>
        /// Maps merge counters onto the general progress object: docsToMerge and docsMerged become
        /// FilesToIndex and FilesIndexed, and wordsMerged becomes WordsInIndex. docsChecked,
        /// wordsToMerge, docsAdded, docsSkipped and docsUpdated are dropped. For example, step 10
        /// becomes ixStepMergingIndexes.
        /// </summary>
        public void copyTo(IndexProgressInfo info)
        {
            // A fixed code lets handlers tell merge updates apart from ordinary indexing updates
            // that share IndexProgressInfo.
            info.UpdateType = MessageCode.dtsnIndexMergeJobProgress;
            info.Step = (IndexingStep)step;
            info.PercentDone = percentDone;
            info.FilesToIndex = docsToMerge;
            info.FilesIndexed = docsMerged;
            info.WordsInIndex = wordsMerged;
            // text is decoded as UTF-8 here, whereas the job structs pass strings as UTF-16.
            info.FileName = Utils.MakeStringFromUtf8(text);
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal unsafe struct dts_pi_IndexJob
    {
        public int TimeoutSeconds;
        public int ActionAdd;
        public int ActionCompress;
        public int ActionCreate;
        public int ActionMerge;
        public int ActionRemoveDeleted;
        public int ActionRemoveListed;
        public int ActionVerify;
        public int AutoCommitIntervalMB;
        public int IndexingFlags;
        public int MaxMemToUseMB;
        public int StartingDocId;
        public int ThreadCount;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string EnumerableFields;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ExcludeFilters;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string FoldersToIndex;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string IncludeFilters;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string IndexesToMerge;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string IndexPath;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string StoredFields;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string TempFileDir;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ToAddFileListName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ToRemoveListName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string CreateCompatibleIndexPath;
    }
}
