namespace evveVan.Engine
{
    // What a converter or report job writes and where (dts_pi_OutputInfo), and the string it got back.
    public abstract class OutputInfo
    {
        public OutputFormat OutputFormat = OutputFormat.itUTF8;
        public string OutputFile; // null: to OutputString
        public string BeforeHit, AfterHit, Header, Footer, HtmlHead;
        public string OutputString { get; private set; }
        public ErrorReturn Errors { get; } = new ErrorReturn();

        internal dts_pi_OutputInfo MakeOutputInfo()
        {
            return new dts_pi_OutputInfo
            {
                AfterHit = AfterHit, BeforeHit = BeforeHit, Footer = Footer, Header = Header, HtmlHead = HtmlHead,
                OutputFile = OutputFile, OutputFormat = (int)OutputFormat, OutputToString = OutputFile == null ? 1 : 0,
            };
        }

        // Takes the output and the errors of a run, freeing both.
        internal bool Take(ref dts_pi_FileConverter_Return ret, ref dts_pi_Error_Return err)
        {
            OutputString = Utils.TakeString(ret.OutputString);
            Errors.Take(ref err);
            return !Errors.Failed;
        }
    }
}
