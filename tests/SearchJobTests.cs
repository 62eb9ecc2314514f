using System.Collections.Generic;
using System.IO;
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
            public void OnSearchingFile(string name, int searched, int toSearch) => Log.Add($"{Path.GetFileName(name)} {searched}/{toSearch}");
            public void OnSearchingIndex(string name) => Log.Add(name);
            public AbortValue CheckForAbort() => (AbortValue)(Abort ? 1 : 0);
        }

        static string Setup(TestFolder dir)
        {
            dir.Write("docs/a.txt", "apple banana apple");
            dir.Write("docs/b.txt", "banana cherry");
            dir.Write("docs/c.txt", "Apple pie");
            dir.Write("p/d.txt", "banana apple");
            dir.Write("p/e.txt", "Cherry cherry apple");
            Assert.True(new IndexJob { IndexPath = dir.Path + "/ix", ActionCreate = true, ActionAdd = true, FoldersToIndex = { dir.Path + "/docs" } }.Execute());
            return dir.Path + "/ix";
        }

        static string Found(SearchJob job, ISearchStatusHandler handler = null)
        {
            job.StatusHandler = handler;
            job.Execute();
            var names = new List<string>();
            using (var r = job.Results)
                for (int i = 0; i < r.Count; i++)
                    names.Add(Path.GetFileName(r[i].Filename) + " " + r.GetItem(i).HitCount);
            return string.Join(", ", names);
        }

        [Fact]
        public void SearchesAnIndexAndAFolderTellingTheHandler()
        {
            using var dir = new TestFolder();
            string ix = Setup(dir);
            var rec = new Recorder();
            var job = new SearchJob { Request = "apple banana", IndexesToSearch = { ix }, FoldersToSearch = { dir.Path + "/p" } };
            Assert.Equal("a.txt 3, d.txt 2", Found(job, rec));
            Assert.Equal(new[] { "dtsnSearchBegin 0 0", ix, "+a.txt 3", "dtsnSearchFound 1 3", "d.txt 3/5", "+d.txt 2",
                "dtsnSearchFound 2 5", "e.txt 4/5", "dtsnSearchDone 2 5" }, rec.Log);
        }

        [Fact]
        public void MatchesAllOrAnyWordsWithinTheLimits()
        {
            using var dir = new TestFolder();
            var any = new SearchJob { Request = "apple cherry", IndexesToSearch = { Setup(dir) }, FoldersToSearch = { dir.Path + "/p" } };
            Assert.Equal("e.txt 3", Found(any));
            any.SearchFlags = SearchFlags.dtsSearchTypeAnyWords;
            Assert.Equal(5, Found(any).Split(',').Length);
            any.MaxFilesToRetrieve = 1;
            Assert.Equal("e.txt 3", Found(any));
            any.MaxFilesToRetrieve = 0;
            any.AutoStopLimit = 2;
            Assert.DoesNotContain("e.txt", Found(any));
        }

        [Fact]
        public void SearchesAFolderWithFiltersAndCase()
        {
            using var dir = new TestFolder();
            Setup(dir);
            var job = new SearchJob { Request = "Cherry apple", FoldersToSearch = { dir.Path + "/p" } };
            Assert.Equal("e.txt 3", Found(job));
            job.UnindexedSearchFlags = UnindexedSearchFlags.dtsUSearchCaseSensitive;
            Assert.Equal("e.txt 2", Found(job));
            job.Request = "apple";
            job.IncludeFilters.Add("*.txt");
            job.ExcludeFilters.Add("e*");
            Assert.Equal("d.txt 1", Found(job));
        }

        [Fact]
        public void AbortsAndErrorsReachTheCaller()
        {
            using var dir = new TestFolder();
            string ix = Setup(dir);
            var job = new SearchJob { Request = "apple", IndexesToSearch = { ix } };
            Assert.Equal("", Found(job, new Recorder { Abort = true }));
            Assert.True(job.Errors.WasAborted);
            job.IndexesToSearch.Add(ix + "-missing");
            Assert.Equal("a.txt 2, c.txt 1", Found(job));
            Assert.Contains(ix + "-missing", job.Errors.Messages[0]);
            job.Request = " ";
            Assert.Equal("", Found(job));
            Assert.Equal(1, job.Errors.Code);
        }
    }
}
