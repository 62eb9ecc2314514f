using System.Formats.Tar;
using System.IO;
using Xunit;

namespace evveVan.Engine.Tests
{
    public class ContainerTests
    {
        // A pax tar of a.txt, b.bin, sub/, sub/c.txt
        private static string MakeTar(TestFolder dir)
        {
            dir.Write("in/a.txt", "alpha");
            dir.Write("in/sub/c.txt", new string('c', 700));
            dir.Write("in/b.bin", "b\0");
            TarFile.CreateFromDirectory(dir.Path + "/in", dir.Path + "/t.tar", false);
            return dir.Path + "/t.tar";
        }

        [Fact]
        public void ATarIsListedAndItsFilesExtracted()
        {
            using (var dir = new TestFolder())
            using (var c = new Container())
            {
                Assert.True(c.OpenFile(MakeTar(dir)) && c.Good);
                Assert.Equal("TAR", c.TypeName);
                Assert.Equal(TypeId.it_TAR, c.TypeId);
                Assert.Equal(4, c.Count);
                int n = 0;
                for (var item = c.GetFirst(); item != null; item = c.GetNext(), n++)
                {
                    string original = dir.Path + "/in/" + item.Name;
                    Assert.Equal(Directory.Exists(original), item.IsFolder);
                    if (item.IsFolder)
                        continue;
                    Assert.Equal(File.ReadAllBytes(original), c.ExtractToMemory());
                    Assert.InRange((File.GetLastWriteTimeUtc(original) - item.Modified).TotalSeconds, 0, 1);
                    Assert.True(c.ExtractToFile(dir.Path + "/copy"));
                    Assert.Equal(File.ReadAllBytes(original), File.ReadAllBytes(dir.Path + "/copy"));
                }
                Assert.Equal(4, n);
            }
        }

        [Fact]
        public void EveryWayOfFindingMakesTheItemCurrent()
        {
            using (var dir = new TestFolder())
            using (var c = new Container())
            using (var input = File.OpenRead(MakeTar(dir)))
            {
                Assert.True(c.OpenStream(input));
                int b = c.GetInfo("b.bin").Index;
                Assert.Null(c.FindInDirectory(b));
                Assert.True(c.ReadDirectory());
                Assert.Equal("b.bin", c.FindInDirectory(b).Name);
                Assert.Equal("sub/c.txt", c.FindInDirectory("sub/c.txt").Name);
                Assert.Equal(TypeId.it_Binary, c.GetInfo(b).TypeId);
                Assert.Equal("b\0"u8.ToArray(), c.ExtractToMemory());
                Assert.Null(c.GetInfo("none"));
                Assert.Equal(2, c.ErrorCode);
            }
        }

        [Fact]
        public void AFileThatIsNotATarIsRefused()
        {
            using (var c = new Container())
            {
                string dll = typeof(Container).Assembly.Location;
                Assert.False(c.OpenFile(dll) || c.Good);
                Assert.Equal(7, c.ErrorCode);
                Assert.Contains(dll, c.ErrorMessage);
                Assert.Null(c.ExtractToMemory());
                Assert.False(c.OpenFile(dll + ".no"));
                Assert.Equal(4, c.ErrorCode);
            }
        }
    }
}
