using System.IO;
using Xunit;

namespace evveVan.Engine.Tests
{
    public class EngineTests
    {
        [Fact]
        public void SettingsAreReadSetAndLogged()
        {
            using (var dir = new TestFolder())
            {
                var version = new VersionInfo();
                Assert.Equal(1, version.MajorVersion);
                Assert.Equal(System.IntPtr.Size * 8, version.Bits);

                string log = Path.Combine(dir.Path, "debug.log");
                Engine.SetDebugLogging(log);
                Engine.AddToLog("a line of the caller");
                var saved = Options.Get();
                new Options { TextFlags = TextFlags.dtsoTfRecognizeDates, FieldFlags = FieldFlags.dtsoFfHtmlShowLinks, Hyphens = HyphenSettings.dtsoHyphenAll,
                              UnicodeFilterFlags = UnicodeFilterFlags.dtsoUfFilterAllDocs, OtherFlags = OtherFlags.dtsFlagUseJsonConfigFiles }.Set();
                var read = Options.Get();
                saved.Set();
                Engine.SetDebugLogging(null);

                Assert.Equal(TextFlags.dtsoTfRecognizeDates, read.TextFlags);
                Assert.Equal(FieldFlags.dtsoFfHtmlShowLinks, read.FieldFlags);
                Assert.Equal(HyphenSettings.dtsoHyphenAll, read.Hyphens);
                Assert.Equal(UnicodeFilterFlags.dtsoUfFilterAllDocs, read.UnicodeFilterFlags);
                Assert.Equal(OtherFlags.dtsFlagUseJsonConfigFiles, read.OtherFlags);
                Assert.Contains("a line of the caller", File.ReadAllText(log));
                var engine = new Engine();
                Assert.True(engine.CheckConfiguration());
                Assert.False(engine.Errors.Failed);
            }
        }

        [Fact]
        public void ConfigurationErrorsReachTheCallerAndAreFreed()
        {
            var saved = Options.Get();
            var bad = Options.Get();
            bad.Hyphens = (HyphenSettings)9;
            bad.Set();
            Engine.SetDebugLogging("/nonexistent-folder/debug.log");
            var engine = new Engine();
            bool ok = engine.CheckConfiguration();
            Engine.SetDebugLogging(null);
            saved.Set();

            Assert.False(ok);
            Assert.Equal(2, engine.Errors.Count);
            Assert.Equal(1, engine.Errors.Code);
            Assert.Contains("Hyphens", engine.Errors.Messages[0]);
            Assert.Contains("/nonexistent-folder/debug.log", engine.Errors.Messages[1]);

            Assert.True(engine.CheckConfiguration());
            Assert.Equal(0, engine.Errors.Count);
            Assert.Empty(engine.Errors.Messages);
        }
    }
}
