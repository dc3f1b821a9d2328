// The entry that the native buffer (a shared pointer) points to: offset u64 at 0, size u64 at 8,
// label, path, title, owner and tag (28-byte strings) at 16, 44, 72, 100 and 128, the valid,
// hidden, read-only and compressed bytes at 156 to 159, flags i32 at 160 and the entries that
// follow it (a vector of shared pointers) at 164.
public partial class NativeHandleOwner
{
    private unsafe byte* Entry => (byte*)*(int*)native_impl;

    private unsafe string Text(int offset) => new string(Module1.GetText((NativeRefHandle*)(Entry + offset)));

    public unsafe ulong Offset() => *(ulong*)Entry;
    public unsafe ulong Size() => *(ulong*)(Entry + 8);
    public string Label() => Text(16);
    public string Path() => Text(44);
    public string Title() => Text(72);
    public string Owner() => Text(100);
    public string Tag() => Text(128);
    public unsafe bool IsValid() => Entry[156] != 0;
    public unsafe bool IsHidden() => Entry[157] != 0;
    public unsafe bool IsReadOnly() => Entry[158] != 0;
    public unsafe bool IsCompressed() => Entry[159] != 0;
    public unsafe int Flags() => *(int*)(Entry + 160);

    /// <summary>The following entry at index, sharing its native entry; null past the end.</summary>
    public unsafe IArchiveEntry Next(int index)
    {
        NativeBlock16* next = (NativeBlock16*)(Entry + 164);
        if (index < 0 || index >= Module1.GetSharedVectorCount(next)) return null;
        NativeBuffer* buffer = (NativeBuffer*)NativeRuntime.Alloc(8);
        *(long*)buffer = *(long*)Module1.GetSharedVectorItem(next, (uint)index);
        NativeRuntime.RetainShared(*(int*)((byte*)buffer + 4));
        return new NativeHandleOwner(buffer);
    }
}
