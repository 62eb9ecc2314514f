using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evveVan.Engine.Tests
{
    // A temporary folder for one test, removed when the test ends.
    public sealed class TestFolder : IDisposable
    {
        /// <summary>
        /// A new GUID for each folder keeps each test's files apart from those of other runs.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evveVanTest-" + Guid.NewGuid().ToString("N"));

        public TestFolder()
        {
            Directory.CreateDirectory(Path);
        }

        // Writes a file under the folder and returns its full path.
        public string Write(string name, string text)
        {
            string file = System.IO.Path.Combine(Path, name);
            // Creates any subfolders named in the path, such as "a" in "a/a".
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        public void Dispose()
        {
            // The delete is recursive, so the index files and written documents go too.
            Directory.Delete(Path, true);
        }
    }
}
