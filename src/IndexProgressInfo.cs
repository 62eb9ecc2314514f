/*
 * Plain data record that IndexJob fills from a progress, merge or verify report before each
 * OnProgressUpdate call.
 */
namespace evveVan.Engine
{
    // Progress of an index job, handed to IIndexStatusHandler.OnProgressUpdate.
    public class IndexProgressInfo
    {
        public MessageCode UpdateType;
        public IndexingStep Step;
        public int PercentDone;
        public int FilesToIndex;
        public int FilesIndexed;
        public int DocsInIndex;
        public int WordsInIndex;
        public string FileName;
        public string IndexPath;
    }
}
