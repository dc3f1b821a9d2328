// Stand-in for the C/C++ runtime that the mixed-mode parts 004 and 006 linked: allocation
// (new, delete, malloc, free), memory copies and fills. It is compiled into 004 and reached by 006
// through InternalsVisibleTo, so both assemblies' thunks call this one place.
// The decompiled code keeps native addresses in 32-bit ints, so every block comes from a low heap:
// arenas mapped below 2 GiB (mmap with MAP_32BIT), split by a plain bump allocator with free lists.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe class NativeRuntime
{
    private const int ArenaSize = 64 << 20;
    private const int HeaderSize = 16;
    private static readonly object gate = new object();
    private static readonly Dictionary<uint, Stack<IntPtr>> freeBlocks = new Dictionary<uint, Stack<IntPtr>>();
    private static byte* arenaNext;
    private static byte* arenaEnd;

    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    /// <summary>operator new / malloc: a zeroed block whose address fits in an int.</summary>
    public static void* Alloc(uint size)
    {
        uint rounded = (size + 15u) & ~15u;
        if (rounded == 0) rounded = 16;
        lock (gate)
        {
            byte* block;
            Stack<IntPtr> reuse;
            if (freeBlocks.TryGetValue(rounded, out reuse) && reuse.Count > 0)
            {
                block = (byte*)reuse.Pop();
            }
            else
            {
                if (arenaNext == null || arenaEnd - arenaNext < rounded + HeaderSize)
                {
                    MapArena(Math.Max(ArenaSize, (long)rounded + HeaderSize));
                }
                block = arenaNext + HeaderSize;
                arenaNext += rounded + HeaderSize;
            }
            *(uint*)(block - HeaderSize) = rounded;
            Set(block, 0, rounded);
            return block;
        }
    }

    /// <summary>operator delete / free: a null pointer is ignored.</summary>
    public static void Free(void* pointer)
    {
        if (pointer == null) return;
        byte* block = (byte*)pointer;
        uint rounded = *(uint*)(block - HeaderSize);
        lock (gate)
        {
            Stack<IntPtr> reuse;
            if (!freeBlocks.TryGetValue(rounded, out reuse))
            {
                freeBlocks[rounded] = reuse = new Stack<IntPtr>();
            }
            reuse.Push((IntPtr)block);
        }
    }

    /// <summary>realloc: keeps the first bytes of the old block.</summary>
    public static void* Realloc(void* pointer, uint size)
    {
        void* block = Alloc(size);
        if (pointer != null)
        {
            uint old = *(uint*)((byte*)pointer - HeaderSize);
            Copy(block, pointer, Math.Min(old, size));
            Free(pointer);
        }
        return block;
    }

    /// <summary>memcpy and memmove: overlapping ranges are copied as memmove does.</summary>
    public static void* Copy(void* target, void* source, uint count)
    {
        Buffer.MemoryCopy(source, target, count, count);
        return target;
    }

    /// <summary>memset.</summary>
    public static void* Set(void* target, int value, uint count)
    {
        byte* bytes = (byte*)target;
        for (uint i = 0; i < count; i++) bytes[i] = (byte)value;
        return target;
    }

    /// <summary>memcmp.</summary>
    public static int Compare(void* left, void* right, uint count)
    {
        byte* a = (byte*)left, b = (byte*)right;
        for (uint i = 0; i < count; i++)
        {
            if (a[i] != b[i]) return a[i] < b[i] ? -1 : 1;
        }
        return 0;
    }

    private static void MapArena(long size)
    {
        const int ReadWrite = 3, Private = 0x02, Anonymous = 0x20, Low32 = 0x40, NoReserve = 0x4000;
        IntPtr arena = mmap(IntPtr.Zero, (UIntPtr)(ulong)size, ReadWrite, Private | Anonymous | Low32 | NoReserve, -1, IntPtr.Zero);
        if (arena == new IntPtr(-1) || (ulong)arena + (ulong)size > int.MaxValue)
        {
            throw new OutOfMemoryException("No low memory for the native heap.");
        }
        arenaNext = (byte*)arena;
        arenaEnd = arenaNext + size;
    }
}
