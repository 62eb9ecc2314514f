/*
 * Plain data copy of one found document filled by SearchResults.GetItem, with Hits holding the
 * hits and HitCount holding their number.
 */
namespace evveVan.Engine
{
    using System;

    // One document found by a search.
    public class SearchResultsItem
    {
        public string Filename;
        public string Title;
        public string IndexRetrievedFrom;
        public string SortKey;
        public int[] Hits;
        public int HitCount;
        public int DocId;
        public int Score;
        public int Size;
        public TypeId TypeId;
        public int WhichIndex;
        public DateTime Modified;
    }
}
