using System.IO;
using Xunit;

namespace evveVan.Engine.Tests
{
    public class ConvertAndReportTests
    {
        static SearchResults Find(TestFolder dir, params string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
                dir.Write("d/" + i, texts[i]);
            string ix = dir.Path + "/ix";
            Assert.True(new IndexJob { IndexPath = ix, ActionCreate = true, ActionAdd = true, FoldersToIndex = { dir.Path + "/d" } }.Execute());
            var search = new SearchJob { Request = "fox", IndexesToSearch = { ix } };
            Assert.True(search.Execute());
            return search.Results;
        }

        [Fact]
        public void ConvertsAFoundDocumentWithItsHitsMarked()
        {
            using (var dir = new TestFolder())
            using (var conv = new FileConverter { BeforeHit = "[", AfterHit = "]" })
            {
                conv.SetInputItem(Find(dir, "The fox\nsaw a fox."), 0);
                Assert.True(conv.Execute());
                Assert.Equal("The [fox]\nsaw a [fox].", conv.OutputString);
                Assert.Equal(TypeId.it_Ansi, conv.DetectedTypeId);
            }
        }

        [Fact]
        public void ConverterMarksGivenHitsEscapesAndReportsErrors()
        {
            var conv = new FileConverter { InputText = "a<b & c>d", Hits = new[] { 1, 3 }, OutputFormat = OutputFormat.itHTML,
                                           BeforeHit = "<b>", AfterHit = "</b>", HtmlHead = "<title>", Header = "<h1>", Footer = "</h1>" };
            Assert.True(conv.Execute());
            Assert.Equal("<html><head><title></head><body>\n<h1>a&lt;<b>b</b> &amp; c&gt;<b>d</b></h1>\n</body></html>\n", conv.OutputString);

            using (var dir = new TestFolder())
            {
                conv = new FileConverter { InputBytes = new byte[] { 60, 120, 62, 32, 121 }, Hits = new[] { 1 }, OutputFormat = OutputFormat.itXML,
                                           BeforeHit = "{", AfterHit = "}", OutputFile = dir.Path + "/o" };
                Assert.True(conv.Execute());
                Assert.Contains("<document>&lt;x&gt; {y}</document>", File.ReadAllText(conv.OutputFile));
            }

            conv = new FileConverter { InputFile = "/no/in.txt" };
            Assert.False(conv.Execute());
            Assert.Equal(2, conv.Errors.Code);

            conv = new FileConverter { InputText = "x", OutputFormat = OutputFormat.itPDF };
            Assert.False(conv.Execute());
            Assert.Equal(8, conv.Errors.Code);
        }

        [Fact]
        public void ReportsTheContextOfHitsOfSelectedItems()
        {
            using (var dir = new TestFolder())
            using (var results = Find(dir, "one two fox three four five six fox eight"))
            using (var report = new SearchReportJob(results) { WordsOfContext = 1, BeforeHit = "*", AfterHit = "*", FileHeader = "%filename%:",
                                                               FileFooter = ".", ContextHeader = "(", ContextFooter = ")", ContextSeparator = "|" })
            {
                report.SelectAll();
                Assert.True(report.Execute());
                Assert.Equal(dir.Path + "/d/0:(two *fox* three)|(six *fox* eight).", report.OutputString);
            }
        }

        [Fact]
        public void ReportSelectsARangeLimitsBlocksAndReadsParagraphs()
        {
            using (var dir = new TestFolder())
            using (var results = Find(dir, "a fox\n\nb fox c\nd\n\ne fox", "fox fox", "fox"))
            using (var report = new SearchReportJob(results) { FileHeader = "%filename%;", ContextSeparator = "|" })
            {
                report.SelectRange(1, 2);
                Assert.True(report.Execute());
                Assert.Equal(dir.Path + "/d/1;fox fox" + dir.Path + "/d/2;fox", report.OutputString);

                report.ClearSelections();
                report.SelectRange(0, 0);
                report.Flags = ReportFlags.dtsReportByParagraph;
                report.FileHeader = null;
                report.MaxContextBlocks = 2;
                Assert.True(report.Execute());
                Assert.Equal("a fox|b fox c\nd", report.OutputString);
            }
        }
    }
}
