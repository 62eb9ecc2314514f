namespace evveVan.Engine
{
    // Lists words, files or fields of an index matching ToMatch, with counts after tabs (dts_pi_ExecuteListIndexJob).
    public class ListIndexJob
    {
        public string IndexPath;
        public ListIndexFlags ListFlags;
        public string ToMatch;
        public string OutputFile;
        public string Output { get; private set; }
        public ErrorReturn Errors { get; } = new ErrorReturn();

        // Writes the list to OutputFile, or else to Output.
        public bool Execute()
        {
            var job = new dts_pi_ListIndexJob
            {
                fOutputToString = OutputFile == null ? 1 : 0,
                listFlags = (int)ListFlags,
                toMatch = ToMatch,
                indexPath = IndexPath,
                outputFile = OutputFile,
            };
            var ret = new dts_pi_String_Return();
            var err = new dts_pi_Error_Return();
            EngineApi.dts_pi_ExecuteListIndexJob(ref job, ref ret, ref err);
            Output = Utils.TakeString(ret.OutputString);
            Errors.Take(ref err);
            return !Errors.Failed;
        }
    }
}
