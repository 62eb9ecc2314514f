/*
 * Declares the managed mirrors of structures and callback signatures that are exchanged with a
 * native search API through platform invoke. Every struct uses sequential layout with 8-byte
 * packing, so field order and types fix the unmanaged offsets. String fields travel as pointers to
 * null-terminated UTF-16 text, and pointer-sized IntPtr fields make struct sizes differ between
 * 32-bit and 64-bit processes. The stdcall delegates describe callbacks that receive structs by
 * reference plus an opaque handle. The verify-status struct can copy its counters into an
 * IndexProgressInfo.
 */
using System;
using System.Runtime.InteropServices;

namespace evveVan.Engine
{
    //***************************************************************
    //
    // The structures passed to some API methods.
    //
    //***************************************************************

    // Configuration of a particular search
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchJob
    {
      /// <summary>
      /// Fields are laid out in declaration order, so inserting, removing or reordering any of them
      /// shifts the offsets the native side reads.
      /// </summary>
      public Int32 StructSize;
      public Int32 AutoStopLimit;
      public Int32 MaxFilesToRetrieve;
      public Int32 Fuzziness;
      public Int32 SearchFlags;
      public Int32 TimeoutSeconds;
      /// <summary>
      /// LPWStr marshals each String as a pointer to a null-terminated UTF-16 copy, and a null
      /// String becomes a null pointer.
      /// </summary>
      [MarshalAs(UnmanagedType.LPWStr)]
      public String Request;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String FileConditions;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String BooleanConditions;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String IndexesToSearch;
      public Int32 bWantOutputSearchFilter;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String FoldersToSearch;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String IncludeFilters;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String ExcludeFilters;
      public Int32 UnindexedSearchFlags;
      /// <summary>
      /// These handles stay opaque to managed code and are passed through unchanged.
      /// </summary>
      public IntPtr IndexCacheHandle;
      public IntPtr SearchFilterHandle;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String FieldWeights;
};


    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchReportJob
    {
      public Int32 TimeoutSeconds;
      public Int32 Flags;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String ContextHeader;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String ContextFooter;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String ContextSeparator;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String FileHeader;
      [MarshalAs(UnmanagedType.LPWStr)]
      public String FileFooter;
      public Int32 MaxContextBlocks;
      public Int32 MaxWordsToRead;
      public Int32 ParagraphsOfContext;
      public Int32 WordsOfContext;
      public Int32 WordsOfContextExact;
      /// <summary>
      /// The marshaler does not follow this pointer, so the job structure it refers to must already
      /// be in unmanaged memory and stay valid while it is used.
      /// </summary>
      public IntPtr pJob; // pointer to job structure
    };


    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_VersionInfo
    {
      public Int32 minorVersion;
      public Int32 majorVersion;
      public Int32 build;
      public Int32 bits; // 32 or 64
    }

    /// <summary>
    /// When one of these delegates is handed to native code, it must stay referenced for as long as
    /// native code may call it, or the garbage collector can reclaim it; ref parameters arrive as
    /// pointers into native-owned structs.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void dts_pi_SearchStatus_OnFoundFn(ref dts_pi_SearchResultsItem foundItem, ref dts_pi_SearchProgressReturn progressReturn, IntPtr thisHandle);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void dts_pi_SearchStatus_OnProgressUpdateFn(ref dts_pi_SearchProgressInfo prog, ref dts_pi_SearchFileInfo fileBeingSearched, IntPtr thisHandle);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void dts_pi_SearchStatus_OnSearchingFileFn(IntPtr file, Int32 filesToSearch, Int32 filesSearched, IntPtr thisHandle);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void dts_pi_SearchStatus_OnSearchingIndexFn(IntPtr indexPath, IntPtr thisHandle);


    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_String_Return
    {
      public IntPtr OutputString;
      public Int32 fOutputStringWasTruncated;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_StringSet
    {
      public IntPtr stringSetData;
      public Int32 stringSetLength;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_VerifyStatusInfo
    {
      public Int32 structSize;
      public IntPtr text; // null-terminated unicode string
      public Int32 docsToVerify;
      public Int32 docsVerified;
      public Int32 wordsToVerify;
      public Int32 wordsVerified;
      public Int32 step;
      public Int32 percentDone;
      public UInt32 kbytesInIndex;
      public UInt32 kwordsInIndex;
      /// <summary>
      /// ByValArray inlines exactly 18 four-byte slots into the struct rather than storing an array
      /// pointer.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18, ArraySubType = UnmanagedType.I4)]
      public Int32[] reserved;

      /// <summary>
      /// Tags the update as verify progress and maps documents onto file counts. WordsInIndex
      /// receives wordsVerified, while text, wordsToVerify and the kbyte and kword totals are not
      /// copied.
      /// </summary>
      public void copyTo(IndexProgressInfo info)
      {
        info.UpdateType = MessageCode.dtsnIndexVerifyProgress;
        // The numeric cast does no range check, so a step value with no matching IndexingStep
        // member is kept as an unnamed value.
        info.Step = (IndexingStep)step;
        info.PercentDone = percentDone;
        info.FilesToIndex = docsToVerify;
        info.FilesIndexed = docsVerified;
        info.WordsInIndex = wordsVerified;
      }
    }


    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_SearchProgressReturn
    {
      /// <summary>
      /// The found-item callback receives this struct by ref, so values a handler writes here are
      /// visible to the native caller.
      /// </summary>
      public Int32 vetoThisItem;
      public Int32 changedItemScore;
      public Int32 newItemScore;
    }
}
