/*
 * Owns a native search filter handle. The public constructor makes an empty filter, while the
 * private one takes over a handle from a copy, a file or search results. Each index in the filter
 * is addressed by the number AddIndex returned. Its items are chosen by id range, id list or
 * search. Filters combine in place, are written to and read from files, and are freed by Dispose.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    // The documents a search may return, selected per index (the dtsSF_* entries); freed with Dispose.
    public class SearchFilter : IDisposable
    {
        internal IntPtr Handle;

        public SearchFilter() : this(EngineApi.dtsSF_Alloc())
        {
        }

        /// <summary>
        /// Takes ownership of an existing handle, so the factory methods do not allocate an empty
        /// filter first.
        /// </summary>
        private SearchFilter(IntPtr handle)
        {
            Handle = handle;
        }

        public int IndexCount => EngineApi.dtsSF_GetIndexCount(Handle);

        // Returns the index's number in the filter.
        public int AddIndex(string indexPath) => EngineApi.dtsSF_AddIndexW(Handle, indexPath);
        public string GetIndexPath(int index) => Utils.TakeWString(EngineApi.dtsSF_GetIndexPath(Handle, index));
        /// <summary>
        /// Gives the ids read from the returned native int array, or an empty array when none came
        /// back.
        /// </summary>
        public int[] GetItems(int index) => Utils.TakeIntArray(EngineApi.dtsSF_GetItems(Handle, index));
        public void SelectAll(int index) => EngineApi.dtsSF_SelectAll(Handle, index);
        public void SelectNone(int index) => EngineApi.dtsSF_SelectNone(Handle, index);

        /// <summary>
        /// Both ends of the range are passed as unsigned values.
        /// </summary>
        public void SelectItems(int index, int firstId, int lastId, bool selected) =>
            EngineApi.dtsSF_SelectItems(Handle, index, (uint)firstId, (uint)lastId, selected ? 1 : 0);

        /// <summary>
        /// Each id is converted to uint and the count is ids.Length; a null array throws in
        /// ConvertAll before any native call.
        /// </summary>
        public void SelectItems(int index, int[] ids, bool selected) =>
            EngineApi.dtsSF_SetSelections32(Handle, index, Array.ConvertAll(ids, id => (uint)id), (uint)ids.Length, selected ? 1 : 0);

        public void SelectItemsBySearch(int index, SearchJob searchJob, bool selected)
        {
            // The search job is marshalled into unmanaged memory for the call. Afterwards its
            // marshalled fields are destroyed, the block is freed, and KeepAlive holds searchJob
            // until then.
            var job = searchJob.MakeJob();
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(job));
            Marshal.StructureToPtr(job, p, false);
            EngineApi.dtsSF_SelectItemsBySearch(Handle, index, p, selected ? 1 : 0);
            Marshal.DestroyStructure<dts_pi_SearchJob>(p);
            Marshal.FreeHGlobal(p);
            GC.KeepAlive(searchJob);
        }

        /// <summary>
        /// The new filter owns the handle the engine builds from the results' handle.
        /// </summary>
        public static SearchFilter FromSearchResults(SearchResults results) =>
            new SearchFilter(EngineApi.dtsSF_MakeFromSearchResults(results.Native.resultsHandle));

        // Combinations match indexes by path.
        public void And(SearchFilter other) => EngineApi.dtsSF_And(Handle, other.Handle);
        public void Or(SearchFilter other) => EngineApi.dtsSF_Or(Handle, other.Handle);
        public void AndNot(SearchFilter other) => EngineApi.dtsSF_AndNot(Handle, other.Handle);
        /// <summary>
        /// Compares through the engine rather than by reference; this overload does not replace
        /// object.Equals.
        /// </summary>
        public bool Equals(SearchFilter other) => EngineApi.dtsSF_Equals(Handle, other.Handle) != 0;
        public SearchFilter Copy() => new SearchFilter(EngineApi.dtsSF_Copy(Handle));

        /// <summary>
        /// False when the engine reports that writing failed.
        /// </summary>
        public bool Write(string fileName) => Utils.WithUtf16(fileName, name => EngineApi.dtsSF_Write(Handle, name) != 0);

        // Null when the file is not a filter.
        public static SearchFilter Read(string fileName)
        {
            IntPtr h = Utils.WithUtf16(fileName, EngineApi.dtsSF_Read);
            return h == IntPtr.Zero ? null : new SearchFilter(h);
        }

        // False when an index cannot be read.
        public bool GetExpiredState(out bool obsolete, out bool incomplete)
        {
            // All three start false, so they have values even if the engine leaves them unset.
            bool succeeded = obsolete = incomplete = false;
            EngineApi.dtsSF_GetExpiredState(Handle, ref obsolete, ref incomplete, ref succeeded);
            return succeeded;
        }

        public void Dispose()
        {
            EngineApi.dtsSF_Free(Handle);
            // The handle is zeroed once it has been freed.
            Handle = IntPtr.Zero;
        }
    }
}
