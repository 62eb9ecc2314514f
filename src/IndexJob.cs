namespace evveVan.Engine
{
    using System;
    using System.Collections.Generic;

    // Creates and updates an index (dts_pi_IndexJob, dts_pi_ExecuteIndexJob).
    public class IndexJob
    {
        public string IndexPath;
        public bool ActionCreate;
        public bool ActionAdd;
        public IndexingFlags IndexingFlags;
        public List<string> FoldersToIndex = new List<string>();
        public List<string> IncludeFilters = new List<string>();
        public List<string> ExcludeFilters = new List<string>();
        public IIndexStatusHandler StatusHandler;
        public ErrorReturn Errors { get; } = new ErrorReturn();

        // Runs the job; its errors are in Errors.
        public bool Execute()
        {
            var job = new dts_pi_IndexJob
            {
                ActionCreate = ActionCreate ? 1 : 0,
                ActionAdd = ActionAdd ? 1 : 0,
                IndexingFlags = (int)IndexingFlags,
                IndexPath = IndexPath,
                FoldersToIndex = string.Join("\t", FoldersToIndex),
                IncludeFilters = string.Join("\t", IncludeFilters),
                ExcludeFilters = string.Join("\t", ExcludeFilters),
            };
            var err = new dts_pi_Error_Return();
            var dataSource = new dts_pi_DataSource();
            var handler = MakeStatusHandler();
            EngineApi.dts_pi_ExecuteIndexJob(ref job, ref err, ref dataSource, ref handler);
            GC.KeepAlive(this);
            Errors.Take(ref err);
            return !Errors.Failed;
        }

        // The delegates are kept in fields so they live while the engine may call them.
        private dts_pi_IndexStatus_OnProgressUpdateFn onProgressUpdate;
        private dts_pi_CheckForAbortStaticFn checkForAbort;

        private dts_pi_IndexStatusHandler MakeStatusHandler()
        {
            var handler = new dts_pi_IndexStatusHandler();
            if (StatusHandler == null)
                return handler;
            onProgressUpdate = (ref dts_pi_IndexProgressInfo prog, IntPtr thisHandle) =>
            {
                var info = new IndexProgressInfo();
                prog.copyTo(info);
                StatusHandler.OnProgressUpdate(info);
            };
            checkForAbort = thisHandle => (int)StatusHandler.CheckForAbort();
            handler.bHaveData = 1;
            handler.pOnProgressUpdateFn = onProgressUpdate;
            handler.pCheckForAbortFn = checkForAbort;
            return handler;
        }
    }
}
