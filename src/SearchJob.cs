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
        public ISearchStatusHandler StatusHandler;
        public SearchResults Results { get; private set; }
        public ErrorReturn Errors { get; } = new ErrorReturn();

        // Runs the search into a new Results, which the caller disposes.
        public bool Execute()
        {
            var job = MakeJob();
            var err = new dts_pi_Error_Return();
            var s = StatusHandler;
            handler = s == null ? new dts_pi_SearchStatusHandler() : new dts_pi_SearchStatusHandler
            {
                bHaveData = 1,
                pOnFoundFn = (ref item, ref ret, h) =>
                {
                    var found = new SearchResultsItem();
                    item.copyTo(found);
                    s.OnFound(found);
                },
                pOnProgressUpdateFn = (ref prog, ref file, h) =>
                {
                    var info = new SearchProgressInfo();
                    prog.copyTo(info);
                    s.OnProgressUpdate(info);
                },
                pOnSearchingFileFn = (file, filesToSearch, filesSearched, h) => s.OnSearchingFile(Utils.MakeStringFromUtf8(file), filesSearched, filesToSearch),
                pOnSearchingIndexFn = (indexPath, h) => s.OnSearchingIndex(Utils.MakeStringFromUtf8(indexPath)),
                pCheckForAbortFn = h => (int)s.CheckForAbort(),
            };
            Results = new SearchResults();
            EngineApi.dts_pi_ExecuteSearchJob(ref job, ref Results.Native, ref err, ref handler);
            GC.KeepAlive(this);
            Errors.Take(ref err);
            return !Errors.Failed;
        }

        // Kept in a field so its delegates live while the engine may call them.
        private dts_pi_SearchStatusHandler handler;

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
            };
        }
    }
}
