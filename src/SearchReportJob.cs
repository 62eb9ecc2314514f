/*
 * Builds a report of hit context for chosen items of search results. The constructor attaches the
 * results to a native job, and the Select methods choose the items. Execute copies the settings
 * and output options into the job, runs it, and returns the text or file and the errors through
 * OutputInfo. Dispose frees the native job.
 */
namespace evveVan.Engine
{
    using System;

    // The context of the hits of the selected items of search results (dts_pi_SearchReportJob).
    public class SearchReportJob : OutputInfo, IDisposable
    {
        public ReportFlags Flags;
        public string ContextHeader, ContextFooter, ContextSeparator, FileFooter;
        public string FileHeader; // %filename% is replaced by the document's name
        /// <summary>
        /// WordsOfContext starts at 10, while MaxContextBlocks and ParagraphsOfContext start at 0.
        /// </summary>
        public int MaxContextBlocks, ParagraphsOfContext, WordsOfContext = 10;
        private dts_pi_SearchReportJob job;

        public SearchReportJob(SearchResults results)
        {
            EngineApi.dts_pi_SearchReportJob_SetResults(ref job, ref results.Native);
        }

        public void SelectAll() { EngineApi.dts_pi_SearchReportJob_SelectAll(ref job); }
        public void ClearSelections() { EngineApi.dts_pi_SearchReportJob_ClearSelections(ref job); }
        public void SelectRange(int first, int last) { EngineApi.dts_pi_SearchReportJob_SelectRange(ref job, first, last); }

        public bool Execute()
        {
            // Settings are copied again on every Execute, so changes made between runs apply while
            // the selections stay in job.
            job.Flags = (int)Flags;
            job.ContextHeader = ContextHeader;
            job.ContextFooter = ContextFooter;
            job.ContextSeparator = ContextSeparator;
            job.FileHeader = FileHeader;
            job.FileFooter = FileFooter;
            job.MaxContextBlocks = MaxContextBlocks;
            job.ParagraphsOfContext = ParagraphsOfContext;
            job.WordsOfContext = WordsOfContext;
            var o = MakeOutputInfo();
            var ret = new dts_pi_FileConverter_Return();
            var err = new dts_pi_Error_Return();
            EngineApi.dts_pi_ExecuteSearchReportJob(ref job, ref o, ref ret, ref err);
            return Take(ref ret, ref err);
        }

        public void Dispose()
        {
            EngineApi.dts_pi_DisposeSearchReportJob(ref job);
        }
    }
}
