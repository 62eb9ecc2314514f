namespace evveVan.Engine
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    internal static class Utils
    {
        // Reads a null-terminated UTF-8 string that the engine owns.
        public static string MakeStringFromUtf8(IntPtr p)
        {
            if (p == IntPtr.Zero)
                return null;
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0)
                len++;
            byte[] bytes = new byte[len];
            Marshal.Copy(p, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }

        // Calls with s as a UTF-16 string that lives for the call.
        public static T WithUtf16<T>(string s, Func<IntPtr, T> call)
        {
            IntPtr p = Marshal.StringToHGlobalUni(s);
            try
            {
                return call(p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        // Reads the text of a dtssString handle the engine returned, then deletes the handle.
        public static string TakeString(IntPtr hStr)
        {
            if (hStr == IntPtr.Zero)
                return null;
            int len = EngineApi.dtssStringGetLength(hStr);
            IntPtr buf = Marshal.AllocHGlobal(len + 1);
            try
            {
                EngineApi.dtssStringGetText(hStr, buf, len + 1);
                return MakeStringFromUtf8(buf);
            }
            finally
            {
                Marshal.FreeHGlobal(buf);
                EngineApi.dtssStringDelete(hStr);
            }
        }

        // Reads the text of a dtssWString handle the engine returned, then deletes the handle.
        public static string TakeWString(IntPtr hStr)
        {
            if (hStr == IntPtr.Zero)
                return null;
            string s = Marshal.PtrToStringUni(EngineApi.dtssWStringGetBuffer(hStr), EngineApi.dtssWStringGetLength(hStr));
            EngineApi.dtssWStringDelete(hStr);
            return s;
        }

        // Reads the items of a dtssIntArray handle the engine returned, then deletes the handle.
        public static int[] TakeIntArray(IntPtr hArray)
        {
            if (hArray == IntPtr.Zero)
                return new int[0];
            int[] items = new int[EngineApi.dtssIntArrayGetLength(hArray)];
            IntPtr buf = Marshal.AllocHGlobal((items.Length + 1) * sizeof(int));
            try
            {
                EngineApi.dtssIntArrayGetItems(hArray, buf, items.Length);
                Marshal.Copy(buf, items, 0, items.Length);
                return items;
            }
            finally
            {
                Marshal.FreeHGlobal(buf);
                EngineApi.dtssIntArrayDelete(hArray);
            }
        }

        // Copies an engine-owned int array.
        public static int[] MakeIntArray(IntPtr p, int count)
        {
            int[] items = new int[count];
            if (count > 0)
                Marshal.Copy(p, items, 0, count);
            return items;
        }

        public static DateTime MakeDate(long unixSeconds)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixSeconds);
        }
    }
}
