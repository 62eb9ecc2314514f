/*
 * Gathers an index job's settings and runs it in one Execute call. Flags and lists are flattened
 * into a dts_pi_IndexJob, and the optional status handler and data sources become native callback
 * records. The engine then runs with either one data source or an array of them. Afterwards each
 * source's last document copies are released and the engine's errors go to Errors.
 */
namespace evveVan.Engine
{
    using System;
    using System.Collections.Generic;

    // Creates and updates an index (dts_pi_IndexJob, dts_pi_ExecuteIndexJob, dts_pi_ExecuteIndexJob2).
    public class IndexJob
    {
        public string IndexPath;
        public bool ActionCreate;
        public bool ActionAdd;
        public bool ActionMerge;
        public bool ActionRemoveDeleted;
        public bool ActionRemoveListed;
        public bool ActionCompress;
        public bool ActionVerify;
        public IndexingFlags IndexingFlags;
        public List<string> FoldersToIndex = new List<string>();
        public List<string> IncludeFilters = new List<string>();
        public List<string> ExcludeFilters = new List<string>();
        public List<string> IndexesToMerge = new List<string>();
        public string ToRemoveListName;
        public DataSource DataSourceToIndex;
        // Several, indexed with DataSourceToIndex through a data source array.
        public List<DataSource> DataSources = new List<DataSource>();
        public IIndexStatusHandler StatusHandler;
        public ErrorReturn Errors { get; } = new ErrorReturn();

        // Runs the job; its errors are in Errors.
        public bool Execute()
        {
            // Booleans become 1 or 0, and each list becomes one tab-separated string. For example,
            // folders "a" and "b" give "a\tb", and an empty list gives an empty string.
            var job = new dts_pi_IndexJob
            {
                ActionCreate = ActionCreate ? 1 : 0,
                ActionAdd = ActionAdd ? 1 : 0,
                ActionMerge = ActionMerge ? 1 : 0,
                ActionRemoveDeleted = ActionRemoveDeleted ? 1 : 0,
                ActionRemoveListed = ActionRemoveListed ? 1 : 0,
                ActionCompress = ActionCompress ? 1 : 0,
                ActionVerify = ActionVerify ? 1 : 0,
                IndexingFlags = (int)IndexingFlags,
                IndexPath = IndexPath,
                FoldersToIndex = string.Join("\t", FoldersToIndex),
                IncludeFilters = string.Join("\t", IncludeFilters),
                ExcludeFilters = string.Join("\t", ExcludeFilters),
                IndexesToMerge = string.Join("\t", IndexesToMerge),
                ToRemoveListName = ToRemoveListName,
            };
            var err = new dts_pi_Error_Return();
            var handler = MakeStatusHandler();
            // In the array, DataSourceToIndex comes first when it is set, followed by DataSources
            // in list order.
            var sources = new List<DataSource>(DataSources);
            if (DataSourceToIndex != null)
                sources.Insert(0, DataSourceToIndex);
            // With no DataSources the single-source call is used. If DataSourceToIndex is also
            // null, a zeroed dts_pi_DataSource is passed.
            if (DataSources.Count == 0)
            {
                var dataSource = DataSourceToIndex?.MakeNative() ?? new dts_pi_DataSource();
                EngineApi.dts_pi_ExecuteIndexJob(ref job, ref err, ref dataSource, ref handler);
            }
            else
            {
                var array = new dts_pi_DataSourceArray();
                foreach (var source in sources)
                {
                    // MakeNative reuses each source's stored delegates, so a source's callbacks
                    // stay the same across runs.
                    var dataSource = source.MakeNative();
                    EngineApi.dts_pi_DataSourceArrayAdd(ref array, ref dataSource);
                }
                EngineApi.dts_pi_ExecuteIndexJob2(ref job, ref err, ref array, ref handler);
                // The array is disposed only after the run returns, because the engine calls into
                // the sources during the run.
                EngineApi.dts_pi_DataSourceArrayDispose(ref array);
            }
            // This frees each source's last document copies, DataSourceToIndex included.
            sources.ForEach(s => s.Release());
            // Keeps this object, and so its delegate fields, reachable until the native calls have
            // returned.
            GC.KeepAlive(this);
            Errors.Take(ref err);
            return !Errors.Failed;
        }

        // The delegates are kept in fields so they live while the engine may call them.
        private dts_pi_IndexStatus_OnProgressUpdateFn onProgressUpdate;
        private dts_pi_IndexStatus_OnMergeStatusUpdateFn onMergeStatusUpdate;
        private dts_pi_IndexStatus_OnVerifyStatusUpdateFn onVerifyStatusUpdate;
        private dts_pi_CheckForAbortStaticFn checkForAbort;

        private dts_pi_IndexStatusHandler MakeStatusHandler()
        {
            var handler = new dts_pi_IndexStatusHandler();
            // Without a handler, a zeroed record is passed and no callbacks are made.
            if (StatusHandler == null)
                return handler;
            // Progress, merge and verify reports are each copied into an IndexProgressInfo by
            // their native record's copyTo, and all of them reach OnProgressUpdate.
            onProgressUpdate = (ref dts_pi_IndexProgressInfo prog, IntPtr h) => Report(prog.copyTo);
            onMergeStatusUpdate = (ref dts_pi_MergeStatusInfo merge, IntPtr h) => Report(merge.copyTo);
            onVerifyStatusUpdate = (ref dts_pi_VerifyStatusInfo verify, IntPtr h) => Report(verify.copyTo);
            // The AbortValue answer is sent as its int value: 0, 1 or 2.
            checkForAbort = thisHandle => (int)StatusHandler.CheckForAbort();
            handler.bHaveData = 1;
            handler.pOnProgressUpdateFn = onProgressUpdate;
            handler.pOnMergeStatusUpdateFn = onMergeStatusUpdate;
            handler.pOnVerifyStatusUpdateFn = onVerifyStatusUpdate;
            handler.pCheckForAbortFn = checkForAbort;
            return handler;
        }

        /// <summary>
        /// copyTo fills a fresh object, so no values carry over from an earlier report.
        /// </summary>
        private void Report(Action<IndexProgressInfo> copyTo)
        {
            var info = new IndexProgressInfo();
            copyTo(info);
            StatusHandler.OnProgressUpdate(info);
        }
    }
}
