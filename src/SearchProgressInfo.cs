/*
 * Plain data record of a search's progress whose counts are unsigned 32-bit values.
 */
namespace evveVan.Engine
{
    using System;

    // Progress of a search, handed to ISearchStatusHandler.OnProgressUpdate.
    public class SearchProgressInfo
    {
        public MessageCode UpdateType;
        public UInt32 FilesToSearch;
        public UInt32 FilesSearched;
        public UInt32 TotalFileCount;
        public UInt32 TotalHitCount;
        public string IndexPath;
    }
}
