namespace evveVan.Engine
{
    using System;

    // The errors a job's last run reported (dts_pi_Error_Return).
    public class ErrorReturn
    {
        public int Count { get; private set; }
        public int Code { get; private set; }
        public string[] Messages { get; private set; } = new string[0];
        public bool WasAborted { get; private set; }

        public bool Failed
        {
            get { return Count > 0; }
        }

        // Takes the errors the engine left in err, then frees them.
        internal void Take(ref dts_pi_Error_Return err)
        {
            Count = err.ErrorCount;
            Code = err.ErrorCode;
            WasAborted = err.WasAborted != 0;
            string text = Utils.MakeStringFromUtf8(err.ErrorText);
            Messages = string.IsNullOrEmpty(text) ? new string[0] : text.Split('\n');
            EngineApi.dts_pi_DisposeErrorReturn(ref err);
        }
    }
}
