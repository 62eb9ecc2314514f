/*
 * Declares sequential, 8-byte-packed layouts that mirror the engine's indexing structures so they
 * can be passed across the native boundary. Two tables hold delegates the engine calls back: one
 * reports progress and checks for abort, the other lets it pull documents from the caller. Two
 * more structures carry progress and index summaries that the engine fills in. Their copyTo
 * methods move those values into managed objects, reading UTF-8 strings and turning seconds since
 * 1970 into dates through Utils.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The field order and packing must match the native structure, because the engine reads it by
    /// position, and each delegate field is marshaled as a function pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_IndexStatusHandler
    {
        public int bHaveData;
        public IntPtr thisHandle;
        public dts_pi_IndexStatus_OnProgressUpdateFn pOnProgressUpdateFn;
        public dts_pi_IndexStatus_OnMergeStatusUpdateFn pOnMergeStatusUpdateFn;
        public dts_pi_IndexStatus_OnVerifyStatusUpdateFn pOnVerifyStatusUpdateFn;
        public dts_pi_CheckForAbortStaticFn pCheckForAbortFn;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_IndexProgressInfo
    {
        public int structSize;
        public int updateType;
        public int step;
        public int percentDone;
        public int filesToIndex;
        public int filesIndexed;
        public int docsInIndex;
        public int wordsInIndex;
        public IntPtr fileName;  // UTF-8
        public IntPtr indexPath; // UTF-8

        /// <summary>
        /// The update type and step are cast to the managed enums without any check, so a code the
        /// enums do not define is kept as its raw number.
        /// </summary>
        public void copyTo(IndexProgressInfo info)
        {
            info.UpdateType   = (MessageCode)this.updateType;
            info.Step         = (IndexingStep)this.step;
            info.PercentDone  = this.percentDone;
            info.FilesToIndex = this.filesToIndex;
            info.FilesIndexed = this.filesIndexed;
            info.DocsInIndex  = this.docsInIndex;
            info.WordsInIndex = this.wordsInIndex;
            // These two strings are read as UTF-8, whereas the strings of dts_pi_DataSourceDoc are
            // UTF-16.
            info.FileName     = Utils.MakeStringFromUtf8(this.fileName);
            info.IndexPath    = Utils.MakeStringFromUtf8(this.indexPath);
        }
    }

    // The caller's data source: the engine calls back through these to read its documents
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_DataSource
    {
        public int bHaveData;
        public IntPtr thisHandle;
        public dts_pi_DataSource_GetNextDocFn pGetNextDocFn;
        public dts_pi_DataSource_RewindFn pRewindFn;
        public dts_pi_DataSource_NotifyDocResultFn pNotifyDocResultFn;
    }

    // One document a data source hands to the engine; its content comes in a dts_pi_Stream
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_DataSourceDoc
    {
        public IntPtr Name;        // UTF-16
        public IntPtr Fields;      // UTF-16, name and value pairs separated by tabs
        public long ModifiedTime;  // seconds since 1970, UTC
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_IndexInfo
    {
        public int structSize;
        public int docCount;
        public int obsoleteCount;
        public int wordCount;
        public int flags;
        /// <summary>
        /// The index size is a 64-bit long, so values beyond the int range fit, while the counts
        /// above are 32-bit ints.
        /// </summary>
        public long indexSize;
        public long createdDate;  // seconds since 1970, UTC
        public long updatedDate;
        public long compressedDate;

        /// <summary>
        /// structSize is not copied, flags is cast to IndexingFlags unchecked, and each of the
        /// three dates goes through Utils.MakeDate.
        /// </summary>
        public void copyTo(IndexInfo info)
        {
            info.DocCount = docCount;
            info.ObsoleteCount = obsoleteCount;
            info.WordCount = wordCount;
            info.Flags = (IndexingFlags)flags;
            info.IndexSize = indexSize;
            info.Created = Utils.MakeDate(createdDate);
            info.Updated = Utils.MakeDate(updatedDate);
            info.Compressed = Utils.MakeDate(compressedDate);
        }
    }
}
