using System;
using System.Runtime.InteropServices;

/// <summary>
/// The C/C++ runtime natives that 006's Module1 calls: operator new and delete, the checked memory
/// copies, the string (ManagedBuffer, 28 bytes) and vector helpers. Storage comes from the runtime
/// stand-in's low heap, since the layouts keep addresses in 32-bit ints.
/// A ManagedBuffer keeps its characters inline at offset 4 while the capacity at 24 is below 16,
/// else in a heap block whose address is at 4; the length is at 20.
/// A vector keeps begin, end and capacity-end at offsets 4, 8 and 12.
/// </summary>
internal partial class Module1
{
    private const int InlineCapacity = 15;

    /// <summary>operator delete.</summary>
    internal static unsafe void ucm(void* block)
    {
        NativeRuntime.Free(block);
    }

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

    /// <summary>memcpy_s: copies nothing and clears the target when the count exceeds its size.</summary>
    internal static unsafe int CopyMemory(void* target, uint targetSize, void* source, uint count)
    {
        if (count > targetSize)
        {
            NativeRuntime.Set(target, 0, targetSize);
            return 34;
        }
        NativeRuntime.Copy(target, source, count);
        return 0;
    }

    /// <summary>memmove_s: as CopyMemory, for ranges that may overlap.</summary>
    internal static unsafe int MoveMemoryChecked(void* target, uint targetSize, void* source, uint count)
    {
        if (count > targetSize)
        {
            return 34;
        }
        NativeRuntime.Copy(target, source, count);
        return 0;
    }

    internal static unsafe int b(void* target, uint targetSize, void* source, uint count)
    {
        return MoveMemoryChecked(target, targetSize, source, count);
    }

    /// <summary>EncodePointer: this runtime keeps pointers as they are.</summary>
    internal static unsafe void* uca(void* pointer)
    {
        return pointer;
    }

    /// <summary>The vector length error.</summary>
    internal static void ThrowLengthError()
    {
        throw new InvalidOperationException("vector<T> too long");
    }

    internal static void @as()
    {
        ThrowLengthError();
    }

    internal static void r()
    {
        ThrowLengthError();
    }

    /// <summary>Raises the failure HRESULT as its exception.</summary>
    internal static void b(int hresult)
    {
        Marshal.ThrowExceptionForHR(hresult);
    }

    /// <summary>SysAllocStringByteLen: a copy of byteLength bytes, null-terminated.</summary>
    internal static unsafe char* ufa(char* source, uint byteLength)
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
        return *(uint*)((nint)text + 24) > InlineCapacity ? (byte*)*(int*)((nint)text + 4) : (byte*)((nint)text + 4);
    }

    private static unsafe void StringSet(ManagedBuffer* text, byte* chars, uint length)
    {
        byte* data;
        if (length > InlineCapacity)
        {
            data = (byte*)NativeRuntime.Alloc(length + 1);
            NativeRuntime.Copy(data, chars, length);
        }
        else
        {
            data = null;
        }
        byte* old = *(uint*)((nint)text + 24) > InlineCapacity ? (byte*)*(int*)((nint)text + 4) : null;
        if (data != null)
        {
            *(int*)((nint)text + 4) = (int)data;
            *(int*)((nint)text + 24) = (int)length;
        }
        else
        {
            byte* inline = (byte*)((nint)text + 4);
            NativeRuntime.Copy(inline, chars, length);
            inline[length] = 0;
            *(int*)((nint)text + 24) = InlineCapacity;
        }
        *(int*)((nint)text + 20) = (int)length;
        NativeRuntime.Free(old);
    }

    /// <summary>Assigns a copy of source to target (string operator=).</summary>
    internal static unsafe void tqw(ManagedBuffer* target, ManagedBuffer* source)
    {
        if (target == source)
        {
            return;
        }
        uint length = (uint)*(int*)((nint)source + 20);
        byte* copy = (byte*)NativeRuntime.Alloc(length + 1);
        NativeRuntime.Copy(copy, StringData(source), length);
        StringSet(target, copy, length);
        NativeRuntime.Free(copy);
    }

    internal static unsafe void AssignManagedBuffer(ManagedBuffer* target, ManagedBuffer* source)
    {
        tqw(target, source);
    }

    /// <summary>Copy-constructs target from source in raw storage.</summary>
    internal static unsafe void CopyManagedBuffer(ManagedBuffer* target, ManagedBuffer* source)
    {
        NativeRuntime.Set(target, 0, 28);
        tqw(target, source);
    }

    internal static unsafe void ConstructManagedBuffer(ManagedBuffer* target, ManagedBuffer* source)
    {
        CopyManagedBuffer(target, source);
    }

    /// <summary>The string destructor: frees the heap block, leaving an empty string.</summary>
    internal static unsafe void DestroyManagedBuffer(ManagedBuffer* text)
    {
        if (*(uint*)((nint)text + 24) > InlineCapacity)
        {
            NativeRuntime.Free((void*)*(int*)((nint)text + 4));
        }
        *(int*)((nint)text + 4) = 0;
        *(int*)((nint)text + 20) = 0;
        *(int*)((nint)text + 24) = InlineCapacity;
    }

    /// <summary>Releases the string's storage (the reset of a dgv, which is one string).</summary>
    internal static unsafe void tns(ManagedBuffer* text)
    {
        DestroyManagedBuffer(text);
    }

    /// <summary>string::empty.</summary>
    internal static unsafe bool tnw(ManagedBuffer* text)
    {
        return *(int*)((nint)text + 20) == 0;
    }

    /// <summary>string::clear: length 0, storage kept.</summary>
    internal static unsafe void tny(ManagedBuffer* text)
    {
        *(int*)((nint)text + 20) = 0;
        *StringData(text) = 0;
    }

    /// <summary>string::c_str of a name held as a ManagedBuffer-shaped string.</summary>
    internal static unsafe sbyte* a(ListBuffer2* text)
    {
        return (sbyte*)StringData((ManagedBuffer*)text);
    }

    // ---- vectors ----

    private static unsafe uint VectorBytes(void* vector)
    {
        uint begin = *(uint*)((nint)vector + 4);
        return begin == 0 ? 0 : *(uint*)((nint)vector + 8) - begin;
    }

    /// <summary>Reserves room for count elements of size bytes, moving the elements bitwise.</summary>
    private static unsafe void VectorReserve(void* vector, uint count, uint size)
    {
        uint begin = *(uint*)((nint)vector + 4);
        uint capacity = begin == 0 ? 0 : (*(uint*)((nint)vector + 12) - begin) / size;
        if (count <= capacity)
        {
            return;
        }
        uint used = VectorBytes(vector);
        byte* block = (byte*)AllocateArray(count, size);
        if (begin != 0)
        {
            NativeRuntime.Copy(block, (void*)begin, used);
            NativeRuntime.Free((void*)begin);
        }
        *(int*)((nint)vector + 4) = (int)block;
        *(int*)((nint)vector + 8) = (int)(block + used);
        *(int*)((nint)vector + 12) = (int)(block + count * size);
    }

    /// <summary>Makes room for one more element and returns its raw slot; the caller constructs it.</summary>
    private static unsafe byte* VectorAppendSlot(void* vector, uint size)
    {
        uint count = VectorBytes(vector) / size;
        uint begin = *(uint*)((nint)vector + 4);
        if (begin == 0 || *(uint*)((nint)vector + 8) == *(uint*)((nint)vector + 12))
        {
            VectorReserve(vector, count < 4 ? 4 : count * 2, size);
        }
        byte* slot = (byte*)*(int*)((nint)vector + 8);
        *(int*)((nint)vector + 8) = (int)(slot + size);
        return slot;
    }

    /// <summary>Frees the storage and empties the vector; the elements must be destroyed already.</summary>
    private static unsafe void VectorFree(void* vector)
    {
        NativeRuntime.Free((void*)*(int*)((nint)vector + 4));
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
        *(int*)((nint)vector + 12) = 0;
    }

    /// <summary>Assigns a vector of plain elements: the target gets a copy of the source bytes.</summary>
    private static unsafe void VectorAssignBytes(void* target, void* source)
    {
        if (target == source)
        {
            return;
        }
        uint bytes = VectorBytes(source);
        NativeRuntime.Free((void*)*(int*)((nint)target + 4));
        *(int*)((nint)target + 4) = 0;
        *(int*)((nint)target + 8) = 0;
        *(int*)((nint)target + 12) = 0;
        if (bytes != 0)
        {
            byte* block = (byte*)NativeRuntime.Alloc(bytes);
            NativeRuntime.Copy(block, (void*)*(int*)((nint)source + 4), bytes);
            *(int*)((nint)target + 4) = (int)block;
            *(int*)((nint)target + 8) = (int)(block + bytes);
            *(int*)((nint)target + 12) = (int)(block + bytes);
        }
    }
}
