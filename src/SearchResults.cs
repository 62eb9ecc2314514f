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

        public SearchResultsItem GetItem(int i)
        {
            var item = new dts_pi_SearchResultsItem();
            if (!EngineApi.dts_pi_SR_GetNthDoc(Native.resultsHandle, i, ref item))
                throw new ArgumentOutOfRangeException(nameof(i));
            var found = new SearchResultsItem();
            item.copyTo(found);
            return found;
        }

        public void Dispose()
        {
            if (Native.resultsHandle != IntPtr.Zero)
                EngineApi.dts_pi_SR_DeleteResults(Native.resultsHandle);
            Native = new dts_pi_SearchResults();
        }
    }
}
