using System;
using System.Runtime.InteropServices;

/// <summary>
/// The C/C++ runtime natives that this assembly's Module1 calls: operator new and delete, the
/// checked memory copies, the string (ManagedBuffer, 28 bytes) and vector steps. They call the
/// runtime stand-in (NativeRuntime, built into Pelrivia.Usb.Classes), whose low heap keeps every
/// address within an int and which holds the string and vector layouts: a vector keeps begin, end
/// and capacity-end at offsets 4, 8 and 12.
/// </summary>
internal partial class Module1
{
    /// <summary>operator delete.</summary>
    internal static unsafe void FreeMemory(void* block)
    {
        NativeRuntime.Free(block);
    }

    /// <summary>operator new for count elements of size bytes, failing on a size past 32 bits.</summary>
    private static unsafe void* AllocateArray(uint count, uint size)
    {
        if (count != 0 && uint.MaxValue / count < size)
        {
            throw new OutOfMemoryException();
        }
        return NativeRuntime.Alloc(count * size);
    }

    /// <summary>memcpy_s.</summary>
    internal static unsafe int CopyMemory(void* target, uint targetSize, void* source, uint count)
    {
        return NativeRuntime.CopyChecked(target, targetSize, source, count);
    }

    /// <summary>memmove_s.</summary>
    internal static unsafe int MoveMemoryChecked(void* target, uint targetSize, void* source, uint count)
    {
        return NativeRuntime.CopyChecked(target, targetSize, source, count);
    }

    /// <summary>EncodePointer: this runtime keeps pointers as they are.</summary>
    internal static unsafe void* EncodePointer(void* pointer)
    {
        return pointer;
    }

    /// <summary>The vector length error.</summary>
    internal static void ThrowLengthError()
    {
        throw new InvalidOperationException("vector<T> too long");
    }

    /// <summary>Raises the failure HRESULT as its exception.</summary>
    internal static void ThrowForHResult(int hresult)
    {
        Marshal.ThrowExceptionForHR(hresult);
    }

    /// <summary>SysAllocStringByteLen: a copy of byteLength bytes, null-terminated.</summary>
    internal static unsafe char* AllocateStringBytes(char* source, uint byteLength)
    {
        byte* copy = (byte*)NativeRuntime.Alloc(byteLength + 2);
        if (source != null)
        {
            NativeRuntime.Copy(copy, source, byteLength);
        }
        return (char*)copy;
    }

    // ---- ManagedBuffer: the 28-byte string ----

    private static unsafe byte* StringData(ManagedBuffer* text)
    {
        return (byte*)NativeRuntime.StringText(text);
    }

    /// <summary>Assigns a copy of source to target (string operator=).</summary>
    internal static unsafe void AssignManagedBuffer(ManagedBuffer* target, ManagedBuffer* source)
    {
        if (target != source)
        {
            NativeRuntime.StringAssign(target, StringData(source), (uint)*(int*)((nint)source + 20));
        }
    }

    /// <summary>Copy-constructs target from source in raw storage.</summary>
    internal static unsafe void CopyManagedBuffer(ManagedBuffer* target, ManagedBuffer* source)
    {
        NativeRuntime.StringCopy(target, source);
    }

    internal static unsafe void ConstructManagedBuffer(ManagedBuffer* target, ManagedBuffer* source)
    {
        CopyManagedBuffer(target, source);
    }

    /// <summary>The string destructor: frees the heap block, leaving an empty string.</summary>
    internal static unsafe void DestroyManagedBuffer(ManagedBuffer* text)
    {
        NativeRuntime.StringFree(text);
    }

    /// <summary>string::empty.</summary>
    internal static unsafe bool IsStringEmpty(ManagedBuffer* text)
    {
        return *(int*)((nint)text + 20) == 0;
    }

    /// <summary>string::clear: length 0, storage kept.</summary>
    internal static unsafe void ClearString(ManagedBuffer* text)
    {
        *(int*)((nint)text + 20) = 0;
        *StringData(text) = 0;
    }

    /// <summary>string::c_str of a name held as a ManagedBuffer-shaped string.</summary>
    internal static unsafe sbyte* GetStringChars(ListBuffer2* text)
    {
        return (sbyte*)StringData((ManagedBuffer*)text);
    }

    // ---- vectors ----

    private static unsafe uint VectorBytes(void* vector)
    {
        uint begin = *(uint*)((nint)vector + 4);
        return begin == 0 ? 0 : *(uint*)((nint)vector + 8) - begin;
    }

    private static unsafe void VectorReserve(void* vector, uint count, uint size)
    {
        if (count != 0 && uint.MaxValue / count < size)
        {
            throw new OutOfMemoryException();
        }
        NativeRuntime.VectorReserve(vector, count * size);
    }

    /// <summary>Appends one zeroed element of size bytes and returns it for the caller to construct.</summary>
    private static unsafe byte* VectorAppendSlot(void* vector, uint size)
    {
        byte* zero = stackalloc byte[(int)size];
        return (byte*)NativeRuntime.VectorPush(vector, zero, size);
    }

    private static unsafe void VectorFree(void* vector)
    {
        NativeRuntime.VectorFree(vector);
    }

    /// <summary>Assigns a vector of plain elements: the target gets a copy of the source bytes.</summary>
    private static unsafe void VectorAssignBytes(void* target, void* source)
    {
        if (target != source)
        {
            NativeRuntime.VectorFree(target);
            NativeRuntime.VectorCopy(target, source);
        }
    }
}
