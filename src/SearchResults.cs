/*
 * Wraps the engine's search results record. Sorting, set operations, added documents, URL and XML
 * encoding and PDF hit work all run in the engine against Native or its handle. Strings and int
 * arrays come back as native handles, which Utils reads and then deletes. Dispose deletes the
 * results handle and resets the record.
 */
namespace evveVan.Engine
{
    using System;

    // The documents a search found (dts_pi_SearchResults), freed with Dispose.
    public class SearchResults : IDisposable
    {
        internal dts_pi_SearchResults Native;

        public int Count
        {
            // Reads the record's count field, which the calls that pass Native by ref can change.
            get { return Native.count; }
        }

        public SearchResultsItem GetItem(int i)
        {
            var item = new dts_pi_SearchResultsItem();
            // The engine decides whether i names an item, and a false answer becomes
            // ArgumentOutOfRangeException.
            if (!EngineApi.dts_pi_SR_GetNthDoc(Native.resultsHandle, i, ref item))
                throw new ArgumentOutOfRangeException(nameof(i));
            var found = new SearchResultsItem();
            item.copyTo(found);
            return found;
        }

        public ErrorReturn Errors { get; } = new ErrorReturn();

        /// <summary>
        /// No sort-key callback is passed, so null goes in its place.
        /// </summary>
        public void Sort(SortFlags flags) => EngineApi.dts_pi_SR_Sort(ref Native, (int)flags, null);
        public bool SetSortKey(int iItem, string key) => EngineApi.dts_pi_SR_SetSortKey(ref Native, iItem, key) != 0;
        public void UnionWith(SearchResults other) => EngineApi.dts_pi_SR_UnionWith(ref Native, ref other.Native);
        public void IntersectionOf(SearchResults a, SearchResults b) => EngineApi.dts_pi_SR_IntersectionOf(ref Native, ref a.Native, ref b.Native);
        /// <summary>
        /// With no hits given, an empty array and a zero count are sent.
        /// </summary>
        public void AddDoc(string indexPath, int docId, params int[] hits) => EngineApi.dts_pi_SR_AddDoc(ref Native, indexPath, docId, hits.Length, hits);
        public void AddDocs(string indexPath, params int[] docIds) => EngineApi.dts_pi_SR_AddDocs(ref Native, indexPath, docIds.Length, docIds);

        public string UrlEncodeItem(int iItem, int maxLen = 0, string indexId = null) => Utils.TakeString(EngineApi.dts_pi_SR_UrlEncodeItem2(ref Native, iItem, maxLen, 0, 0, indexId));
        public bool UrlDecodeItem(string url, string indexPath = null) => EngineApi.dts_pi_SR_UrlDecodeItem(ref Native, url, indexPath) != 0;

        public string SerializeAsXml(int iItem = -1) => Utils.TakeString(EngineApi.dts_pi_SR_SerializeAsXml(ref Native, iItem));
        public bool SerializeFromXml(string xml) => EngineApi.dts_pi_SR_SerializeFromXml(ref Native, xml) != 0;

        public bool AutoUpdateSearchItem(int iItem, string tempFilename = null) => EngineApi.dts_pi_SR_AutoUpdateSearchItem(ref Native, iItem, tempFilename) != 0;

        public string MakePdfWebHighlightFile(int iItem) => Utils.TakeString(EngineApi.dts_pi_SR_MakePdfWebHighlightFile(Native.resultsHandle, iItem));

        // Five ints a hit: page, left, top, right, bottom.
        public int[] CalcPdfHitRects(int iItem, string inputFile = null) => Utils.TakeIntArray(EngineApi.dts_pi_SR_CalcPdfHitRects(ref Native, iItem, inputFile));

        /// <summary>
        /// Unlike CalcPdfHitRects, this stores the engine's errors in Errors. It still returns the
        /// rectangles, or an empty array when none came back.
        /// </summary>
        public int[] ExecuteCalcPdfHitRectsJob(int iItem, string inputFile = null)
        {
            var job = new dts_pi_CalcPdfHitRectsJob { resultsHandle = Native.resultsHandle, resultsItemIndex = iItem, inputFile = inputFile };
            var err = new dts_pi_Error_Return();
            IntPtr rects = EngineApi.dts_pi_ExecuteCalcPdfHitRectsJob(ref job, ref err);
            Errors.Take(ref err);
            return Utils.TakeIntArray(rects);
        }

        public void Dispose()
        {
            // A zero handle is skipped, so Dispose can be called twice.
            if (Native.resultsHandle != IntPtr.Zero)
                EngineApi.dts_pi_SR_DeleteResults(Native.resultsHandle);
            // A fresh default record also sets Count back to zero.
            Native = new dts_pi_SearchResults();
        }
    }
}
