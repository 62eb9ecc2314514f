/*
 * Reads an index's statistics once, in the constructor. It passes a zeroed dts_pi_IndexInfo
 * carrying its own size in structSize, then copies the result into the public fields.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    // What an index holds (dts_pi_GetIndexInfo); all zero when there is none.
    public class IndexInfo
    {
        public int DocCount;
        public int ObsoleteCount;
        public int WordCount;
        public IndexingFlags Flags;
        public long IndexSize;
        public DateTime Created;
        public DateTime Updated;
        public DateTime Compressed;

        public IndexInfo(string indexPath)
        {
            var info = new dts_pi_IndexInfo();
            info.structSize = Marshal.SizeOf(info);
            EngineApi.dts_pi_GetIndexInfo(indexPath, ref info);
            info.copyTo(this);
        }
    }
}
