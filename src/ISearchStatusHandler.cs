/*
 * Callbacks a search reports to: progress, each found item, the file or index being searched, and
 * abort polling.
 */
namespace evveVan.Engine
{
    public interface ISearchStatusHandler
    {
        void OnProgressUpdate(SearchProgressInfo info);
        void OnFound(SearchResultsItem item);
        void OnSearchingFile(string name, int filesSearched, int filesToSearch);
        void OnSearchingIndex(string name);
        AbortValue CheckForAbort();
    }
}
