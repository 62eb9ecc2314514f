namespace evveVan.Engine
{
    using System;

    // Converts a file, a text, bytes or a search results item to an output format, hits marked (dts_pi_FileConverter).
    public class FileConverter : OutputInfo, IDisposable
    {
        public string InputFile, InputText;
        public byte[] InputBytes;
        public int[] Hits; // word ordinals
        public TypeId DetectedTypeId { get; private set; }
        private dts_pi_FileConverter fc;

        // Makes the input an item of search results: its document and its hits.
        public void SetInputItem(SearchResults results, int index)
        {
            if (index < 0 || index >= results.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            EngineApi.dts_pi_FileConverter_SetInputItem(ref fc, ref results.Native, index);
        }

        public unsafe bool Execute()
        {
            fc.InputFile = InputFile;
            fc.InputText = InputText;
            fc.HitCount = Hits?.Length ?? 0;
            var x = new dts_pi_ExtractionOptions();
            var o = MakeOutputInfo();
            var ret = new dts_pi_FileConverter_Return();
            var err = new dts_pi_Error_Return();
            fixed (int* hits = Hits)
            fixed (byte* bytes = InputBytes)
            {
                fc.Hits = (IntPtr)hits;
                var s = new dts_pi_Stream { pData = (IntPtr)bytes, length = InputBytes?.Length ?? 0 };
                EngineApi.dts_pi_ExecuteFileConverter(ref fc, ref x, ref s, ref o, ref ret, ref err);
            }
            DetectedTypeId = (TypeId)ret.DetectedTypeId;
            return Take(ref ret, ref err);
        }

        public void Dispose()
        {
            EngineApi.dts_pi_DisposeFileConverter(ref fc);
        }
    }
}
