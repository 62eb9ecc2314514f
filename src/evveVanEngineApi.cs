/*
 * Declares the managed bindings to the native evveVanEngine library, plus one struct that receives
 * search-progress data from it. EngineApi holds only static extern P/Invoke declarations, grouped
 * by area: jobs (search, index, conversion, reports), search-result operations, search filters,
 * native int arrays and strings, index info, and container access. Native objects cross the
 * boundary in one of two forms: as IntPtr handles, or as structs passed by ref into the caller's
 * own variables. dts_pi_SearchProgressInfo mirrors a native layout field for field, and its copyTo
 * method turns it into a managed SearchProgressInfo.
 */
using System;
using System.Runtime.InteropServices;

namespace evveVan.Engine
{
    //---------------------------------------------------------------------------
    // SearchProgressInfo
    //---------------------------------------------------------------------------

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchProgressInfo {

        /// <summary>
        /// Fields are laid out in declaration order with 8-byte packing, so adding, removing or
        /// reordering any of them shifts the offsets the native side reads. The six 4-byte ints
        /// take 24 bytes, so the trailing IntPtr starts at offset 24, giving 32 bytes in a 64-bit
        /// process and 28 in a 32-bit one.
        /// </summary>
        public int structSize;
        public int updateType;
        public int filesToSearch;
        public int filesSearched;
        public int totalHitCount;
        public int totalFileCount;
        /// <summary>
        /// A raw native pointer. copyTo converts it to a string, so the pointer itself is never
        /// stored on the managed SearchProgressInfo.
        /// </summary>
        public IntPtr currentIndexPath;

        /// <summary>
        /// Writes the counts, update type and converted path onto an existing SearchProgressInfo.
        /// structSize is not carried over.
        /// </summary>
        public void copyTo(SearchProgressInfo info)
        {
            // Unless the project compiles with overflow checking, each int-to-UInt32 cast wraps
            // instead of throwing, so a native -1 arrives as 4294967295.
            info.FilesSearched  = (UInt32)this.filesSearched;
            // The enum cast accepts any int, including values MessageCode does not define, without
            // error.
            info.UpdateType     = (MessageCode)this.updateType;
            info.FilesToSearch  = (UInt32)this.filesToSearch;
            info.TotalFileCount = (UInt32)this.totalFileCount;
            info.TotalHitCount  = (UInt32)this.totalHitCount;
            // Conversion is left entirely to Utils.MakeStringFromUtf8, including how it treats a
            // null pointer.
            info.IndexPath      = Utils.MakeStringFromUtf8(this.currentIndexPath);
        }
    }

    //---------------------------------------------------------------------------
    // EngineApi
    //---------------------------------------------------------------------------

    internal class EngineApi
    {
        /// <summary>
        /// The runtime resolves this library on the first call to any import below. A missing
        /// binary surfaces then as DllNotFoundException, and a missing export as
        /// EntryPointNotFoundException.
        /// </summary>
        public const string EngineDll = "evveVanEngine";

        /// <summary>
        /// Imports in this first group set no CallingConvention, so they use the platform default,
        /// which is stdcall on 32-bit Windows. The dtsSF, dtss and dtsContainerApi groups declare
        /// Cdecl instead. On 32-bit x86 a mismatch with the native export corrupts the stack; x64
        /// has a single convention, so the difference does not arise there.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_GetVersion")]
        public static extern void dts_pi_GetVersion(out dts_pi_VersionInfo versionInfo);

        /// <summary>
        /// The error struct is passed by ref, so whatever the native call writes lands in the
        /// caller's own variable. dts_pi_DisposeErrorReturn takes the same struct type.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_CheckConfiguration")]
        public static extern void dts_pi_CheckConfiguration(int flags, ref dts_pi_Error_Return pErrorReturn);

        /// <summary>
        /// All four structs go by ref, so each must be an initialized variable in the caller.
        /// Fields the engine writes during the call are visible in those variables afterwards.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteSearchJob")]
        public static extern void dts_pi_ExecuteSearchJob(
                ref dts_pi_SearchJob             pSearchJob,
                ref dts_pi_SearchResults         pResults,
                ref dts_pi_Error_Return          pErrorReturn,
                ref dts_pi_SearchStatusHandler   pStatusHandler);

        /// <summary>
        /// Six by-ref structs share one call. Passing a temporary copy instead of the caller's real
        /// variable would lose any output written into it.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteFileConverter")]
        public static extern void dts_pi_ExecuteFileConverter(
                ref dts_pi_FileConverter         pFileConverter,
                ref dts_pi_ExtractionOptions     pExtractionOptions,
                ref dts_pi_Stream                pStream,
                ref dts_pi_OutputInfo            pOutputInfo, 
                ref dts_pi_FileConverter_Return  pFileConverterReturn,
                ref dts_pi_Error_Return          pErrorReturn);

        /// <summary>
        /// iItem is a plain int position into pResults, and nothing on the managed side checks its
        /// range.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_FileConverter_SetInputItem")]
        public static extern void dts_pi_FileConverter_SetInputItem(
                ref dts_pi_FileConverter pFileConverter,
                ref dts_pi_SearchResults pResults,
                int iItem);

        /// <summary>
        /// Takes the same dts_pi_FileConverter type that dts_pi_ExecuteFileConverter and
        /// dts_pi_FileConverter_SetInputItem receive.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_DisposeFileConverter")]
        public static extern void dts_pi_DisposeFileConverter(ref dts_pi_FileConverter pFileConverter);

        /// <summary>
        /// String output comes back in a dts_pi_String_Return struct rather than as a managed
        /// string, so the caller reads it from that struct.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteListIndexJob")]
        public static extern void dts_pi_ExecuteListIndexJob(
                ref dts_pi_ListIndexJob pJob,
                ref dts_pi_String_Return pStringReturn,
                ref dts_pi_Error_Return pErrorReturn);

        /// <summary>
        /// The IntPtr return passes through the marshaller unconverted, so reading and releasing
        /// what it points to is left to the caller.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteCalcPdfHitRectsJob")]
        public static extern IntPtr dts_pi_ExecuteCalcPdfHitRectsJob(
                ref dts_pi_CalcPdfHitRectsJob pJob,
                ref dts_pi_Error_Return pErrorReturn);

        /// <summary>
        /// pDataSourceArray goes by ref so the native side can update the caller's array struct in
        /// place. Later calls must therefore pass that same variable, not a copy.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_DataSourceArrayAdd")]
        internal static extern void dts_pi_DataSourceArrayAdd(
                ref dts_pi_DataSourceArray pDataSourceArray,
                ref dts_pi_DataSource pDelegates);

        [DllImport(EngineDll, EntryPoint = "dts_pi_DataSourceArrayDispose")]
        internal static extern void dts_pi_DataSourceArrayDispose(
                ref dts_pi_DataSourceArray pDataSourceArray);

        /// <summary>
        /// This variant takes the dts_pi_DataSourceArray that dts_pi_DataSourceArrayAdd appends to.
        /// dts_pi_ExecuteIndexJob below takes a single dts_pi_DataSource instead.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteIndexJob2")]
        internal static extern void dts_pi_ExecuteIndexJob2(
                ref dts_pi_IndexJob pIndexJob,
                ref dts_pi_Error_Return pErrorReturn,
                ref dts_pi_DataSourceArray pDataSourceArray,
                ref dts_pi_IndexStatusHandler pStatusHandler);

        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteIndexJob")]
        public static extern void dts_pi_ExecuteIndexJob(
                ref dts_pi_IndexJob pIndexJob,
                ref dts_pi_Error_Return pErrorReturn,
                ref dts_pi_DataSource pDataSource,
                ref dts_pi_IndexStatusHandler pStatusHandler);

        /// <summary>
        /// Three dts_pi_SR_ calls take a raw results handle: this one, dts_pi_SR_GetNthDoc and
        /// dts_pi_SR_MakePdfWebHighlightFile. The remaining dts_pi_SR_ calls take the
        /// dts_pi_SearchResults struct by ref.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_DeleteResults")]
        public static extern void dts_pi_SR_DeleteResults(IntPtr resultsHandle);

        /// <summary>
        /// A bool return with no MarshalAs is marshalled as a 4-byte Win32 BOOL, so any non-zero
        /// int from native becomes true.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_GetNthDoc")]
        public static extern bool dts_pi_SR_GetNthDoc(
                IntPtr resultsHandle,
                int iDoc, 
                ref dts_pi_SearchResultsItem pItem);

        /// <summary>
        /// Returns an unconverted IntPtr. iDoc is a plain int with no managed-side range check.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_MakePdfWebHighlightFile")]
        public static extern IntPtr dts_pi_SR_MakePdfWebHighlightFile(IntPtr resultsHandle, int iDoc);

        /// <summary>
        /// Both result structs go by ref, so the native side can modify either caller variable in
        /// place.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_UnionWith")]
        public static extern void dts_pi_SR_UnionWith(
                ref dts_pi_SearchResults thisResults, 
                ref dts_pi_SearchResults otherResults);

        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_IntersectionOf")]
        public static extern void dts_pi_SR_IntersectionOf(
                ref dts_pi_SearchResults thisResults, 
                ref dts_pi_SearchResults a, 
                ref dts_pi_SearchResults b);

        /// <summary>
        /// The int array is blittable and is pinned for the call, so native code reads the managed
        /// memory directly and must not keep the pointer after returning; [In] prevents any copy
        /// back. The pointer carries no length, so hitCount should not exceed hits.Length.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_AddDoc")]
        public static extern void dts_pi_SR_AddDoc(
                ref dts_pi_SearchResults thisResults, 
                [MarshalAs(UnmanagedType.LPWStr)] String indexPath, 
                int docId, 
                int hitCount, 
                [In] int[] hits);

        /// <summary>
        /// Same pinning as dts_pi_SR_AddDoc: docCount is the only length native sees, so it should
        /// not exceed docs.Length.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_AddDocs")]
        public static extern void dts_pi_SR_AddDocs(
                ref dts_pi_SearchResults thisResults, 
                [MarshalAs(UnmanagedType.LPWStr)] String indexPath, 
                int    docCount, 
                [In] int[] docs);

        /// <summary>
        /// LPWStr marshals both strings as null-terminated UTF-16, overriding the ANSI default
        /// DllImport uses when no CharSet is set. A null string arrives as a null pointer.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_UrlDecodeItem")]
        public static extern int dts_pi_SR_UrlDecodeItem( 
                ref dts_pi_SearchResults thisResults,
                [MarshalAs(UnmanagedType.LPWStr)] String url, 
                [MarshalAs(UnmanagedType.LPWStr)] String indexPath);

        /// <summary>
        /// Several int controls precede a UTF-16 indexId, and the result comes back as an
        /// unconverted IntPtr.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_UrlEncodeItem2")]
        public static extern IntPtr dts_pi_SR_UrlEncodeItem2(
                ref dts_pi_SearchResults thisResults,
                int iItem, 
                int maxLen, 
                int flags, 
                int additionalSearchFlags, 
                [MarshalAs(UnmanagedType.LPWStr)] String indexId);

        /// <summary>
        /// The outcome is reported only through the int return. P/Invoke raises no exception for a
        /// native return code, so the caller must examine it.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_SerializeFromXml")]
        public static extern int dts_pi_SR_SerializeFromXml(
                ref dts_pi_SearchResults thisResults,
                [MarshalAs(UnmanagedType.LPWStr)] String xml);

        /// <summary>
        /// iItem is passed straight through as an int. The XML result is an IntPtr that the caller
        /// converts.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_SerializeAsXml")]
        public static extern IntPtr dts_pi_SR_SerializeAsXml(
                ref dts_pi_SearchResults thisResults,
                int iItem);

        /// <summary>
        /// tempFilename is marshalled as UTF-16 and is only valid for the duration of the call.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_AutoUpdateSearchItem")]
        public static extern int dts_pi_SR_AutoUpdateSearchItem(
                ref dts_pi_SearchResults thisResults, 
                int iItem,
                [MarshalAs(UnmanagedType.LPWStr)] String tempFilename);

        /// <summary>
        /// A null fieldName is sent as a null pointer, not as an empty string.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_Sort")]
        public static extern int dts_pi_SR_Sort(
                ref dts_pi_SearchResults thisResults, 
                int flags,
                [MarshalAs(UnmanagedType.LPWStr)] String fieldName);

        /// <summary>
        /// Like dts_pi_SR_Sort, this returns an int that the marshaller passes through unchanged.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_SetSortKey")]
        public static extern int dts_pi_SR_SetSortKey(
                ref dts_pi_SearchResults thisResults, 
                int iItem,
                [MarshalAs(UnmanagedType.LPWStr)] String newKey);

        /// <summary>
        /// inputFile is a UTF-16 path, and the result is an unconverted IntPtr.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SR_CalcPdfHitRects")]
        public static extern IntPtr dts_pi_SR_CalcPdfHitRects(
                ref dts_pi_SearchResults thisResults,
                int iItem,
                [MarshalAs(UnmanagedType.LPWStr)] String inputFile);

        /// <summary>
        /// logName is marshalled as UTF-16, and flags is a plain int passed through unchanged.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SetDebugLogging")]
        public static extern void dts_pi_SetDebugLogging(
                [MarshalAs(UnmanagedType.LPWStr)] String logName, 
                int flags);

        /// <summary>
        /// Each call marshals text into a temporary UTF-16 buffer that is released when the call
        /// returns.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_AddToLog")]
        public static extern void dts_pi_AddToLog(
                [MarshalAs(UnmanagedType.LPWStr)] String text);

        /// <summary>
        /// Takes the same dts_pi_Error_Return type that most job calls above fill, passed by ref.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_DisposeErrorReturn")]
        public static extern void dts_pi_DisposeErrorReturn(ref dts_pi_Error_Return pErrorReturn);

        /// <summary>
        /// Setting and reading options use two separate struct types, so a value read here cannot
        /// be passed straight back to dts_pi_SetOptions.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SetOptions")]
        public static extern void dts_pi_SetOptions(ref dts_pi_SetOptionsStruct pOptions);

        /// <summary>
        /// The struct goes by ref, so what native writes into it shows up in the caller's variable.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_GetOptions")]
        public static extern void dts_pi_GetOptions(ref dts_pi_GetOptionsStruct pOptions);


        /// <summary>
        /// Shares dts_pi_OutputInfo and dts_pi_FileConverter_Return with the file converter call.
        /// The report job itself is set up through the dts_pi_SearchReportJob_ calls that follow.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_ExecuteSearchReportJob")]
        public static extern void dts_pi_ExecuteSearchReportJob(
                ref dts_pi_SearchReportJob       pJob,
                ref dts_pi_OutputInfo            pOutputInfo,
                ref dts_pi_FileConverter_Return  pFileConverterReturn,
                ref dts_pi_Error_Return          pErrorReturn);

        /// <summary>
        /// The report-job calls all take the job by ref. Changes persist only if the same variable
        /// is passed each time; a struct copy would receive them instead.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SearchReportJob_SelectAll")]
        public static extern void dts_pi_SearchReportJob_SelectAll(ref dts_pi_SearchReportJob pJob);

        [DllImport(EngineDll, EntryPoint = "dts_pi_SearchReportJob_ClearSelections")]
        public static extern void dts_pi_SearchReportJob_ClearSelections(ref dts_pi_SearchReportJob pJob);

        /// <summary>
        /// iFirst and iLast are plain ints passed through with no managed-side checks.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SearchReportJob_SelectRange")]
        public static extern void dts_pi_SearchReportJob_SelectRange(
                ref dts_pi_SearchReportJob pJob, 
                int iFirst, 
                int iLast);

        /// <summary>
        /// The results struct goes by ref, alongside the job.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_SearchReportJob_SetResults")]
        public static extern void dts_pi_SearchReportJob_SetResults(
                ref dts_pi_SearchReportJob pJob, 
                ref dts_pi_SearchResults pSearchResults);

        /// <summary>
        /// Takes the same job struct by ref, like the selection calls above.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dts_pi_DisposeSearchReportJob")]
        public static extern void dts_pi_DisposeSearchReportJob(ref dts_pi_SearchReportJob pJob);

        //---------------------------------------------------------------------------
        // SearchFilter
        //---------------------------------------------------------------------------

        [DllImport(EngineDll, EntryPoint = "dtsSF_Copy",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsSF_Copy(IntPtr other);

        /// <summary>
        /// Filter handles come back as IntPtr from dtsSF_Alloc, dtsSF_Copy, dtsSF_Read and
        /// dtsSF_MakeFromSearchResults. The runtime never frees an IntPtr on its own, so a handle's
        /// lifetime rests on the caller passing it to dtsSF_Free.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_Alloc",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsSF_Alloc();

        [DllImport(EngineDll, EntryPoint = "dtsSF_Free",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_Free(IntPtr hFilter);

        /// <summary>
        /// iIndex is a plain int, and no managed-side check ties it to dtsSF_GetIndexCount.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_SelectNone",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_SelectNone(IntPtr hFilter, int iIndex);

        [DllImport(EngineDll, EntryPoint = "dtsSF_SelectAll",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_SelectAll(IntPtr hFilter, int iIndex);

        /// <summary>
        /// indexPath is marshalled as UTF-16. The Int32 return is passed through uninterpreted.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_AddIndexW",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dtsSF_AddIndexW(
            IntPtr hFilter, 
            [MarshalAs(UnmanagedType.LPWStr)] String indexPath);

        /// <summary>
        /// [MarshalAs(LPArray), In] passes a pointer to the first element with no copy back.
        /// idCount is not compared with idList.Length. fSelected is an int, not a bool, so no BOOL
        /// conversion applies.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_SetSelections32",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_SetSelections32(
            IntPtr hFilter, 
            int iIndex, 
            [MarshalAs(UnmanagedType.LPArray), In] UInt32[] idList, 
            UInt32 idCount,
            int fSelected);

        /// <summary>
        /// firstId and lastId are UInt32, so a negative int cast into them wraps to a large value
        /// rather than failing.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_SelectItems",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_SelectItems(IntPtr hFilter, int iIndex, UInt32 firstId, UInt32 lastId, int fSelected);

        [DllImport(EngineDll, EntryPoint = "dtsSF_MakeFromSearchResults",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsSF_MakeFromSearchResults(IntPtr hResults);

        /// <summary>
        /// name is an IntPtr, so the caller must place the string in unmanaged memory, choose its
        /// encoding and keep it alive until the call returns.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_Write",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dtsSF_Write(IntPtr hFilter, IntPtr name);

        /// <summary>
        /// The same caller-side string handling applies as for dtsSF_Write. A new filter handle
        /// comes back as IntPtr.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_Read",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsSF_Read(IntPtr name);

        /// <summary>
        /// Both filters are raw handles; the first is named as the target of the combination.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_Or",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_Or(IntPtr hFilterTarget, IntPtr hFilterOther);

        /// <summary>
        /// Equality comes back as Int32, not bool, so the caller performs the non-zero test.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_Equals",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dtsSF_Equals(IntPtr hFilterTarget, IntPtr hFilterOther);

        /// <summary>
        /// Uses the same target-then-other handle order as dtsSF_Or and dtsSF_And.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_AndNot",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_AndNot(IntPtr hFilterTarget, IntPtr hFilterOther);

        [DllImport(EngineDll, EntryPoint = "dtsSF_And",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_And(IntPtr hFilterTarget, IntPtr hFilterOther);

        /// <summary>
        /// Unlike the ref-struct job calls above, the search job arrives as a raw pointer. The
        /// caller must therefore place the job in unmanaged memory before the call.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_SelectItemsBySearch",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_SelectItemsBySearch(IntPtr hFilter, int iIndex, IntPtr pSearchJob, int fSelected);

        /// <summary>
        /// The returned IntPtr is not converted, so the caller decides how to read and release it.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_GetItems",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsSF_GetItems(IntPtr hFilter, int iIndex);

        /// <summary>
        /// The path comes back as a raw IntPtr rather than a marshalled string.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_GetIndexPath",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsSF_GetIndexPath(IntPtr hFilter, int iIndex);

        [DllImport(EngineDll, EntryPoint = "dtsSF_GetIndexCount",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dtsSF_GetIndexCount(IntPtr hFilter);

        /// <summary>
        /// Each ref Boolean without MarshalAs is marshalled as a 4-byte BOOL. Because they are ref,
        /// the caller's current values are sent in as well as read back.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsSF_GetExpiredState",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsSF_GetExpiredState(IntPtr hFilter, ref Boolean pObsolete, ref Boolean pIncomplete, ref Boolean pSucceeded);
        //---------------------------------------------------------------------------
        // Int Array
        //---------------------------------------------------------------------------

        [DllImport(EngineDll, EntryPoint = "dtssIntArrayGetLength",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtssIntArrayGetLength(IntPtr hArray);

        /// <summary>
        /// pDest is raw unmanaged memory supplied by the caller. Nothing on the managed side checks
        /// it against maxItems.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssIntArrayGetItems",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtssIntArrayGetItems(IntPtr hArray, IntPtr pDest, int maxItems);

        /// <summary>
        /// No capacity is passed with pDest here, so the caller must size it for the requested
        /// range.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssIntArrayGetItemRange32",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 dtssIntArrayGetItemRange32(IntPtr hArray, Int32 nFirstItem, Int32 nLastItem, IntPtr pDest);

        /// <summary>
        /// After this call the handle is no longer usable, since IntPtr holds no ownership
        /// information.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssIntArrayDelete",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtssIntArrayDelete(IntPtr hArray);

        //---------------------------------------------------------------------------
        // String
        //---------------------------------------------------------------------------

        [DllImport(EngineDll, EntryPoint = "dtssStringGetLength",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtssStringGetLength(IntPtr hStr);

        /// <summary>
        /// buf is caller-provided unmanaged memory paired with bufferSize. Its encoding is left to
        /// the caller to interpret.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssStringGetText",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtssStringGetText(IntPtr hStr, IntPtr buf, int bufferSize);

        /// <summary>
        /// Like dtssIntArrayDelete, this takes the raw handle as an IntPtr.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssStringDelete",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtssStringDelete(IntPtr hStr);

        //---------------------------------------------------------------------------
        // WString
        //---------------------------------------------------------------------------

        [DllImport(EngineDll, EntryPoint = "dtssWStringGetLength",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtssWStringGetLength(IntPtr hStr);

        /// <summary>
        /// Same buffer pattern as dtssStringGetText, for the WString handle type.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssWStringGetText",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtssWStringGetText(IntPtr hStr, IntPtr buf, int bufferSize);

        /// <summary>
        /// This call releases a handle that dtssWStringGetBuffer also reads from.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssWStringDelete",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtssWStringDelete(IntPtr hStr);

        /// <summary>
        /// Returns a raw pointer directly, unlike dtssWStringGetText, which fills a caller-supplied
        /// buffer.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtssWStringGetBuffer",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtssWStringGetBuffer(IntPtr hStr);

        //---------------------------------------------------------------------------
        // Index info
        //---------------------------------------------------------------------------

        [DllImport(EngineDll, EntryPoint = "dts_pi_GetIndexInfo")]
        public static extern void dts_pi_GetIndexInfo(
                [MarshalAs(UnmanagedType.LPWStr)] string indexPath, ref dts_pi_IndexInfo info);


        //---------------------------------------------------------------------------
        // dtsContainerApi
        //---------------------------------------------------------------------------

        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_Create",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsContainerApi_Create();

        /// <summary>
        /// Takes the IntPtr returned by dtsContainerApi_Create. Every container call below takes
        /// that same handle.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_Destroy",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsContainerApi_Destroy(IntPtr handle);

        /// <summary>
        /// filename is an IntPtr, so the caller marshals the path and keeps it alive for the call.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_OpenFile",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_OpenFile(IntPtr handle, IntPtr filename);

        /// <summary>
        /// stream is also a raw pointer, so the caller decides what it points to.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_OpenStream",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_OpenStream(IntPtr handle, IntPtr stream);

        /// <summary>
        /// Close and Destroy are separate imports, both taking the handle.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_Close",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern void dtsContainerApi_Close(IntPtr handle);

        /// <summary>
        /// The count is a 32-bit int even though GetInfoByIndex takes a long index.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetCount",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetCount(IntPtr handle);

        /// <summary>
        /// index is a C# long, which is always 64-bit, so the native parameter must be 64-bit on
        /// every platform. dest is filled through ref.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetInfoByIndex",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetInfoByIndex(IntPtr handle, long index, ref NativeContainerItem dest);

        /// <summary>
        /// name is an IntPtr and dest is filled through ref.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetInfoByName",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetInfoByName(IntPtr handle, IntPtr name, ref NativeContainerItem dest);

        /// <summary>
        /// outputFile is a raw pointer supplied by the caller.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_ExtractToFile",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_ExtractToFile(IntPtr handle, IntPtr outputFile);

        /// <summary>
        /// buf is caller-supplied unmanaged memory, with maxLen passed beside it and no
        /// managed-side check.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_ExtractToMemory",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_ExtractToMemory(IntPtr handle, IntPtr buf, int maxLen);

        /// <summary>
        /// GetFirst and GetNext both fill the caller's NativeContainerItem through ref and return
        /// an int.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetFirst",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetFirst(IntPtr handle, ref NativeContainerItem dest);

        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetNext",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetNext(IntPtr handle, ref NativeContainerItem dest);

        /// <summary>
        /// The result is an int rather than a bool, so the caller performs the non-zero test.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_Good",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_Good(IntPtr handle);

        /// <summary>
        /// The name comes back as an unconverted IntPtr.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetContainerTypeName",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsContainerApi_GetContainerTypeName(IntPtr handle);

        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetContainerTypeId",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetContainerTypeId(IntPtr handle);

        /// <summary>
        /// The error message is a raw pointer, while dtsContainerApi_GetErrorCode returns a plain
        /// int.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetErrorMessage",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr dtsContainerApi_GetErrorMessage(IntPtr handle);

        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_GetErrorCode",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_GetErrorCode(IntPtr handle);

        /// <summary>
        /// Returns an int, as the FindInDirectory calls that follow also do.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_ReadDirectory",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_ReadDirectory(IntPtr handle);

        /// <summary>
        /// ordinal is a 32-bit int and dest is filled through ref.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_FindInDirectoryByOrdinal",
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_FindInDirectoryByOrdinal(IntPtr handle, int ordinal, ref NativeContainerItem dest);

        /// <summary>
        /// CharSet.Unicode affects only string and char arguments and, on Windows, makes the
        /// runtime try a W-suffixed export name before the exact one. name is an IntPtr, so its
        /// bytes pass through unchanged.
        /// </summary>
        [DllImport(EngineDll, EntryPoint = "dtsContainerApi_FindInDirectoryByName",
            CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.Cdecl)]
        public static extern int dtsContainerApi_FindInDirectoryByName(IntPtr handle, 
            /* TCHAR */ 
            IntPtr    name, ref NativeContainerItem dest);
    }
}
