/*
 * Parameters for an index-listing job, laid out for native code; Sequential layout keeps
 * declaration order, so the fields must match the native struct, and the strings marshal as UTF-16
 * pointers.
 */
namespace evveVan.Engine
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    unsafe internal struct dts_pi_ListIndexJob
    {
        public int timeoutSeconds;
        public int fOutputToString;
        public int outputStringMaxSize;
        public int listFlags;
        public int searchFlags;
        public int fuzziness;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string toMatch;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string indexPath;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string outputFile;
    }
}
