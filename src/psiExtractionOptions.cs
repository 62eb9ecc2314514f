namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    // Options for extracting what a document embeds while it is converted
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_ExtractionOptions
    {
        public int Flags;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string OutputLocation;
    }
}
