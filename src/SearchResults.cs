namespace evveVan.Engine
{
    using System;

    // The documents a search found (dts_pi_SearchResults), freed with Dispose.
    public class SearchResults : IDisposable
    {
        internal dts_pi_SearchResults Native;

        public int Count
        {
            get { return Native.count; }
        }

        public SearchResultsItem this[int i]
        {
            get { return GetItem(i); }
        }

        public SearchResultsItem GetItem(int i)
        {
            var native = new dts_pi_SearchResultsItem();
            if (!EngineApi.dts_pi_SR_GetNthDoc(Native.resultsHandle, i, ref native))
                throw new ArgumentOutOfRangeException(nameof(i));
            var item = new SearchResultsItem();
            native.copyTo(item);
            return item;
        }

        public void Dispose()
        {
            if (Native.resultsHandle != IntPtr.Zero)
                EngineApi.dts_pi_SR_DeleteResults(Native.resultsHandle);
            Native = new dts_pi_SearchResults();
            GC.SuppressFinalize(this);
        }

        ~SearchResults()
        {
            Dispose();
        }
    }
}
