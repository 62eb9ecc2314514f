/*
 * Builds an index from three one-file folders a, b and c, then checks what SearchResults does with
 * the results of a search. This covers sorting by several keys, adding documents by id,
 * intersecting and uniting result sets, refreshing an item after its file changes, PDF hit
 * rectangles and highlights, and round trips through URL encoding and XML. Run passes each test
 * the search results plus two empty sets to fill, and disposes all three afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace evveVan.Engine.Tests
{
    public class SearchResultsTests
    {
        // a, b, c are docs 1, 2, 3.
        static string Index(TestFolder dir, string name)
        {
            var job = new IndexJob { IndexPath = dir.Path + "/" + name, ActionCreate = true, ActionAdd = true };
            // The first character of each string names both the folder and the file, and the rest
            // is the file's text.
            foreach (var t in new[] { "aapple banana apple apple", "bbanana cherry\napple", "ccherry apple pie apple tail" })
                job.FoldersToIndex.Add(Path.GetDirectoryName(dir.Write(t[0] + "/" + t[0], t.Substring(1))));
            job.Execute();
            return job.IndexPath;
        }

        // test gets the results and two empty ones.
        static void Run(string request, Action<TestFolder, SearchResults, SearchResults, SearchResults> test)
        {
            using (var dir = new TestFolder())
            {
                var job = new SearchJob { Request = request, IndexesToSearch = { Index(dir, "ix") } };
                job.Execute();
                using (SearchResults r = job.Results, a = new SearchResults(), b = new SearchResults())
                    test(dir, r, a, b);
            }
        }

        static string Names(SearchResults r) => string.Concat(Enumerable.Range(0, r.Count).Select(i => Path.GetFileName(r.GetItem(i).Filename)));

        static string Dump(SearchResultsItem i) => $"{i.Filename}{i.IndexRetrievedFrom}{i.SortKey}{string.Join(",", i.Hits)}{i.Size}{i.Modified}";

        [Fact]
        public void SortsCombinesAndUpdatesResults() => Run("cherry", (dir, r, _, __) =>
        {
            // "cherry" finds b and c, and adding doc 1 brings in a; the name sort returns c, b, a.
            r.AddDocs(dir.Path + "/ix", 1);
            r.Sort(SortFlags.dtsSortByName);
            Assert.Equal("cba", Names(r));
            File.WriteAllText(r.GetItem(1).Filename, "pie\n a cherry cherry");
            // The file is rewritten first, so the refresh must find the new cherry hits.
            Assert.True(r.AutoUpdateSearchItem(1));
            Assert.Equal(new[] { 1, 18, 12, 54, 24, 1, 60, 12, 96, 24 }, r.ExecuteCalcPdfHitRectsJob(1));
            Assert.Contains("<loc pg=0 pos=3 len=1>", r.MakePdfWebHighlightFile(1));
            // There is no item 5, so the result is empty and the error code is set.
            Assert.Empty(r.ExecuteCalcPdfHitRectsJob(5));
            Assert.Equal(1, r.Errors.Code);
        });

        [Fact]
        public void SortsByTheKeyNamedBothWays() => Run("apple", (dir, r, _, __) =>
        {
            // Apple hits are a 3, b 1 and c 2, so ascending order is b, c, a.
            r.Sort(SortFlags.dtsSortByHits | SortFlags.dtsSortAscending);
            Assert.Equal("bca", Names(r));
            r.Sort(SortFlags.dtsSortBySize);
            // By text length c (27) is largest, then a (24), then b (19).
            Assert.Equal("cab", Names(r));
            Assert.True(r.SetSortKey(0, "y") && r.SetSortKey(1, "x") && r.SetSortKey(2, "z"));
            // After the size sort, items 0 to 2 are c, a, b, so the keys x, y, z give a, c, b.
            r.Sort(SortFlags.dtsSortBySortKey | SortFlags.dtsSortAscending);
            Assert.Equal("acb", Names(r));
        });

        [Fact]
        public void CombinesByIndexAndDocumentId() => Run("cherry", (dir, two, one, both) =>
        {
            // Doc 9 does not exist, so only a and b are added.
            one.AddDocs(dir.Path + "/ix", 1, 2, 9);
            two.AddDoc(Index(dir, "ix2"), 1);
            // Doc 1 of ix2 has the same id as a, but comes from another index, so only b is
            // shared.
            both.IntersectionOf(one, two);
            Assert.Equal("b", Names(both));
            one.UnionWith(two);
            Assert.Equal("abca", Names(one));
        });

        [Fact]
        public void UrlAndXmlGiveBackTheItems() => Run("apple", (dir, r, url, xml) =>
        {
            string a = Dump(r.GetItem(0)), u = r.UrlEncodeItem(0, 0, "/x"), ix = dir.Path + "/ix";
            // Without the index path the decode fails.
            Assert.False(url.UrlDecodeItem(u));
            Assert.True(url.UrlDecodeItem(u, ix) && url.UrlDecodeItem(r.UrlEncodeItem(0, u.Length - 1, "/x"), ix));
            Assert.Equal(a + "0,2", Dump(url.GetItem(0)) + string.Join(",", url.GetItem(1).Hits));
            // The sort key holds XML special characters, so the round trip must escape them.
            r.SetSortKey(1, "<\"&amp;'>");
            Assert.True(xml.SerializeFromXml(r.SerializeAsXml()));
            Assert.Equal(a + Dump(r.GetItem(1)), Dump(xml.GetItem(0)) + Dump(xml.GetItem(1)));
            // Passing 1 serializes item 1 alone, which is c.
            Assert.True(xml.SerializeFromXml(r.SerializeAsXml(1)) && Names(xml) == "c");
            Assert.False(xml.SerializeFromXml("<x/>"));
        });
    }
}
