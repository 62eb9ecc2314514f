using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using L = evveVan.Engine.ListIndexFlags;

namespace evveVan.Engine.Tests
{
    public class IndexJobTests : System.IDisposable
    {
        readonly TestFolder dir = new TestFolder();
        string ix => dir.Path + "/ix";
        public void Dispose() { dir.Dispose(); }

        class Source : DataSource
        {
            public string[] Docs;
            public int At, Rewinds;
            public List<dts_pi_DataSourceDocResult> Results = new List<dts_pi_DataSourceDocResult>();
            public override bool Rewind() { At = 0; return ++Rewinds > 0; }
            public override void OnDocResult(dts_pi_DataSourceDocResult r) { Results.Add(r); }
            public override bool GetNextDoc()
            {
                if (At == Docs.Length)
                    return false;
                DocName = Docs[At];
                DocFields["kind"] = "memo";
                DocStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Docs[At++]));
                return true;
            }
        }

        class Status : IIndexStatusHandler
        {
            public List<IndexProgressInfo> Seen = new List<IndexProgressInfo>();
            public AbortValue Abort;
            public void OnProgressUpdate(IndexProgressInfo info) { Seen.Add(info); }
            public AbortValue CheckForAbort() { return Abort; }
        }

        IndexJob Job(string path, string folder = "")
        {
            var job = new IndexJob { IndexPath = path, ActionCreate = true, ActionAdd = true, StatusHandler = new Status() };
            job.FoldersToIndex.Add(dir.Path + "/" + folder);
            return job;
        }

        [Fact]
        public void FolderAndDataSourceAreIndexedListedAndCounted()
        {
            dir.Write("d/a.txt", "apple pie, apple tart");
            dir.Write("d/b.txt", "Apple cider");
            dir.Write("d/c.log", "skip");
            var job = Job(ix, "d");
            job.IncludeFilters.Add("*.txt");
            job.DataSourceToIndex = new Source { Docs = new[] { "pear and apple" } };
            Assert.True(job.Execute());
            Assert.Equal(3, ((Status)job.StatusHandler).Seen.Last().DocsInIndex);

            var list = new ListIndexJob { IndexPath = ix, ToMatch = "a*", ListFlags = L.dtsListIndexWords | L.dtsListIndexIncludeCount | L.dtsListIndexIncludeDocCount };
            list.Execute();
            Assert.Equal("and\t1\t1\napple\t4\t3\n", list.Output);
            list = new ListIndexJob { IndexPath = ix, ListFlags = L.dtsListIndexFields | L.dtsListIndexIncludeCount, OutputFile = dir.Path + "/f" };
            list.Execute();
            Assert.Equal("kind\t1\n", File.ReadAllText(list.OutputFile));
            var info = new IndexInfo(ix);
            Assert.Equal(new[] { 3, 6 }, new[] { info.DocCount, info.WordCount });
        }

        [Fact]
        public void ReplacingNeedsAlwaysAddAndAbortAndErrorsReachTheJob()
        {
            dir.Write("d/a.txt", "one");
            var job = Job(ix, "d");
            ((Status)job.StatusHandler).Abort = AbortValue.dtsAbort;
            Assert.False(job.Execute());
            Assert.True(job.Errors.WasAborted);
            Assert.True(Job(ix, "d").Execute());
            job = Job(ix, "gone");
            Assert.False(job.Execute());
            Assert.Equal(3, job.Errors.Code);
            Assert.Equal(1, new IndexInfo(ix).DocCount);
            job.IndexingFlags = IndexingFlags.dtsAlwaysAdd;
            Assert.False(job.Execute());
            Assert.Contains("gone", job.Errors.Messages[0]);
            Assert.Equal(0, new IndexInfo(ix).DocCount);
            Assert.False(Job(null).Execute());
            Assert.False(new ListIndexJob { IndexPath = dir.Path }.Execute());
        }

        [Fact]
        public void DataSourcesAreRewoundAndHearEachDocResult()
        {
            var src = new Source { Docs = new[] { "red fox", "" } };
            var job = Job(ix);
            job.DataSources.Add(src);
            Assert.False(job.Execute());
            Assert.Equal(new[] { 1, 0 }, src.Results.Select(r => r.DocId));
            Assert.Equal(new[] { 2, 1 }, new[] { src.Results[0].DocWordCount, src.Results[1].WasDocError });
            new IndexJob { IndexPath = ix, DataSourceToIndex = src }.Execute();
            Assert.Equal(new[] { 2, 1 }, new[] { src.Rewinds, src.Results[2].DocId });
        }

        [Fact]
        public void RemoveCompressMergeAndVerifyChangeTheCounts()
        {
            string a = dir.Write("d/a.txt", "one"), b = dir.Write("d/b.txt", "two"), other = dir.Path + "/o";
            dir.Write("d/c.txt", "three");
            new IndexJob { IndexPath = ix, ActionCreate = true, ActionAdd = true, FoldersToIndex = { Path.GetRelativePath(".", dir.Path + "/d") } }.Execute();
            Job(other, "d").Execute();
            File.Delete(a);
            Assert.True(new IndexJob { IndexPath = ix, ActionRemoveDeleted = true, ActionRemoveListed = true, ToRemoveListName = dir.Write("rm", b) }.Execute());
            var info = new IndexInfo(ix);
            Assert.Equal(new[] { 1, 2 }, new[] { info.DocCount, info.ObsoleteCount });
            new IndexJob { IndexPath = ix, ActionCompress = true }.Execute();
            Assert.Equal(0, new IndexInfo(ix).ObsoleteCount);

            var status = new Status();
            var job = new IndexJob { IndexPath = ix, ActionMerge = true, ActionVerify = true, StatusHandler = status };
            job.IndexesToMerge.Add(other);
            Assert.True(job.Execute());
            Assert.Equal(3, status.Seen.Last(p => p.UpdateType == MessageCode.dtsnIndexMergeJobProgress).FilesIndexed);
            Assert.Equal(3, status.Seen.Last(p => p.UpdateType == MessageCode.dtsnIndexVerifyProgress).WordsInIndex);
        }
    }
}
