/*
 * Runs searches over an index built from d/ and over the unindexed folder p/, and checks the
 * results, the status handler's callbacks, the search options, and how errors are reported.
 * Recorder logs each callback as a string so that callback order can be asserted. Found attaches
 * an optional handler, runs the job, and formats each result as its file name and hit count joined
 * by commas.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace evveVan.Engine.Tests
{
    public class SearchJobTests
    {
        class Recorder : ISearchStatusHandler
        {
            public List<string> Log = new List<string>();
            public bool Abort;
            public void OnProgressUpdate(SearchProgressInfo p) => Log.Add($"{p.UpdateType} {p.TotalFileCount} {p.TotalHitCount}");
            public void OnFound(SearchResultsItem it) => Log.Add($"+{Path.GetFileName(it.Filename)} {it.HitCount}");
            public void OnSearchingFile(string n, int searched, int toSearch) => Log.Add($"{Path.GetFileName(n)} {searched}/{toSearch}");
            public void OnSearchingIndex(string n) => Log.Add(n);
            /// <summary>
            /// Setting Abort makes every abort check ask the search to stop.
            /// </summary>
            public AbortValue CheckForAbort() => Abort ? AbortValue.dtsAbort : AbortValue.dtsContinue;
        }

        // Indexes d/ and leaves p/ unindexed.
        static string Setup(TestFolder dir)
        {
            dir.Write("d/a.txt", "apple banana apple");
            dir.Write("d/b.txt", "banana cherry");
            dir.Write("d/c.txt", "Apple pie");
            dir.Write("p/d.txt", "banana apple");
            dir.Write("p/e.txt", "Cherry cherry apple");
            // Only d/ is indexed, so p/d.txt and p/e.txt can be found only by a folder search.
            new IndexJob { IndexPath = dir.Path + "/ix", ActionCreate = true, ActionAdd = true, FoldersToIndex = { dir.Path + "/d" } }.Execute();
            return dir.Path + "/ix";
        }

        static string Found(SearchJob job, ISearchStatusHandler handler = null)
        {
            job.StatusHandler = handler;
            job.Execute();
            using var r = job.Results;
            return string.Join(", ", Enumerable.Range(0, r.Count).Select(r.GetItem).Select(it => Path.GetFileName(it.Filename) + " " + it.HitCount));
        }

        [Fact]
        public void SearchesAnIndexAndAFolderTellingTheHandler()
        {
            using var dir = new TestFolder();
            string ix = Setup(dir);
            var rec = new Recorder();
            // By default every word must match: a.txt has 2 apple plus 1 banana for 3 hits, and
            // d.txt has 2; b, c and e each lack a word.
            Assert.Equal("a.txt 3, d.txt 2", Found(new SearchJob { Request = "apple banana", IndexesToSearch = { ix }, FoldersToSearch = { dir.Path + "/p" } }, rec));
            // The index hit is reported before the folder files, and the folder files are counted
            // 3/5 and 4/5 after the three indexed ones. Done reports 2 files and 5 hits.
            Assert.Equal(new[] { "dtsnSearchBegin 0 0", ix, "+a.txt 3", "d.txt 3/5", "+d.txt 2", "e.txt 4/5", "dtsnSearchDone 2 5" }, rec.Log);
        }

        [Fact]
        public void MatchesWordsAndCaseWithinLimitsAndFilters()
        {
            using var dir = new TestFolder();
            var job = new SearchJob { Request = "Cherry apple", IndexesToSearch = { Setup(dir) }, FoldersToSearch = { dir.Path + "/p" } };
            // Matching ignores case by default, so "Cherry" counts both cherries in e.txt, giving
            // 3 hits; b.txt has no apple.
            Assert.Equal("e.txt 3", Found(job));
            job.SearchFlags = SearchFlags.dtsSearchTypeAnyWords;
            // With any-word matching, all five files match.
            Assert.Equal(5, Found(job).Split(',').Length);
            job.MaxFilesToRetrieve = 1;
            Assert.Equal("e.txt 3", Found(job));
            job.MaxFilesToRetrieve = 0;
            // Stopping after two found files leaves out e.txt.
            job.AutoStopLimit = 2;
            Assert.DoesNotContain("e.txt", Found(job));
            job.IndexesToSearch.Clear();
            job.UnindexedSearchFlags = UnindexedSearchFlags.dtsUSearchCaseSensitive;
            job.SearchFlags = 0;
            // A case-sensitive folder search matches only the capitalised Cherry and one apple in
            // e.txt.
            Assert.Equal("e.txt 2", Found(job));
            job.Request = "apple";
            job.IncludeFilters.Add("*.txt");
            job.ExcludeFilters.Add("e*");
            // The exclude filter drops e.txt, which leaves d.txt.
            Assert.Equal("d.txt 1", Found(job));
            // The word is wrapped in curly quotes and followed by accented text, to check
            // tokenising and title decoding on non-ASCII input.
            dir.Write("p/f.txt", "“apple”— " + new string('é', 40));
            Assert.Equal("d.txt 1, f.txt 1", Found(job));
            job.Execute();
            Assert.DoesNotContain('\uFFFD', job.Results.GetItem(1).Title);
        }

        [Fact]
        public void AbortsAndErrorsReachTheCaller()
        {
            using var dir = new TestFolder();
            string ix = Setup(dir);
            var job = new SearchJob { Request = "apple", IndexesToSearch = { ix } };
            // An abort from the handler ends the search with no results and sets WasAborted.
            Assert.Equal("", Found(job, new Recorder { Abort = true }));
            Assert.True(job.Errors.WasAborted);
            job.IndexesToSearch.Add(ix + "-missing");
            // A missing index is reported in Errors while the valid index is still searched;
            // "Apple pie" counts once.
            Assert.Equal("a.txt 2, c.txt 1", Found(job));
            Assert.Contains(ix + "-missing", job.Errors.Messages[0]);
            job.Request = " ";
            Assert.Equal("", Found(job));
            // A blank request gives no results and error code 1.
            Assert.Equal(1, job.Errors.Code);
        }
    }
}
