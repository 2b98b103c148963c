using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Pelvevel.Messaging.RecallService
{
    /// <summary>
    /// Custom marshaler that passes strings as null-terminated UTF-8 in HGlobal memory.
    /// </summary>
    public class UTF8Marshaler : ICustomMarshaler
    {
        static UTF8Marshaler static_instance;

        public IntPtr MarshalManagedToNative(Object managedObj)
        {
            if (managedObj == null)
                return IntPtr.Zero;
            if (!(managedObj is string))
                throw new MarshalDirectiveException(
                        "UTF8Marshaler must be used on a string.");

            // null terminate it
            byte[] strbuf = Encoding.UTF8.GetBytes((string)managedObj);
            // One extra byte holds the terminator; the caller frees it via CleanUpNativeData.
            IntPtr buffer = Marshal.AllocHGlobal(strbuf.Length + 1);
            Marshal.Copy(strbuf, 0, buffer, strbuf.Length);

            // write the terminating null
            Marshal.WriteByte(buffer, strbuf.Length, 0);
            return buffer;
        }

        public int GetNativeDataSize()
        {
            // Element size only; the real length comes from the pointer overload.
            return Marshal.SizeOf(typeof(byte));
        }

        // length of the null-terminated native string, without the terminator
        public int GetNativeDataSize(IntPtr ptr)
        {
            // this function does a basic scan of memory looking for the
            // terminating \0.
            int nSize = 0;
            // Stops at the first zero byte; it reads past the buffer if no terminator exists.
            for (nSize = 0; Marshal.ReadByte(ptr,nSize) > 0; ++nSize);
            return nSize;

        }
        
        public Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if(pNativeData == IntPtr.Zero)
                return null;

            // get an int representing the string size
            int nStrLength = GetNativeDataSize(pNativeData);

            // create an empty byte array
            byte[] strbuf = new byte[nStrLength];

            // move the unmanaged bytes into the byte array
            Marshal.Copy(pNativeData, strbuf, 0, nStrLength);

            // encode the byte array into a .NET string
            // caveat - this will remove any embedded 0x0 bytes which MAY not be
            // what you actually wanted in this case
            return Encoding.UTF8.GetString(strbuf);
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            // release memory back to OS
            Marshal.FreeHGlobal(pNativeData);
        }

        public void CleanUpManagedData(Object managedObj)
        {
        }

        /// <summary>
        /// The cookie is ignored; the lazy singleton is not thread-safe, so a race can create two
        /// instances.
        /// </summary>
        public static ICustomMarshaler GetInstance(String cookie)
        {
            // Create an instance of this type
            if (static_instance == null)
                return static_instance = new UTF8Marshaler();
            return static_instance;
        }
    }
}
