namespace evveVan.Engine
{
    // The engine itself: its configuration check and its debug log.
    public class Engine
    {
        public ErrorReturn Errors { get; } = new ErrorReturn();

        // Checks the engine's configuration; its errors are in Errors.
        public bool CheckConfiguration(int flags = 0)
        {
            var err = new dts_pi_Error_Return();
            EngineApi.dts_pi_CheckConfiguration(flags, ref err);
            Errors.Take(ref err);
            return !Errors.Failed;
        }

        // Turns the debug log on (a log name) or off (null).
        public static void SetDebugLogging(string logName, int flags = 0)
        {
            EngineApi.dts_pi_SetDebugLogging(logName, flags);
        }

        public static void AddToLog(string text)
        {
            EngineApi.dts_pi_AddToLog(text);
        }
    }
}
