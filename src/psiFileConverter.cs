/*
 * Native-facing layouts for converting a document to highlighted output. They cover the job with
 * its input, hits and timeout, the output formatting options, and the returned type and text. They
 * also cover a job that computes PDF hit rectangles for a results item, and options for extracting
 * embedded content.
 */
namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_FileConverter
    {
        /// <summary>
        /// LPWStr strings are copied into native UTF-16 buffers for the call, and a null string
        /// crosses as a null pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string AlphabetLocation;
        public int Flags;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string IndexRetrievedFrom;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string InputFile;
        public int InputDocId;
        public int InputTypeId;
        public int TimeoutSeconds;
        /// <summary>
        /// IntPtr fields cross as bare addresses, so whatever they point to must stay alive and
        /// fixed in memory for the whole native call.
        /// </summary>
        public IntPtr Hits;
        public int HitCount;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string HitsByWord;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string InputText;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string InputFields;
        public IntPtr IndexCacheHandle;
        public IntPtr pConvertJob;
        public IntPtr PdfHitRects;
        public int PdfHitRectDataLength;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_FileConverter_Return
    {
        public int DetectedTypeId;
        /// <summary>
        /// The output text comes back as a raw pointer that managed code must convert itself, and
        /// WasTruncated is an int, not a bool.
        /// </summary>
        public IntPtr OutputString;
        public int WasTruncated;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_OutputInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string AfterHit;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string BaseHRef;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string BeforeHit;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string DocTypeTag;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Footer;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Header;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string HtmlHead;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string OutputFile;
        public int OutputFormat;
        public int OutputStringMaxSize;
        public int OutputToString;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_CalcPdfHitRectsJob
    {
        public int timeoutSeconds;
        public IntPtr resultsHandle;
        public int resultsItemIndex;
        public int dataFormatRequested;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string inputFile;
    }

    // Options for extracting what a document embeds while it is converted
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct dts_pi_ExtractionOptions
    {
        public int Flags;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string OutputLocation;
    }
}
