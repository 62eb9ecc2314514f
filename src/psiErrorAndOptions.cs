namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    // Errors of a job, filled by the engine and freed with dts_pi_DisposeErrorReturn
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_Error_Return
    {
        public int ErrorCount;
        public int ErrorCode;    // code of the first error
        public IntPtr ErrorText; // UTF-8, one message a line
        public int WasAborted;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SetOptionsStruct
    {
        public int structSize;
        public int TextFlags;
        public int FieldFlags;
        public int Hyphens;
        public int UnicodeFilterFlags;
        public int OtherFlags;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_GetOptionsStruct
    {
        public int structSize;
        public int TextFlags;
        public int FieldFlags;
        public int Hyphens;
        public int UnicodeFilterFlags;
        public int OtherFlags;
    }

    // A document's content in memory
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_Stream
    {
        public IntPtr pData;
        public long length;
    }
}
