/*
 * Builds small indexes from text files in a temporary folder and checks SearchFilter against them.
 * The tests build filters from search results or from item selections, combine them with And, Or
 * and AndNot, copy and compare them, and write them to a file and read them back. They also check
 * that a reloaded filter reports when its index has changed. MakeIndex and Search wrap IndexJob
 * and SearchJob and assert that each job succeeds.
 */
using System.IO;
using Xunit;

namespace evveVan.Engine.Tests
{
    public class SearchFilterTests
    {
        // Indexes texts as files ('_' for space) of folder name into name.ix.
        static string MakeIndex(TestFolder dir, string name, params string[] texts)
        {
            foreach (var t in texts)
                dir.Write(name + "/" + t + ".txt", t.Replace('_', ' '));
            string ix = dir.Path + "/" + name + ".ix";
            // The index is created only when its folder is missing, so a second call with the same
            // name adds to the existing index; the expiry test relies on this.
            var job = new IndexJob { IndexPath = ix, ActionCreate = !Directory.Exists(ix), ActionAdd = true };
            job.FoldersToIndex.Add(dir.Path + "/" + name);
            Assert.True(job.Execute());
            return ix;
        }

        /// <summary>
        /// A null filter leaves the search unrestricted.
        /// </summary>
        static SearchResults Search(string index, string request, SearchFilter filter = null)
        {
            var job = new SearchJob { Request = request, SearchFilter = filter };
            job.IndexesToSearch.Add(index);
            Assert.True(job.Execute());
            return job.Results;
        }

        [Fact]
        public void ReloadedFilterRestrictsASearch()
        {
            using (var dir = new TestFolder())
            {
                string ix = MakeIndex(dir, "d", "red_apple", "green_apple", "red_pear"), file = dir.Path + "/f";
                // f keeps the "red" hits, red_apple and red_pear; g selects the "pear" hit,
                // red_pear, in its own copy of the same index.
                SearchFilter f = SearchFilter.FromSearchResults(Search(ix, "red")), g = new SearchFilter();
                g.SelectItemsBySearch(g.AddIndex(ix), new SearchJob { Request = "pear" }, true);
                // Removing g from f leaves only red_apple, so the later "apple" search through the
                // reloaded filter drops green_apple.
                f.AndNot(g);
                Assert.True(f.Write(file));
                var found = Search(ix, "apple", SearchFilter.Read(file));
                Assert.Equal(1, found.Count);
                Assert.EndsWith("red_apple.txt", found.GetItem(0).Filename);
            }
        }

        [Fact]
        public void CombinationsMatchIndexesByPath()
        {
            using (var dir = new TestFolder())
            {
                string a = MakeIndex(dir, "a", "one", "two", "three"), b = MakeIndex(dir, "b", "four");
                SearchFilter x = new SearchFilter(), y = new SearchFilter();
                // x selects items 1 and up in a, then deselects item 2, which leaves {1,3}.
                x.SelectItems(x.AddIndex(a), 1, int.MaxValue, true);
                x.SelectItems(0, new[] { 2 }, false);
                y.SelectAll(y.AddIndex(b));
                // In y, b is added first and a second, so a sits at a different position than in
                // x; the combined results at x's index 0 show that indexes are matched by path.
                // For example, And gives {1,3}∩{2,3}={3}.
                y.SelectItems(y.AddIndex(a), 2, 3, true);
                SearchFilter and = x.Copy(), or = x.Copy(), not = x.Copy();
                and.And(y);
                or.Or(y);
                not.AndNot(y);
                Assert.Equal(new[] { 3 }, and.GetItems(0));
                Assert.Equal(new[] { 1, 2, 3 }, or.GetItems(0));
                Assert.Equal(new[] { 1 }, not.GetItems(0));
                // y now holds the same selections as or, only in a different index order, and
                // still counts as equal.
                y.Or(x);
                Assert.True(y.Equals(or));
                or.SelectNone(1);
                Assert.False(y.Equals(or));
                // Index 0 of y is b, which x lacks, so And empties it.
                y.And(x);
                Assert.Empty(y.GetItems(0));
                Assert.False(x.Equals(y));
            }
        }

        [Fact]
        public void ReloadedFilterExpiresAsIndexChanges()
        {
            using (var dir = new TestFolder())
            {
                string ix = MakeIndex(dir, "d", "one", "two"), file = dir.Path + "/f";
                var f = new SearchFilter();
                f.SelectAll(f.AddIndex(ix));
                Assert.True(f.Write(file));
                // A file that was not written by Write reads back as null.
                Assert.Null(SearchFilter.Read(ix + "/index.dat"));
                f = SearchFilter.Read(file);
                Assert.True(f.GetExpiredState(out bool old, out bool more) && !old && !more);
                // Backdating one file and then reindexing with no new files makes the filter
                // report old but not more.
                File.SetLastWriteTimeUtc(dir.Path + "/d/one.txt", System.DateTime.UnixEpoch);
                MakeIndex(dir, "d");
                Assert.True(f.GetExpiredState(out old, out more) && old && !more);
                MakeIndex(dir, "d", "three");
                Assert.True(f.GetExpiredState(out old, out more) && more);
                // Adding a path that is not an index makes GetExpiredState return false.
                f.AddIndex(ix + "2");
                Assert.False(f.GetExpiredState(out old, out more));
            }
        }
    }
}
