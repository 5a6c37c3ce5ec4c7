// Stand-in for the native C++ runtime under the wrapper (operator new and delete, the native
// string, the CRT's exit and pointer encoding) and for the destructors of the native objects that
// hold nothing here. Native memory comes from the process heap through Marshal.AllocHGlobal.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private static readonly long s_pointerCookie = new Random().Next(1, int.MaxValue);

    private static readonly IntPtr s_emptyChars = Marshal.AllocHGlobal(2);

    internal static unsafe void* @new(ulong _Size)
    {
        return Marshal.AllocHGlobal(new IntPtr((long)_Size)).ToPointer();
    }

    internal static unsafe void delete(void* _Ptr, ulong _Size)
    {
        Marshal.FreeHGlobal(new IntPtr(_Ptr));
    }

    /// <summary>
    /// A string keeps, in its first 8 bytes, a NUL-terminated UTF-16 copy of its text that it owns.
    /// </summary>
    internal static unsafe PvString* PvStringConstruct(PvString* aThis, char* aText)
    {
        int length = 0;
        while (aText[length] != '\0')
        {
            length++;
        }
        char* copy = (char*)@new((ulong)(length + 1) * 2);
        Buffer.MemoryCopy(aText, copy, length * 2, length * 2);
        copy[length] = '\0';
        *(long*)aThis = (long)copy;
        return aThis;
    }

    internal static unsafe char* GetStringChars(PvString* aThis)
    {
        char* chars = (char*)*(long*)aThis;
        if (chars == null)
        {
            *(char*)s_emptyChars = '\0';
            return (char*)s_emptyChars;
        }
        return chars;
    }

    internal static unsafe void DestroyNativeString(PvString* aThis)
    {
        char* chars = (char*)*(long*)aThis;
        if (chars != null)
        {
            delete(chars, 0uL);
            *(long*)aThis = 0L;
        }
    }

    /// <summary>
    /// The CRT's own teardown: nothing of the CRT runs here, so nothing is left to end.
    /// </summary>
    internal static void _cexit()
    {
    }

    internal static unsafe void* EncodePointer(void* aPointer)
    {
        return (void*)((long)aPointer ^ s_pointerCookie);
    }

    internal static unsafe void* DecodePointer(void* aPointer)
    {
        return (void*)((long)aPointer ^ s_pointerCookie);
    }

    // These native objects hold no resources of their own.
    internal static unsafe void DestroyStringList(PvStringList* aThis)
    {
    }

    internal static unsafe void DestroyConfigurationReader(PvConfigurationReader* aThis)
    {
    }

    internal static unsafe void DestroyConfigurationWriter(PvConfigurationWriter* aThis)
    {
    }

    internal static unsafe void DestroySerialBridge(PvSerialBridge* aThis)
    {
    }

    internal static unsafe void DestroySerialPortConfiguration(PvSerialPortConfiguration* aThis)
    {
    }

    internal static unsafe void DestroyAcquisitionStateManager(PvAcquisitionStateManager* aThis)
    {
    }

    /// <summary>
    /// There is no serial port to configure here, so applying changes nothing.
    /// </summary>
    internal static unsafe void PvSerialPortConfiguration_Apply(PvSerialPortConfiguration* aThis)
    {
    }
}
