/*
 * Wraps a native container handle that is created along with the object. An archive is opened from
 * a path, or from a copy of a stream's bytes. Its items are then looked up by index, by name,
 * first and next, or in its directory. Every lookup writes into the one shared found record and,
 * on success, copies that into a new ContainerItem. Each Open call first runs Close, and Dispose
 * closes before destroying the handle.
 */
namespace evveVan.Engine
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using static EngineApi;

    // An archive and its items (dtsContainerApi_*); the current item is the one last found.
    public class Container : IDisposable
    {
        private IntPtr handle = dtsContainerApi_Create();
        private IntPtr stream;  // a dts_pi_Stream then its bytes, kept while open
        /// <summary>
        /// Every lookup fills this by ref; Item copies it out, so a returned ContainerItem does not
        /// change when a later lookup runs.
        /// </summary>
        private NativeContainerItem found;

        public bool OpenFile(string path)
        {
            // Closing first frees the block of an earlier OpenStream and closes any archive still
            // open.
            Close();
            return Utils.WithUtf16(path, p => dtsContainerApi_OpenFile(handle, p)) != 0;
        }

        public bool OpenStream(Stream input)
        {
            Close();
            var bytes = new MemoryStream();
            input.CopyTo(bytes);
            // The native block is a dts_pi_Stream header followed directly by the data. For
            // example, if the header took 16 bytes, a 1000-byte input gives a 1016-byte block
            // whose pData points at offset 16.
            int len = (int)bytes.Length, head = Marshal.SizeOf<dts_pi_Stream>();
            stream = Marshal.AllocHGlobal(head + len);
            // GetBuffer can be longer than the written data, so only len bytes are copied.
            Marshal.Copy(bytes.GetBuffer(), 0, stream + head, len);
            Marshal.StructureToPtr(new dts_pi_Stream { pData = stream + head, length = len }, stream, false);
            return dtsContainerApi_OpenStream(handle, stream) != 0;
        }

        public void Close()
        {
            dtsContainerApi_Close(handle);
            // The block is kept until here because it backs the open archive. FreeHGlobal on a
            // zero pointer does nothing, so Close also works when no stream was opened.
            Marshal.FreeHGlobal(stream);
            stream = IntPtr.Zero;
        }

        public bool Good => dtsContainerApi_Good(handle) != 0;
        public int Count => dtsContainerApi_GetCount(handle);
        public string TypeName => Utils.TakeString(dtsContainerApi_GetContainerTypeName(handle));
        public TypeId TypeId => (TypeId)dtsContainerApi_GetContainerTypeId(handle);
        public string ErrorMessage => Utils.MakeStringFromUtf8(dtsContainerApi_GetErrorMessage(handle));
        public int ErrorCode => dtsContainerApi_GetErrorCode(handle);
        public bool ReadDirectory() => dtsContainerApi_ReadDirectory(handle) != 0;
        public bool ExtractToFile(string path) => Utils.WithUtf16(path, p => dtsContainerApi_ExtractToFile(handle, p)) != 0;

        public ContainerItem GetInfo(int index) => Item(dtsContainerApi_GetInfoByIndex(handle, index, ref found));
        public ContainerItem GetInfo(string name) => Item(Utils.WithUtf16(name, p => dtsContainerApi_GetInfoByName(handle, p, ref found)));
        public ContainerItem GetFirst() => Item(dtsContainerApi_GetFirst(handle, ref found));
        public ContainerItem GetNext() => Item(dtsContainerApi_GetNext(handle, ref found));
        public ContainerItem FindInDirectory(int ordinal) => Item(dtsContainerApi_FindInDirectoryByOrdinal(handle, ordinal, ref found));
        public ContainerItem FindInDirectory(string name) => Item(Utils.WithUtf16(name, p => dtsContainerApi_FindInDirectoryByName(handle, p, ref found)));

        public byte[] ExtractToMemory()
        {
            // The first call passes no buffer and gets back the size; a negative size gives null.
            int len = dtsContainerApi_ExtractToMemory(handle, IntPtr.Zero, 0);
            if (len < 0)
                return null;
            var bytes = new byte[len];
            unsafe
            {
                // The array is pinned so the second call can write straight into it.
                fixed (byte* b = bytes)
                    dtsContainerApi_ExtractToMemory(handle, (IntPtr)b, len);
            }
            return bytes;
        }

        public void Dispose()
        {
            // A zero handle means Dispose already ran, so a second call returns at once.
            if (handle == IntPtr.Zero)
                return;
            Close();
            dtsContainerApi_Destroy(handle);
            handle = IntPtr.Zero;
        }

        private ContainerItem Item(int ok)
        {
            // The native lookups return zero when nothing matched, and this becomes null.
            if (ok == 0)
                return null;
            var item = new ContainerItem();
            found.copyTo(item);
            return item;
        }
    }
}
