namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    // One item of a container (archive); its name stays the engine's
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct NativeContainerItem
    {
        public IntPtr name;    // UTF-8
        public long size;
        public long modified;  // seconds since 1970, UTC
        public int index;
        public int typeId;
        public int isFolder;

        public void copyTo(ContainerItem item)
        {
            item.Name = Utils.MakeStringFromUtf8(name);
            item.Size = size;
            item.Modified = Utils.MakeDate(modified);
            item.Index = index;
            item.TypeId = (TypeId)typeId;
            item.IsFolder = isFolder != 0;
        }
    }
}
