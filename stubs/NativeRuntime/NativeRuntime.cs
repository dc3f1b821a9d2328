// Stand-in for the C/C++ runtime that the mixed-mode Pelrivia.Usb.Classes and Pelrivia.UsbCore
// linked: allocation (new, delete, malloc, free), memory copies and fills, and the container and
// string helpers (std::vector, std::map, std::string, std::shared_ptr) in the 32-bit layouts the
// callers read. It is compiled into Pelrivia.Usb.Classes and reached by Pelrivia.UsbCore through
// InternalsVisibleTo, so both assemblies' thunks call this one place.
// The callers keep native addresses in 32-bit ints, so every block comes from a low heap:
// arenas mapped below 2 GiB (mmap with a low address hint, and MAP_32BIT on x86-64), split by a plain bump allocator with free lists.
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

    [DllImport("libc", SetLastError = true)]
    private static extern int munmap(IntPtr address, UIntPtr length);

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

    // std::vector: 16 bytes, the first element's address at offset 4, the end of the elements at 8,
    // the end of the storage at 12.

    /// <summary>push_back: appends size bytes from element, doubling the storage when it is full.</summary>
    public static void* VectorPush(void* vector, void* element, uint size)
    {
        int* v = (int*)vector;
        if (v[2] + (int)size > v[3])
        {
            uint used = (uint)(v[2] - v[1]), capacity = Math.Max(Math.Max(2 * (uint)(v[3] - v[1]), 4 * size), used + size);
            byte* storage = (byte*)Realloc(v[1] == 0 ? null : (void*)v[1], capacity);
            v[1] = (int)storage;
            v[2] = (int)(storage + used);
            v[3] = (int)(storage + capacity);
        }
        void* slot = (void*)v[2];
        Copy(slot, element, size);
        v[2] += (int)size;
        return slot;
    }

    /// <summary>The vector's destructor: frees the storage and leaves the vector empty.</summary>
    public static void VectorFree(void* vector)
    {
        int* v = (int*)vector;
        if (v[1] != 0) Free((void*)v[1]);
        v[1] = v[2] = v[3] = 0;
    }

    /// <summary>The copy constructor: target gets its own storage holding source's bytes.</summary>
    public static void VectorCopy(void* target, void* source)
    {
        int* t = (int*)target, s = (int*)source;
        uint length = (uint)(s[2] - s[1]);
        t[1] = t[2] = t[3] = 0;
        if (length == 0) return;
        t[1] = (int)Copy(Alloc(length), (void*)s[1], length);
        t[2] = t[3] = t[1] + (int)length;
    }

    // std::map: 12 bytes, the first node's address at offset 4 and the node count at 8. Nodes are
    // chained in key order through the word at offset 0; the value, key first, starts at offset 12.

    /// <summary>find: the node whose key matches, or null.</summary>
    public static void* MapFind(void* map, void* key, uint keySize)
    {
        for (int node = ((int*)map)[1]; node != 0; node = *(int*)node)
        {
            if (Compare((byte*)node + 12, key, keySize) == 0) return (void*)node;
        }
        return null;
    }

    /// <summary>The node for key: the one found, or a new one with a zeroed value placed in key order.</summary>
    public static void* MapInsert(void* map, void* key, uint keySize, uint valueSize)
    {
        int* link = (int*)map + 1;
        while (*link != 0 && Compare((byte*)*link + 12, key, keySize) < 0) link = (int*)*link;
        if (*link != 0 && Compare((byte*)*link + 12, key, keySize) == 0) return (void*)*link;
        byte* node = (byte*)Alloc(12 + valueSize);
        Copy(node + 12, key, keySize);
        *(int*)node = *link;
        *link = (int)node;
        ((int*)map)[2]++;
        return node;
    }

    /// <summary>The map's destructor: destroys each value, frees each node and leaves the map empty.</summary>
    public static void MapClear(void* map, delegate*<void*, void> destroyValue)
    {
        int node = ((int*)map)[1];
        while (node != 0)
        {
            int next = *(int*)node;
            destroyValue((byte*)node + 12);
            Free((void*)node);
            node = next;
        }
        ((int*)map)[1] = ((int*)map)[2] = 0;
    }

    // std::string: 28 bytes, 16 bytes at offset 4 holding the text itself while the capacity at
    // offset 24 is below 16, or else the address of the text; the length at offset 20.

    /// <summary>c_str.</summary>
    public static sbyte* StringText(void* text)
    {
        byte* s = (byte*)text;
        return *(uint*)(s + 24) < 16 ? (sbyte*)(s + 4) : (sbyte*)*(int*)(s + 4);
    }

    /// <summary>The copy constructor.</summary>
    public static void StringCopy(void* target, void* source)
    {
        byte* t = (byte*)target;
        uint length = *(uint*)((byte*)source + 20);
        sbyte* text = StringText(source);
        *(uint*)(t + 20) = length;
        *(uint*)(t + 24) = Math.Max(length, 15);
        Copy(length < 16 ? t + 4 : (byte*)(*(int*)(t + 4) = (int)Alloc(length + 1)), text, length + 1);
    }

    /// <summary>The destructor: frees the text when it is not held inline, and empties the string.</summary>
    public static void StringFree(void* text)
    {
        byte* s = (byte*)text;
        if (*(uint*)(s + 24) >= 16) Free((void*)*(int*)(s + 4));
        Set(s + 4, 0, 16);
        *(uint*)(s + 20) = 0;
        *(uint*)(s + 24) = 15;
    }

    // std::shared_ptr: 8 bytes, the object's address at offset 0 and the control block's at 4. The
    // control block holds the use count at offset 0 and the object's address at 4.

    /// <summary>Takes one more use of the object.</summary>
    public static void RetainShared(int control)
    {
        if (control != 0) System.Threading.Interlocked.Increment(ref *(int*)control);
    }

    /// <summary>Drops one use; the last one frees the object and the control block.</summary>
    public static void ReleaseShared(int control)
    {
        if (DropUse(control)) Free((void*)control);
    }

    /// <summary>The control block's destructor: drops one use, and the last one frees the object;
    /// true when it was the last. The block itself is left to its owner.</summary>
    public static bool DropUse(int control)
    {
        if (System.Threading.Interlocked.Decrement(ref *(int*)control) != 0) return false;
        Free((void*)((int*)control)[1]);
        return true;
    }

    private static void MapArena(long size)
    {
        const int ReadWrite = 3, Private = 0x02, Anonymous = 0x20, Low32 = 0x40, NoReserve = 0x4000;
        // MAP_32BIT exists on x86-64 alone; elsewhere the hint places the arena, and an arena the
        // kernel puts higher anyway is unmapped before the next hint up is tried.
        for (long hint = 1L << 28; hint + size <= int.MaxValue; hint += size)
        {
            IntPtr arena = mmap((IntPtr)hint, (UIntPtr)(ulong)size, ReadWrite, Private | Anonymous | Low32 | NoReserve, -1, IntPtr.Zero);
            if (arena == new IntPtr(-1)) continue;
            if ((ulong)arena + (ulong)size <= int.MaxValue)
            {
                arenaNext = (byte*)arena;
                arenaEnd = arenaNext + size;
                return;
            }
            munmap(arena, (UIntPtr)(ulong)size);
        }
        throw new OutOfMemoryException("No low memory for the native heap.");
    }

    // The checked copies, vector reserve and string assignment that Pelrivia.UsbCore calls.

    /// <summary>memcpy_s and memmove_s: a count past the target's size copies nothing and gives ERANGE (34).</summary>
    public static int CopyChecked(void* target, uint targetSize, void* source, uint count)
    {
        if (count > targetSize) return 34;
        Copy(target, source, count);
        return 0;
    }

    /// <summary>std::vector::reserve: storage for at least bytes bytes, the elements moved bitwise.</summary>
    public static void VectorReserve(void* vector, uint bytes)
    {
        int* v = (int*)vector;
        if (bytes == 0 || (v[1] != 0 && (uint)(v[3] - v[1]) >= bytes)) return;
        uint used = (uint)(v[2] - v[1]);
        byte* storage = (byte*)Realloc(v[1] == 0 ? null : (void*)v[1], bytes);
        v[1] = (int)storage;
        v[2] = (int)(storage + used);
        v[3] = (int)(storage + bytes);
    }

    /// <summary>std::string::assign(chars, length): the text is copied before the old one is freed.</summary>
    public static void StringAssign(void* text, void* chars, uint length)
    {
        byte* copy = (byte*)Alloc(length + 1);
        Copy(copy, chars, length);
        StringFree(text);
        byte* s = (byte*)text;
        *(uint*)(s + 20) = length;
        if (length < 16)
        {
            Copy(s + 4, copy, length + 1);
            Free(copy);
            return;
        }
        *(int*)(s + 4) = (int)copy;
        *(uint*)(s + 24) = length;
    }
}
