namespace evveVan.Engine
{
    using System;
    using System.Collections.Generic;

    // Searches indexes and folders not indexed (dts_pi_SearchJob, dts_pi_ExecuteSearchJob).
    public class SearchJob
    {
        public string Request;
        public SearchFlags SearchFlags;
        public int MaxFilesToRetrieve;
        public int AutoStopLimit;
        public List<string> IndexesToSearch = new List<string>();
        public List<string> FoldersToSearch = new List<string>();
        public List<string> IncludeFilters = new List<string>();
        public List<string> ExcludeFilters = new List<string>();
        public UnindexedSearchFlags UnindexedSearchFlags;
        public SearchFilter SearchFilter;
        public ISearchStatusHandler StatusHandler;
        public SearchResults Results { get; private set; }
        public ErrorReturn Errors { get; } = new ErrorReturn();

        // Runs the search into a new Results (the caller disposes it); its errors are in Errors.
        public bool Execute()
        {
            var job = MakeJob();
            var err = new dts_pi_Error_Return();
            var handler = MakeStatusHandler();
            Results = new SearchResults();
            EngineApi.dts_pi_ExecuteSearchJob(ref job, ref Results.Native, ref err, ref handler);
            GC.KeepAlive(this);
            Errors.Take(ref err);
            return !Errors.Failed;
        }

        internal dts_pi_SearchJob MakeJob()
        {
            return new dts_pi_SearchJob
            {
                AutoStopLimit = AutoStopLimit,
                MaxFilesToRetrieve = MaxFilesToRetrieve,
                SearchFlags = (int)SearchFlags,
                Request = Request,
                IndexesToSearch = string.Join("\t", IndexesToSearch),
                FoldersToSearch = string.Join("\t", FoldersToSearch),
                IncludeFilters = string.Join("\t", IncludeFilters),
                ExcludeFilters = string.Join("\t", ExcludeFilters),
                UnindexedSearchFlags = (int)UnindexedSearchFlags,
                SearchFilterHandle = SearchFilter == null ? IntPtr.Zero : SearchFilter.Handle,
            };
        }

        // The delegates are kept in fields so they live while the engine may call them.
        private dts_pi_SearchStatus_OnFoundFn onFound;
        private dts_pi_SearchStatus_OnProgressUpdateFn onProgressUpdate;
        private dts_pi_SearchStatus_OnSearchingFileFn onSearchingFile;
        private dts_pi_SearchStatus_OnSearchingIndexFn onSearchingIndex;
        private dts_pi_CheckForAbortStaticFn checkForAbort;

        private dts_pi_SearchStatusHandler MakeStatusHandler()
        {
            var handler = new dts_pi_SearchStatusHandler();
            if (StatusHandler == null)
                return handler;
            onFound = (ref dts_pi_SearchResultsItem found, ref dts_pi_SearchProgressReturn ret, IntPtr thisHandle) =>
            {
                var item = new SearchResultsItem();
                found.copyTo(item);
                StatusHandler.OnFound(item);
            };
            onProgressUpdate = (ref dts_pi_SearchProgressInfo prog, ref dts_pi_SearchFileInfo file, IntPtr thisHandle) =>
            {
                var info = new SearchProgressInfo();
                prog.copyTo(info);
                StatusHandler.OnProgressUpdate(info);
            };
            onSearchingFile = (file, filesToSearch, filesSearched, thisHandle) =>
                StatusHandler.OnSearchingFile(Utils.MakeStringFromUtf8(file), filesSearched, filesToSearch);
            onSearchingIndex = (indexPath, thisHandle) => StatusHandler.OnSearchingIndex(Utils.MakeStringFromUtf8(indexPath));
            checkForAbort = thisHandle => (int)StatusHandler.CheckForAbort();
            handler.bHaveData = 1;
            handler.pOnFoundFn = onFound;
            handler.pOnProgressUpdateFn = onProgressUpdate;
            handler.pOnSearchingFileFn = onSearchingFile;
            handler.pOnSearchingIndexFn = onSearchingIndex;
            handler.pCheckForAbortFn = checkForAbort;
            return handler;
        }
    }
}
