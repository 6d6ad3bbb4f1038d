// Stand-in for the C runtime that the native build links and that Mono lacks:
// strcpy_s, wcscpy_s and the sized delete, on Marshal's native heap.
using System;
using System.Runtime.InteropServices;

internal partial class RenderSetupToolInterop
{
    private static unsafe void Copy<T>(T* dest, ulong maxLen, T* src) where T : unmanaged, IEquatable<T>
    {
        for (ulong i = 0; i < maxLen; i++)
        {
            // Overlong text is truncated here; the C runtime's strcpy_s empties dest and raises an
            // error instead.
            dest[i] = i + 1 < maxLen ? src[i] : default(T);
            if (dest[i].Equals(default(T)))
            {
                break;
            }
        }
    }

    internal static unsafe void strcpy_s(sbyte* dest, ulong maxLen, sbyte* src)
    {
        Copy(dest, maxLen, src);
    }

    internal static unsafe void wcscpy_s(char* dest, ulong maxLen, char* src)
    {
        Copy(dest, maxLen, src);
    }

    internal static unsafe void delete(void* pointer, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)pointer);
    }
}
