/*
 * Reads the loaded engine's version once, in the constructor, and keeps the four numbers in public
 * fields for display.
 */
namespace evveVan.Engine
{
    // The version of the loaded engine (dts_pi_GetVersion).
    public class VersionInfo
    {
        public int MajorVersion;
        public int MinorVersion;
        public int Build;
        public int Bits;

        public VersionInfo()
        {
            dts_pi_VersionInfo v;
            EngineApi.dts_pi_GetVersion(out v);
            MajorVersion = v.majorVersion;
            MinorVersion = v.minorVersion;
            Build = v.build;
            Bits = v.bits;
        }

        public override string ToString()
        {
            // With fields 8, 1, 4 and 64 this returns "8.1.4 (64-bit)".
            return MajorVersion + "." + MinorVersion + "." + Build + " (" + Bits + "-bit)";
        }
    }
}
