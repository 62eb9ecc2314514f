namespace evveVan.Engine
{
    // What a status handler's CheckForAbort answers.
    public enum AbortValue
    {
        dtsContinue = 0,
        dtsAbort = 1,
        dtsAbortImmediate = 2,
    }
}
