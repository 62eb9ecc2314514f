/*
 * Moves the engine's global options through two records that each carry their own size. Get reads
 * the current values into a new Options, and Set writes an instance's values back. Each flag group
 * travels as its int value.
 */
namespace evveVan.Engine
{
    using System.Runtime.InteropServices;

    // The engine's options (dts_pi_SetOptions, dts_pi_GetOptions).
    public class Options
    {
        public TextFlags TextFlags;
        public FieldFlags FieldFlags;
        public HyphenSettings Hyphens;
        public UnicodeFilterFlags UnicodeFilterFlags;
        public OtherFlags OtherFlags;

        // Reads the options the engine has now.
        public static Options Get()
        {
            var o = new dts_pi_GetOptionsStruct();
            o.structSize = Marshal.SizeOf(o);
            EngineApi.dts_pi_GetOptions(ref o);
            // Each int is cast straight to its enum, so bits without a named member are kept as
            // they are.
            return new Options
            {
                TextFlags = (TextFlags)o.TextFlags,
                FieldFlags = (FieldFlags)o.FieldFlags,
                Hyphens = (HyphenSettings)o.Hyphens,
                UnicodeFilterFlags = (UnicodeFilterFlags)o.UnicodeFilterFlags,
                OtherFlags = (OtherFlags)o.OtherFlags,
            };
        }

        // Hands these options to the engine.
        public void Set()
        {
            var o = new dts_pi_SetOptionsStruct();
            o.structSize = Marshal.SizeOf(o);
            // All five groups are written, so Set replaces every one of them with this object's
            // values, not only the groups that changed.
            o.TextFlags = (int)TextFlags;
            o.FieldFlags = (int)FieldFlags;
            o.Hyphens = (int)Hyphens;
            o.UnicodeFilterFlags = (int)UnicodeFilterFlags;
            o.OtherFlags = (int)OtherFlags;
            EngineApi.dts_pi_SetOptions(ref o);
        }
    }
}
