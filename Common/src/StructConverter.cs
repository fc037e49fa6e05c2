/*
 * Copies between structs and byte arrays through an unmanaged buffer. The struct is marshalled
 * into AllocHGlobal memory and copied out, or the bytes are copied in and marshalled back. Either
 * way the buffer is freed in finally, even when marshalling throws.
 */
using System;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// Packed protocol structs to and from bytes, through Marshal.
    /// </summary>
    public static class StructConverter
    {
        public static byte[] StructToBytes(object structObj)
        {
            int size = Marshal.SizeOf(structObj);
            byte[] bytes = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                // false: the fresh buffer holds no earlier struct, so nothing in it must be freed
                // before writing.
                Marshal.StructureToPtr(structObj, ptr, false);
                Marshal.Copy(ptr, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            return bytes;
        }

        public static object BytesToStruct(byte[] bytes, Type type)
        {
            return BytesToStruct(bytes, 0, type);
        }

        /// <summary>
        /// Returns null when fewer than SizeOf(type) bytes follow startIndex.
        /// </summary>
        public static object BytesToStruct(byte[] bytes, int startIndex, Type type)
        {
            int size = Marshal.SizeOf(type);
            // Example: 10 bytes, startIndex 4 and an 8-byte struct leave 6 bytes, fewer than 8, so
            // the result is null. A null array or a negative index also gives null.
            if (bytes == null || startIndex < 0 || bytes.Length - startIndex < size)
                return null;
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, startIndex, ptr, size);
                // The result is a boxed struct, which the caller casts to type.
                return Marshal.PtrToStructure(ptr, type);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static int SizeOf(object structObj)
        {
            return Marshal.SizeOf(structObj);
        }

        public static int SizeOf(Type type)
        {
            return Marshal.SizeOf(type);
        }
    }
}
