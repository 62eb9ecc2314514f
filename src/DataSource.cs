/*
 * Adapts a subclass's documents to the engine's data source callbacks. MakeNative builds a
 * dts_pi_DataSource whose next-document callback asks GetNextDoc for a document and copies its
 * stream into unmanaged memory. It then points the engine's document record at that copy and at
 * UTF-16 copies of the name and fields. Those copies live until the next document is requested or
 * Release is called.
 */
namespace evveVan.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    // A caller's documents: GetNextDoc sets the Doc members of the next one (DocStream is read and closed).
    public abstract class DataSource
    {
        public string DocName;
        public Dictionary<string, string> DocFields = new Dictionary<string, string>();
        public DateTime DocModifiedDate;
        public Stream DocStream;

        public abstract bool GetNextDoc();
        public abstract bool Rewind();
        public virtual void OnDocResult(dts_pi_DataSourceDocResult result) { }

        // Made once and kept while the engine may call them or read the last document.
        private dts_pi_DataSource_GetNextDocFn getNextDoc;
        private dts_pi_DataSource_RewindFn rewind;
        private dts_pi_DataSource_NotifyDocResultFn notifyDocResult;
        private IntPtr name, fields, data;

        internal dts_pi_DataSource MakeNative()
        {
            // Each request first frees the previous document's copies and clears the Doc members,
            // so a subclass sees empty fields and a null stream unless it sets them.
            getNextDoc ??= (ref dts_pi_DataSourceDoc doc, ref dts_pi_Stream stream, IntPtr thisHandle) =>
            {
                Release();
                DocFields.Clear();
                DocStream = null;
                if (!GetNextDoc())
                    return false;
                var bytes = new MemoryStream();
                // using disposes DocStream after the copy; a null stream gives a zero-length
                // document.
                using (DocStream)
                    DocStream?.CopyTo(bytes);
                stream.length = bytes.Length;
                stream.pData = data = Marshal.AllocHGlobal((int)bytes.Length + 1);
                Marshal.Copy(bytes.ToArray(), 0, stream.pData, (int)bytes.Length);
                doc.Name = name = Marshal.StringToHGlobalUni(DocName);
                // Fields become one tab-separated list alternating names and values. For example,
                // a=1 and b=2 give "a\t1\tb\t2".
                doc.Fields = fields = Marshal.StringToHGlobalUni(string.Join("\t", DocFields.Select(f => f.Key + "\t" + f.Value)));
                // The time is sent as whole seconds since MakeDate(0) in UTC; a time one day later
                // gives 86400.
                doc.ModifiedTime = (long)(DocModifiedDate.ToUniversalTime() - Utils.MakeDate(0)).TotalSeconds;
                return true;
            };
            rewind ??= thisHandle => Rewind();
            notifyDocResult ??= (ref dts_pi_DataSourceDocResult result, IntPtr thisHandle) => OnDocResult(result);
            return new dts_pi_DataSource { bHaveData = 1, pGetNextDocFn = getNextDoc, pRewindFn = rewind, pNotifyDocResultFn = notifyDocResult };
        }

        /// <summary>
        /// The job calls this after a run to free the last document's copies; zeroing the pointers
        /// makes a second call harmless.
        /// </summary>
        internal void Release()
        {
            Marshal.FreeHGlobal(name);
            Marshal.FreeHGlobal(fields);
            Marshal.FreeHGlobal(data);
            name = fields = data = IntPtr.Zero;
        }
    }
}
