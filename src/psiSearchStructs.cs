/*
 * Mirrors the engine's search structures with the same sequential, 8-byte packing. It covers a
 * result set handle and count, one result item, the file being searched during progress reports,
 * and the table of search callbacks with an abort check. Only the result item has a copyTo, which
 * fills a managed SearchResultsItem by reading its UTF-8 strings, hit array and date through
 * Utils.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    // A set of search results the engine holds
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchResults
    {
        public IntPtr resultsHandle;
        public int count;
    }

    // One item of search results; its strings and hits stay the engine's
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchResultsItem
    {
        public int structSize;
        public IntPtr filename;
        public IntPtr title;
        public IntPtr indexRetrievedFrom;
        public IntPtr sortKey;
        /// <summary>
        /// copyTo passes hits and hitCount together to Utils.MakeIntArray, so the pointer and the
        /// count must describe the same block.
        /// </summary>
        public IntPtr hits;
        public int hitCount;
        public int docId;
        public int score;
        public int size;
        public int typeId;
        public int whichIndex;
        public long modified; // seconds since 1970, UTC

        /// <summary>
        /// HitCount is taken from hitCount and not from the built array, typeId is cast to TypeId
        /// without a check, and structSize is not copied.
        /// </summary>
        public void copyTo(SearchResultsItem item)
        {
            item.Filename           = Utils.MakeStringFromUtf8(this.filename);
            item.Title              = Utils.MakeStringFromUtf8(this.title);
            item.IndexRetrievedFrom = Utils.MakeStringFromUtf8(this.indexRetrievedFrom);
            item.SortKey            = Utils.MakeStringFromUtf8(this.sortKey);
            item.Hits               = Utils.MakeIntArray(this.hits, this.hitCount);
            item.HitCount           = this.hitCount;
            item.DocId              = this.docId;
            item.Score              = this.score;
            item.Size               = this.size;
            item.TypeId             = (TypeId)this.typeId;
            item.WhichIndex         = this.whichIndex;
            item.Modified           = Utils.MakeDate(this.modified);
        }
    }

    // The file being searched when progress is reported
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchFileInfo
    {
        public int structSize;
        public IntPtr filename;
        public int hitCount;
    }

    /// <summary>
    /// Follows the index status handler's pattern, with four search callbacks ahead of the shared
    /// abort check, and its field order must match the native structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchStatusHandler
    {
        public int bHaveData;
        public IntPtr thisHandle;
        public dts_pi_SearchStatus_OnFoundFn pOnFoundFn;
        public dts_pi_SearchStatus_OnProgressUpdateFn pOnProgressUpdateFn;
        public dts_pi_SearchStatus_OnSearchingFileFn pOnSearchingFileFn;
        public dts_pi_SearchStatus_OnSearchingIndexFn pOnSearchingIndexFn;
        public dts_pi_CheckForAbortStaticFn pCheckForAbortFn;
    }
}
