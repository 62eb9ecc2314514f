namespace evveVan.Engine
{
    using System;

    // One item of a container (NativeContainerItem).
    public class ContainerItem
    {
        public string Name;
        public long Size;
        public DateTime Modified;
        public int Index;
        public TypeId TypeId;
        public bool IsFolder;
    }
}
