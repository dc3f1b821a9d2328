/*
 * Wraps native memory in managed classes so callers can read an archive's section tables, the
 * nodes in each table, and the items and offsets of each node. Each native vector is read the same
 * way: the begin pointer sits at byte offset 4 of its header and the end pointer at offset 8, and
 * a zero begin means the vector is empty. From those two pointers the element count is computed,
 * and each element is copied or wrapped into a managed array. ArchiveLoader returns a
 * BinaryArchive that owns a native context and index. The SymbolTable and ScriptBlock objects it
 * hands out hold raw pointers into that native data and free nothing themselves. The fixed-size
 * structs give copy and release hooks for native values, and the enums carry the numeric codes
 * that are passed to or read back from native calls.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualC;

/// <summary>
/// A 28-byte native value that has no managed fields. Copy and Release pass the raw pointers
/// straight to Module1, so the declared Size is the only layout information the managed side has.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct NativeRefHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeRefHandle* target, NativeRefHandle* source)
    {
        Module1.Copy(target, source);
        return;
    }

    [SpecialName]
    public static unsafe void Release(NativeRefHandle* handle)
    {
        Module1.Destroy(handle);
        return;
    }
}

internal struct NativePairCopy
{
    [SpecialName]
    public static unsafe void Copy(NativePairCopy* target, NativePairCopy* source)
    {
        Module1.Copy(target, source);
        return;
    }
}

internal struct NativeValueCopy
{
    [SpecialName]
    public static unsafe void Copy(NativeValueCopy* target, NativeValueCopy* source)
    {
        Module1.Copy(target, source);
        return;
    }
}

internal partial class ByteRangeReader
{
    /// <summary>
    /// Builds a managed byte array from the span header. The begin pointer is read as a 32-bit int
    /// at offset 4 and the end pointer at offset 8, and length is end minus begin. For example,
    /// begin 0x1000 and end 0x1010 give 16 bytes.
    /// </summary>
    public static unsafe byte[] ReadBytes(NativeSpan* span)
    {
        int begin = *(int*)((byte*)span + 4);
        int length;
        // When begin is zero the span is empty, so the end pointer is never read and CopyBytes
        // gets a length of 0.
        if (begin == 0)
        {
            length = 0;
        }
        else
        {
            length = *(int*)((byte*)span + 8) - begin;
        }
        byte[] bytes = CopyBytes((byte*)begin, length);
        return bytes;
    }
}

public partial class NativeHandleOwner : IArchiveEntry, IDisposable
{
    /// <summary>
    /// The owned native buffer. ReleaseNative frees it and then sets this field to null.
    /// </summary>
    private unsafe NativeBuffer* native_impl;

    public unsafe NativeHandleOwner(NativeBuffer* buffer)
    {
        native_impl = buffer;
        return;
    }

    /// <summary>
    /// The order of steps matters. The shared handle stored at offset 4 is released first, and only
    /// if it is nonzero, because after Delete frees the buffer that cell can no longer be read.
    /// Setting the field to null makes a second call do nothing.
    /// </summary>
    private unsafe void ReleaseNative()
    {
        NativeBuffer* buffer = native_impl;
        if (buffer != null)
        {
            HandleCell* cell = (HandleCell*)((byte*)buffer + 4);
            if (*(int*)cell != 0)
            {
                Module1.ReleaseShared(*(int*)cell);
            }
            Module1.Delete(buffer);
            native_impl = null;
        }
    }

    /// <summary>
    /// Native memory is released only when disposing is true. A call with false leaves the buffer
    /// untouched.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
        if (disposing)
        {
            this.ReleaseNative();
        }
        return;
    }

    public void Dispose()
    {
        Dispose(true);
        // After an explicit Dispose the object needs no finalization, so the runtime is told to
        // skip it.
        GC.SuppressFinalize(this);
    }
}

public class RequestContext
{
}

public class ResponseContext
{
}

public class SessionState
{
}

public class StatusReport
{
}

public class ErrorInfo
{
}

public class MetricsSnapshot
{
}

public class FileEntry
{
    public AccessLevel Kind;
    public string Name;
    public string Path;
}

public class DocumentInfo
{
    public Int32 Id;
    public Int32 Version;
    public RecordMode Mode;
    public FormatCode Format;
    public byte[] Header;
    public byte[] Body;
    public Int32 Flags;
    public string Title;
    public string Author;
    public FileEntry[] Entries;
}

public class SectionInfo
{
    public SectionCategory Category;
    public UInt64 Offset;
    /// <summary>
    /// Reads one 8-byte item. An int category is at offset 0 and an unsigned 32-bit offset at
    /// offset 4, which is widened to UInt64. An int that matches no SectionCategory member is still
    /// cast and kept as is.
    /// </summary>
    internal static unsafe SectionInfo Read(Item8* entry)
    {
        SectionInfo info = new SectionInfo();
        info.Category = (SectionCategory)(*(int*)entry);
        info.Offset = *(uint*)((byte*)entry + 4);
        return info;
    }
}

public class ScriptBlock
{
    /// <summary>
    /// A pointer into the table data of the owning archive. This class never frees it.
    /// </summary>
    private unsafe NativeNodeData* native_impl;
    /// <summary>
    /// The only way to create a ScriptBlock. Nothing is copied, so every accessor reads live native
    /// data through the pointer.
    /// </summary>
    internal static unsafe ScriptBlock Wrap(NativeNodeData* native_impl_input)
    {
        ScriptBlock result = new ScriptBlock(native_impl_input);
        return result;
    }

    private unsafe ScriptBlock(NativeNodeData* native_impl_input)
    {
        native_impl = native_impl_input;
        return;
    }

    public unsafe Int32 Depth()
    {
        return (int)Module1.GetNodeDepth(native_impl);
    }

    public unsafe Int32 Width()
    {
        return (int)Module1.GetNodeWidth(native_impl);
    }

    /// <summary>
    /// Each item takes 8 bytes, so the byte distance is shifted right by 3 to get the count. For
    /// example, begin 0x2000 and end 0x2018 give 24 bytes, which is 3 items, and each one is
    /// decoded by SectionInfo.Read.
    /// </summary>
    public unsafe SectionInfo[] GetItems()
    {
        NativeArrayView* view = Module1.GetNodeItems(native_impl);
        int begin = *(int*)((byte*)view + 4);
        int count;
        if (begin == 0)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)view + 8) - begin) >> 3;
        }
        SectionInfo[] items = new SectionInfo[count];
        for (int index = 0; index < count; index++)
        {
            // The element address is rebuilt from the 32-bit begin value plus index times the
            // 8-byte stride.
            items[index] = SectionInfo.Read((Item8*)(begin + index * 8));
        }
        return items;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsEmpty()
    {
        return Module1.IsNodeEmpty(native_impl);
    }

    /// <summary>
    /// Offsets are stored as 4-byte unsigned values, so the byte distance is shifted right by 2.
    /// For example, 12 bytes give 3 offsets, and each is zero-extended into a UInt64.
    /// </summary>
    public unsafe UInt64[] GetOffsets()
    {
        NativeOffsetList* list = Module1.GetNodeOffsets(native_impl);
        int begin = *(int*)((byte*)list + 4);
        int count;
        if (begin == 0)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)list + 8) - begin) >> 2;
        }
        UInt64[] offsets = new UInt64[count];
        for (int index = 0; index < count; index++)
        {
            offsets[index] = *(uint*)(begin + index * 4);
        }
        return offsets;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsSealed()
    {
        return Module1.IsNodeSealed(native_impl);
    }

    public unsafe Int32 Kind()
    {
        return Module1.GetNodeKind(native_impl);
    }

    public unsafe Int32 Flags()
    {
        return Module1.GetNodeFlags(native_impl);
    }

    public unsafe Int32 Rank()
    {
        return Module1.GetNodeRank(native_impl);
    }

    public unsafe Int32 Arity()
    {
        return Module1.GetNodeArity(native_impl);
    }

    public unsafe Int32 Size()
    {
        return Module1.GetNodeSize(native_impl);
    }
}

public class SymbolTable
{
    private unsafe NativeTableHandle* native_impl;
    internal static unsafe SymbolTable Wrap(NativeTableHandle* native_impl_input)
    {
        SymbolTable result = new SymbolTable(native_impl_input);
        return result;
    }

    private unsafe SymbolTable(NativeTableHandle* native_impl_input)
    {
        native_impl = native_impl_input;
        return;
    }

    /// <summary>
    /// Node records have a native size of Module1.NodeSize bytes, so the byte distance is divided
    /// by that value. If NodeSize were 32, then 96 bytes would give three nodes. Each ScriptBlock
    /// wraps a pointer into the table rather than a copy of it.
    /// </summary>
    public unsafe ScriptBlock[] GetNodes()
    {
        NativeTableData* table = Module1.GetTableData(native_impl);
        int begin = *(int*)((byte*)table + 4);
        int count;
        if (begin == 0)
        {
            count = 0;
        }
        else
        {
            count = (*(int*)((byte*)table + 8) - begin) / Module1.NodeSize;
        }
        ScriptBlock[] nodes = new ScriptBlock[count];
        for (int index = 0; index < count; index++)
        {
            nodes[index] = ScriptBlock.Wrap((NativeNodeData*)(begin + index * Module1.NodeSize));
        }
        return nodes;
    }

    public unsafe Int32 RowCount()
    {
        return (int)Module1.GetRowCount(native_impl);
    }
}

public partial class BinaryArchive : IDisposable
{
    /// <summary>
    /// Owned native context. Every query method reads through it, and ReleaseNative frees it.
    /// </summary>
    private unsafe NativeContext* native_context;
    /// <summary>
    /// Owned native index, which is released together with the context.
    /// </summary>
    private unsafe NativeIndexHandle* native_index;

    private unsafe BinaryArchive(NativeContext* context, NativeIndexHandle* index)
    {
        native_context = context;
        native_index = index;
        return;
    }

    /// <summary>
    /// The finalizer passes false, but Dispose(bool) releases native memory either way, so an
    /// undisposed archive is still freed on collection.
    /// </summary>
    ~BinaryArchive()
    {
        Dispose(false);
    }

    /// <summary>
    /// Each pointer is passed to Destroy and then to Delete, and then set to null. Because of the
    /// nulling, a later call from Dispose or from the finalizer skips memory that is already freed.
    /// </summary>
    private unsafe void ReleaseNative()
    {
        if (native_context != null)
        {
            NativeContext* context = native_context;
            Module1.Destroy(context);
            Module1.Delete(context);
            native_context = null;
        }
        if (native_index != null)
        {
            NativeIndexHandle* index = native_index;
            Module1.Destroy(index);
            Module1.Delete(index);
            native_index = null;
        }
        return;
    }

    /// <summary>
    /// Only Kind2 and Kind3 select their own maps. Kind1, and any other value including 0, falls
    /// through to the Kind1 map. The map that is chosen is then converted by GetTables.
    /// </summary>
    public unsafe IDictionary<byte, SymbolTable> GetSectionsByKind(SectionKind kind)
    {
        IDictionary<byte, SymbolTable> retval;
        if (kind == SectionKind.Kind2)
        {
            retval = this.GetTables(Module1.GetKind2Map(native_context));
        }
        else if (kind == SectionKind.Kind3)
        {
            retval = this.GetTables(Module1.GetKind3Map(native_context));
        }
        else
        {
            retval = this.GetTables(Module1.GetKind1Map(native_context));
        }
        return retval;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsOpen()
    {
        return Module1.IsContextOpen(native_context);
    }

    public unsafe SymbolTable GetSection(SectionKind kind, byte entry)
    {
        // The managed kind is cast straight to NativeKind, so the numeric values of SectionKind
        // must line up with the native codes. The returned table wraps whatever pointer FindTable
        // gives back.
        SymbolTable retval = SymbolTable.Wrap(Module1.FindTable(native_context, (NativeKind)kind, entry));
        return retval;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
        this.ReleaseNative();
        return;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// The single public entry point for opening an archive from a byte array.
/// </summary>
public class ArchiveLoader
{
    public static BinaryArchive Open(byte[] data)
    {
        // All parsing happens in BinaryArchive.Read. The caller owns the returned archive and
        // releases its native memory by disposing it.
        BinaryArchive result = BinaryArchive.Read(data);
        return result;
    }
}

/// <summary>
/// A 124-byte native value. Like the other fixed-size records, it forwards Copy and Release to
/// Module1 unchanged.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 124)]
internal struct NativeRecord124
{
    [SpecialName]
    public static unsafe void Copy(NativeRecord124* target, NativeRecord124* source)
    {
        Module1.Copy(target, source);
        return;
    }

    [SpecialName]
    public static unsafe void Release(NativeRecord124* handle)
    {
        Module1.Destroy(handle);
        return;
    }
}

/// <summary>
/// An 8-byte handle whose second 32-bit word, at offset 4, holds a shared handle. Release passes
/// that word to Module1.ReleaseShared only when it is nonzero, and the word itself is left
/// unchanged.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct TextHandle
{
    [SpecialName]
    public static unsafe void Release(TextHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Uses the same layout and the same release rule as TextHandle: the word at offset 4 is released
/// only when it is nonzero.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct BufferHandle
{
    [SpecialName]
    public static unsafe void Release(BufferHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout as TextHandle, and Release follows the same conditional rule on the word at
/// offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StreamHandle
{
    [SpecialName]
    public static unsafe void Release(StreamHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ListHandle
{
    [SpecialName]
    public static unsafe void Release(ListHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct MapHandle
{
    [SpecialName]
    public static unsafe void Release(MapHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct SetHandle
{
    [SpecialName]
    public static unsafe void Release(SetHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// A 16-byte native value whose Copy and Release forward the raw pointers to Module1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct NativeBlock16
{
    [SpecialName]
    public static unsafe void Copy(NativeBlock16* target, NativeBlock16* source)
    {
        Module1.Copy(target, source);
        return;
    }

    [SpecialName]
    public static unsafe void Release(NativeBlock16* handle)
    {
        Module1.Destroy(handle);
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct QueueHandle
{
    [SpecialName]
    public static unsafe void Release(QueueHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StackHandle
{
    [SpecialName]
    public static unsafe void Release(StackHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PoolHandle
{
    [SpecialName]
    public static unsafe void Release(PoolHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CacheHandle
{
    [SpecialName]
    public static unsafe void Release(CacheHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct TokenHandle
{
    [SpecialName]
    public static unsafe void Release(TokenHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

internal struct NativeTransferHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeTransferHandle* target, NativeTransferHandle* source)
    {
    }
}

internal struct NativeMoveHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeMoveHandle* target, NativeMoveHandle* source)
    {
    }
}

internal struct NativeSwapHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeSwapHandle* target, NativeSwapHandle* source)
    {
    }
}

internal struct NativeCloneHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeCloneHandle* target, NativeCloneHandle* source)
    {
    }
}

internal struct NativeAssignHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeAssignHandle* target, NativeAssignHandle* source)
    {
    }
}

internal struct NativeFillHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeFillHandle* target, NativeFillHandle* source)
    {
    }
}

internal struct NativeSliceHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeSliceHandle* target, NativeSliceHandle* source)
    {
    }
}

internal struct NativeResetHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeResetHandle* target, NativeResetHandle* source)
    {
    }
}

internal struct NativeBindHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeBindHandle* target, NativeBindHandle* source)
    {
    }
}

/// <summary>
/// A 92-byte native value whose Copy and Release forward the raw pointers to Module1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 92)]
internal struct NativeRecord92
{
    [SpecialName]
    public static unsafe void Copy(NativeRecord92* target, NativeRecord92* source)
    {
        Module1.Copy(target, source);
        return;
    }

    [SpecialName]
    public static unsafe void Release(NativeRecord92* handle)
    {
        Module1.Destroy(handle);
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ObjectHandle
{
    [SpecialName]
    public static unsafe void Release(ObjectHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ThreadHandle
{
    [SpecialName]
    public static unsafe void Release(ThreadHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct EventHandle
{
    [SpecialName]
    public static unsafe void Release(EventHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

internal struct NativeSeekHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeSeekHandle* target, NativeSeekHandle* source)
    {
    }
}

internal struct NativeLinkHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeLinkHandle* target, NativeLinkHandle* source)
    {
    }
}

internal struct NativeReadHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeReadHandle* target, NativeReadHandle* source)
    {
    }
}

internal struct NativeWriteHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeWriteHandle* target, NativeWriteHandle* source)
    {
    }
}

internal struct NativeFlushHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeFlushHandle* target, NativeFlushHandle* source)
    {
    }
}

internal struct NativeOpenHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeOpenHandle* target, NativeOpenHandle* source)
    {
    }
}

internal struct NativeCloseHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeCloseHandle* target, NativeCloseHandle* source)
    {
    }
}

internal struct NativeMapHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeMapHandle* target, NativeMapHandle* source)
    {
    }
}

internal struct NativeUnmapHandle
{
    [SpecialName]
    public static unsafe void Copy(NativeUnmapHandle* target, NativeUnmapHandle* source)
    {
    }
}

/// <summary>
/// Same 8-byte layout and conditional release as TextHandle.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LockHandle
{
    [SpecialName]
    public static unsafe void Release(LockHandle* handle)
    {
        HandleCell* cell = (HandleCell*)((byte*)handle + 4);
        if (*(int*)cell != 0)
        {
            Module1.ReleaseShared(*(int*)cell);
        }
        return;
    }
}

/// <summary>
/// The contract that NativeHandleOwner declares. Its bool results are marshalled as a single byte
/// (U1), so an implementer that crosses the native boundary must return one byte, not a four-byte
/// value.
/// </summary>
public interface IArchiveEntry
{
    UInt64 Offset();
    UInt64 Size();
    string Label();
    string Path();
    string Title();
    string Owner();
    string Tag();
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsValid();
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsHidden();
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsReadOnly();
    [return: MarshalAs(UnmanagedType.U1)]
    bool IsCompressed();
    Int32 Flags();
    IArchiveEntry Next(Int32 index);
}

/// <summary>
/// The type of FileEntry.Kind. It covers only the values 0 to 3.
/// </summary>
public enum AccessLevel : Int32
{
    Level3                      = 3,
    Level2                      = 2,
    Level1                      = 1,
    Level0                      = 0,
}

/// <summary>
/// Values 0 to 4 are contiguous, and Unknown sits far outside that range at 65535. A range check
/// such as value &lt;= Mode4 therefore excludes Unknown.
/// </summary>
public enum RecordMode : Int32
{
    Mode4                                                                   = 4,
    Mode3                                                                   = 3,
    Unknown                                                                 = 65535,
    Mode2                                                                   = 2,
    Mode1                                                                   = 1,
    Mode0                                                                   = 0,
}

public enum ValueFormat : Int32
{
    Format6                                                                             = 6,
    Format5                                                                             = 5,
    Format4                                                                             = 4,
    Format3                                                                             = 3,
    Format2                                                                             = 2,
    Format1                                                                             = 1,
    Format0                                                                             = 0,
}

/// <summary>
/// SectionInfo.Read fills this by a plain cast, so Invalid (65535) and values outside the list can
/// both appear.
/// </summary>
public enum SectionCategory : Int32
{
    Invalid                                                                             = 65535,
    Category6                                                                           = 6,
    Category5                                                                           = 5,
    Category4                                                                           = 4,
    Category3                                                                           = 3,
    Category2                                                                           = 2,
    Category1                                                                           = 1,
    Category0                                                                           = 0,
}

/// <summary>
/// There is no member with value 0. So default(SectionKind) is 0, which GetSectionsByKind sends to
/// the Kind1 map and GetSection casts as 0.
/// </summary>
public enum SectionKind : Int32
{
    Kind3                                                                               = 3,
    Kind2                                                                               = 2,
    Kind1                                                                               = 1,
}

/// <summary>
/// Several names share one number, for example Code10, Code10Alt and Code10Other are all 10.
/// Equality compares only the number, so those names are interchangeable, and ToString on a shared
/// value returns just one of them.
/// </summary>
public enum FormatCode : Int32
{
    Invalid                                                                             = 65535,
    Code10                                                                              = 10,
    Code9                                                                               = 9,
    Code8                                                                               = 8,
    Code7                                                                               = 7,
    Code5                                                                               = 5,
    Code4                                                                               = 4,
    Code3                                                                               = 3,
    Code2                                                                               = 2,
    Code1                                                                               = 1,
    Code0                                                                               = 0,
    Code11                                                                              = 11,
    Code10Alt                                                                           = 10,
    Code9Alt                                                                            = 9,
    Code8Alt                                                                            = 8,
    Code7Alt                                                                            = 7,
    Code6                                                                               = 6,
    Code5Alt                                                                            = 5,
    Code4Alt                                                                            = 4,
    Code3Alt                                                                            = 3,
    Code2Alt                                                                            = 2,
    Code1Alt                                                                            = 1,
    Code0Alt                                                                            = 0,
    Code12                                                                              = 12,
    Code10Other                                                                         = 10,
    Code11Other                                                                         = 11,
    Code9Other                                                                          = 9,
    Code8Other                                                                          = 8,
}
