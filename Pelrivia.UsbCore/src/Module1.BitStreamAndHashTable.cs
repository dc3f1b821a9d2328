/*
 * Reads bit fields out of byte buffers through a small stream record, tests values against
 * single-value-or-range records and their terminated tables, and builds, walks and tears down
 * node-linked tables and arrays of 8-byte cells, all by raw pointer offsets. The stream record
 * holds a data pointer, a bit length, a bit offset and three mode words. ReadByteBits,
 * ReadUInt16Core, ReadUInt32 and ReadUInt64 split their width into chunks of at most 8 bits and
 * hand each chunk to ReadBits, which orders single bits by the mode and polarity words.
 * ContainsValue and FindRangeIndex share one matching rule: a record whose first bound is not
 * below its last matches only that exact value. Table nodes hang off a self-linked head node that
 * InitHashTable flags at offset 37, and DestroyBucketChain relies on that flag to stop; range
 * arrays keep begin, end and reserve-end pointers that Allocate sets and Clear releases and
 * zeroes.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Stores the data pointer as a 32-bit value at offset 0 and the byte at offset 4, then returns
    /// the same record so the call can be used inside an expression.
    /// </summary>
    internal static unsafe BytePairRecord* InitBytePair(BytePairRecord* record, byte* data, byte value)
    {
        *(int*)record = (int)data;
        *(byte*)((nint)record + 4) = value;
        return record;
    }

    /// <summary>
    /// Lays out the stream record the rest of this file reads: data pointer at 0, length in bits at
    /// 4, starting bit offset at 8, and the mode, direction and polarity enums at 12, 16 and 20.
    /// ReadBits reads the mode and polarity words; the wide readers read the length and the
    /// direction word.
    /// </summary>
    internal static unsafe void InitBitStream(BitStream* stream, byte* data, uint bitLength, uint bitOffset, BitStream.CodingMode mode, BitStream.Direction direction, BitStream.BitPolarity polarity)
    {
        *(int*)stream = (int)data;
        *(int*)((nint)stream + 4) = (int)bitLength;
        *(int*)((nint)stream + 8) = (int)bitOffset;
        *(int*)((nint)stream + 12) = (int)mode;
        *(int*)((nint)stream + 16) = (int)direction;
        *(int*)((nint)stream + 20) = (int)polarity;
    }

    /// <summary>
    /// Writes the same six fields at the same offsets as InitBitStream, and also returns the record
    /// pointer for chaining.
    /// </summary>
    internal static unsafe BitStream* CreateBitStream(BitStream* stream, byte* data, uint bitLength, uint bitOffset, BitStream.CodingMode mode, BitStream.Direction direction, BitStream.BitPolarity polarity)
    {
        *(int*)stream = (int)data;
        *(int*)((nint)stream + 4) = (int)bitLength;
        *(int*)((nint)stream + 8) = (int)bitOffset;
        *(int*)((nint)stream + 12) = (int)mode;
        *(int*)((nint)stream + 16) = (int)direction;
        *(int*)((nint)stream + 20) = (int)polarity;
        return stream;
    }

    /// <summary>
    /// Converts the bit offset to whole bytes and adds it to the data pointer, dropping any partial
    /// byte: a bit offset of 19 gives data + 2, the byte that holds bit 19.
    /// </summary>
    internal static unsafe byte* GetBytePointer(BitStream* stream)
    {
        return (byte*)((*(int*)((nint)stream + 8) >>> 3) + *(int*)stream);
    }

    /// <summary>
    /// Whole bytes covered by the bit length, rounded down: 13 bits give 1 and 16 give 2. The shift
    /// is unsigned, so a length with the top bit set still yields a positive count.
    /// </summary>
    internal static unsafe uint GetByteLength(BitStream* stream)
    {
        return (uint)(*(int*)((nint)stream + 4) >>> 3);
    }

    /// <summary>
    /// Same rounding-down conversion, applied to the starting bit offset rather than the length.
    /// </summary>
    internal static unsafe uint GetByteOffset(BitStream* stream)
    {
        return (uint)(*(int*)((nint)stream + 8) >>> 3);
    }

    internal static unsafe uint GetBitLength(BitStream* stream)
    {
        return (uint)(*(int*)((nint)stream + 4));
    }

    /// <summary>
    /// Reads the first field of up to 8 bits through ReadByteBits and reports whether any bit read
    /// was 1. A stream with a bit length of 0 reads as 0 and so gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasNonZeroByte(BitStream* stream)
    {
        int nonZero;
        if (ReadByteBits(stream) == 0)
        {
            nonZero = 0;
        }
        else
        {
            nonZero = 1;
        }
        return (byte)nonZero != 0;
    }

    internal static unsafe byte ReadByte(BitStream* stream)
    {
        return ReadByteBits(stream);
    }

    internal static unsafe ushort ReadUInt16(BitStream* stream)
    {
        return ReadUInt16Core(stream);
    }

    /// <summary>
    /// Collects the bits from start up to, but not including, end into a byte, with one ReadBit
    /// call per bit; the i-th bit read is stored at result bit i. The mode word at offset 12 and
    /// the polarity word at offset 20 choose the order. Mode 0 with polarity 0, or mode 1 with a
    /// nonzero polarity, walks from end - 1 down to start; the other two pairings walk upward from
    /// start. Any other mode reads bit 0 every time. Callers in this file pass ranges no wider than
    /// 8, so every bit fits the byte.
    /// </summary>
    internal static unsafe byte ReadBits(BitStream* stream, uint start, uint end)
    {
        uint index, bitIndex;
        byte result = 0;
        int mode;
        // When end equals start, count is 0, the loop is skipped and 0 is returned. This is how a
        // stream with an unrecognised direction ends up reading 0 from the wide readers.
        uint count = end - start;
        index = 0u;
        if (0u < count)
        {
            mode = *(int*)((nint)stream + 12);
            // Example with start 8 and end 11: the descending order reads bits 10, 9 and 8 into
            // result bits 0, 1 and 2, so bit 10 becomes the least significant; the ascending order
            // puts bit 8 there instead.
            do
            {
                bitIndex = 0u;
                if (mode != 0)
                {
                    if (mode == 1)
                    {
                        if (*(int*)((nint)stream + 20) == 0)
                        {
                            bitIndex = index + start;
                        }
                        else
                        {
                            bitIndex = end - index - 1u;
                        }
                    }
                }
                else if (*(int*)((nint)stream + 20) == 0)
                {
                    bitIndex = end - index - 1u;
                }
                else
                {
                    bitIndex = index + start;
                }
                byte bit;
                if (!ReadBit(stream, bitIndex))
                {
                    bit = 0;
                }
                else
                {
                    bit = 1;
                }
                // ORs the bit in at the position given by how many bits were read so far; the byte
                // cast drops anything shifted past bit 7.
                result = (byte)((uint)bit << (int)index | result);
                index = index + 1u;
            }
            while (index < count);
        }
        return result;
    }

    /// <summary>
    /// Ignores the stream and rounds the bit count down to whole bytes, so 15 bits give 1.
    /// </summary>
    internal static unsafe uint BitsToBytes(BitStream* stream, uint bits)
    {
        return bits >> 3;
    }

    /// <summary>
    /// Position of a bit within its byte: polarity 0 counts from the low end and polarity 1 from
    /// the high end, so a bit count of 13 gives 5 or 2. Any other polarity value gives 0.
    /// </summary>
    internal static unsafe byte GetBitIndex(BitStream* stream, uint bits)
    {
        int polarity = *(int*)((nint)stream + 20);
        switch (polarity)
        {
            case 0:
                return (byte)(bits & 7u);
            case 1:
                return (byte)(7u - (bits & 7u));
        }
        return 0;
    }

    internal static unsafe Counter2* ClearCounter(Counter2* counter)
    {
        *(int*)counter = 0;
        return counter;
    }

    internal static unsafe void ClearState(ClearableState* state)
    {
        ClearBaseState((ClearableBase*)state);
    }

    /// <summary>
    /// Reads the pointer stored at offset 40 of the context; nothing here checks it for null.
    /// </summary>
    internal static unsafe TokenCell* GetCursor(EncoderContext* context)
    {
        return (TokenCell*)*(int*)((nint)context + 40);
    }

    /// <summary>
    /// Sets both bounds to all ones and the kind word to 3. Because first is not below last,
    /// ContainsValue treats the record as a single value, so only ulong.MaxValue matches it.
    /// </summary>
    internal static unsafe EnumRecord* InitRangeDefault(EnumRecord* record)
    {
        *(long*)record = -1L;
        *(long*)((nint)record + 8) = -1L;
        *(int*)((nint)record + 16) = 3;
        return record;
    }

    /// <summary>
    /// Last is set to 0, so first is never below it and the record matches only value itself,
    /// including when value is 0.
    /// </summary>
    internal static unsafe EnumRecord* InitRangeSingle(EnumRecord* record, ulong value)
    {
        *(long*)record = (long)value;
        *(long*)((nint)record + 8) = 0L;
        *(int*)((nint)record + 16) = 0;
        return record;
    }

    /// <summary>
    /// Single-value form with a caller-chosen kind at offset 16; the bound at offset 8 is 0, so
    /// matching is by equality with value.
    /// </summary>
    internal static unsafe EnumRecord* InitRangeWithKind(EnumRecord* record, ulong value, FlagEnum kind)
    {
        *(long*)record = (long)value;
        *(long*)((nint)record + 8) = 0L;
        *(int*)((nint)record + 16) = (int)kind;
        return record;
    }

    /// <summary>
    /// Two-bound form with kind 0. The record is a true inclusive range only when first is below
    /// last; InitRange(5, 5) and InitRange(9, 2) both fall back to matching just first.
    /// </summary>
    internal static unsafe EnumRecord* InitRange(EnumRecord* record, ulong first, ulong last)
    {
        *(long*)record = (long)first;
        *(long*)((nint)record + 8) = (long)last;
        *(int*)((nint)record + 16) = 0;
        return record;
    }

    internal static unsafe EnumRecord* InitRangeFull(EnumRecord* record, ulong first, ulong last, FlagEnum kind)
    {
        *(long*)record = (long)first;
        *(long*)((nint)record + 8) = (long)last;
        *(int*)((nint)record + 16) = (int)kind;
        return record;
    }

    /// <summary>
    /// Matches by equality when first &gt;= last and by inclusive range otherwise. Example: bounds
    /// 10 and 20 accept 10, 15 and 20 but not 21, while bounds 20 and 10 accept only 20. The kind
    /// word at offset 16 is not consulted.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ContainsValue(EnumRecord* record, ulong value)
    {
        ulong first = (ulong)(*(long*)record);
        int inRange;
        ulong last = (ulong)(*(long*)((nint)record + 8));
        if (first >= last)
        {
            int isEqual;
            if (value == first)
            {
                isEqual = 1;
            }
            else
            {
                isEqual = 0;
            }
            return (byte)isEqual != 0;
        }
        if (value >= first && value <= last)
        {
            inRange = 1;
        }
        else
        {
            inRange = 0;
        }
        return (byte)inRange != 0;
    }

    /// <summary>
    /// Clears through ClearStore and returns the same store so the call can be chained.
    /// </summary>
    internal static unsafe Store* ResetStore(Store* store)
    {
        ClearStore(store);
        return store;
    }

    /// <summary>
    /// The table pointer is written after ClearStore, so whatever ClearStore writes, offset 72 ends
    /// up holding the table.
    /// </summary>
    internal static unsafe Store* SetStoreTable(Store* store, RangeTableEntry* table)
    {
        ClearStore(store);
        *(int*)((nint)store + 72) = (int)table;
        return store;
    }

    /// <summary>
    /// Builds an entry whose range part matches only ulong.MaxValue, sets the word at offset 24 to
    /// 0 and clears the store embedded at offset 28. FindRangeIndex stops at an entry whose
    /// offset-24 word is 0, so an entry made this way ends a table and is never matched.
    /// </summary>
    internal static unsafe RangeTableEntry* InitRangeTable(RangeTableEntry* entry)
    {
        *(long*)entry = -1L;
        *(long*)((nint)entry + 8) = -1L;
        *(int*)((nint)entry + 16) = 3;
        *(int*)((nint)entry + 24) = 0;
        ClearStore((Store*)((nint)entry + 28));
        return entry;
    }

    /// <summary>
    /// Scans a table of 104-byte entries from the start, testing each entry's leading bound pair
    /// with the same rule as ContainsValue, and returns the first entry that matches. The scan
    /// continues only while the current entry's word at offset 24 is nonzero, and a table whose
    /// first entry has 0 there is treated as empty. Returns null when no entry before the
    /// terminator matches. Example: with entries [0, 3] and [4, 9] followed by a terminator, value
    /// 5 returns table + 104 and value 12 returns null.
    /// </summary>
    internal static unsafe RangeTableEntry* FindRangeIndex(ulong value, RangeTableEntry* table)
    {
        int index = 0;
        if (*(int*)((nint)table + 24) != 0)
        {
            ulong first;
            RangeTableEntry* entry = table;
            do
            {
                int inRange;
                byte matched;
                ulong last;
                EnumRecord* range = (EnumRecord*)entry;
                first = (ulong)(*(long*)range);
                last = (ulong)(*(long*)((nint)range + 8));
                if (first >= last)
                {
                    int isEqual;
                    if (value == first)
                    {
                        isEqual = 1;
                    }
                    else
                    {
                        isEqual = 0;
                    }
                    matched = (byte)isEqual;
                }
                else
                {
                    if (value >= first && value <= last)
                    {
                        inRange = 1;
                    }
                    else
                    {
                        inRange = 0;
                    }
                    matched = (byte)inRange;
                }
                if (matched != 0)
                {
                    // The address is rebuilt from the index, so it equals table + index * 104, the
                    // entry just tested.
                    return (RangeTableEntry*)(index * 104 + (nint)table);
                }
                index = index + 1;
                entry = (RangeTableEntry*)((nint)table + index * 104);
            }
            while (*(int*)((nint)entry + 24) != 0);
        }
        return null;
    }

    /// <summary>
    /// Keeps only the low four bits, except that 255 passes through unchanged: 0x3A gives 0x0A,
    /// 0xF0 gives 0 and 0xFF gives 0xFF.
    /// </summary>
    internal static byte MaskNibble(byte value)
    {
        if (value == 255)
        {
            return 255;
        }
        return (byte)(value & 15);
    }

    /// <summary>
    /// Shifts the top bit down to bit 0, so 0x80 and above give true and 0x7F and below give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsHighBitSet(byte value)
    {
        return (byte)(value >>> 7) != 0;
    }

    /// <summary>
    /// Hands the pointer field embedded at offset 84 of the holder to ReleasePointerField.
    /// </summary>
    internal static unsafe void ResetNested(NestedHolder* holder)
    {
        ReleasePointerField((PointerField*)((nint)holder + 84));
    }

    /// <summary>
    /// A Buffer2 holds its length at offset 0 and its data pointer at offset 4; this passes both to
    /// IsUsableRange, pointer first and length second.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInRange(Buffer2* buffer)
    {
        uint length = (uint)(*(int*)buffer);
        return IsUsableRange((byte*)*(int*)((nint)buffer + 4), length);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanWrite(byte* data, uint length)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanWriteBuffer(Buffer2* buffer)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanRead(byte* data, uint length)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool CanReadBuffer(Buffer2* buffer)
    {
        return true;
    }

    /// <summary>
    /// Zeroes both 32-bit words of the cell and returns it. ClearCursor and ClearPointers do the
    /// same for their cell types.
    /// </summary>
    internal static unsafe FlagCell* ClearIntPair(FlagCell* cell)
    {
        *(int*)cell = 0;
        *(int*)((nint)cell + 4) = 0;
        return cell;
    }

    internal static unsafe Handle* GetFirst(FlagCell* cell)
    {
        return (Handle*)*(int*)cell;
    }

    internal static unsafe TokenCell* ClearCursor(TokenCell* cell)
    {
        *(int*)cell = 0;
        *(int*)((nint)cell + 4) = 0;
        return cell;
    }

    internal static unsafe StreamHandle* GetStreamHandle(EntryCell* entry)
    {
        return (StreamHandle*)*(int*)entry;
    }

    internal static unsafe PointerField* ClearPointers(PointerField* field)
    {
        *(int*)field = 0;
        *(int*)((nint)field + 4) = 0;
        return field;
    }

    /// <summary>
    /// Adds offset to the buffer's data pointer without comparing it against the stored length.
    /// Callers that need a bounds check must compare against GetBufferLength themselves.
    /// </summary>
    internal static unsafe byte* GetPointerAt(Buffer2* buffer, uint offset)
    {
        return (byte*)(*(int*)((nint)buffer + 4) + (int)offset);
    }

    internal static unsafe uint GetBufferLength(Buffer2* buffer)
    {
        return (uint)(*(int*)buffer);
    }

    internal static unsafe Node* GetNode(NodeSource* source)
    {
        return (Node*)*(int*)source;
    }

    internal static unsafe Chunk* GetChunk(SlotCell* cell)
    {
        return (Chunk*)*(int*)cell;
    }

    /// <summary>
    /// The element storage sits 16 bytes into the block, and that address is what
    /// ReleaseElementBlock receives; the block itself is not freed.
    /// </summary>
    internal static unsafe void ReleaseBlock(Block* block)
    {
        ReleaseElementBlock((ElementSlot*)((nint)block + 16));
    }

    /// <summary>
    /// A node's block begins 12 bytes in, after the three link words at offsets 0, 4 and 8.
    /// </summary>
    internal static unsafe BlockList* GetBlockList(BucketTable.Bucket* bucket)
    {
        return (BlockList*)((nint)bucket + 12);
    }

    /// <summary>
    /// Creates the head node with NewHeadNode and stores it at offset 4 of the table. It marks the
    /// head with 1 at offset 37, points all three of its link words at itself, and then sets the
    /// count at offset 8 to 0. Because the head is self-linked and flagged, DestroyBucketChain and
    /// the slot accessors can detect it: a walk that reaches a node with that flag set has reached
    /// the head.
    /// </summary>
    internal static unsafe HashTable* InitHashTable(HashTable* table, z2.InitOptions* options, NoOpCellC* allocator)
    {
        BucketTable.Bucket* head;
        z2.InitOptions optionsCopy = *options;
        head = NewHeadNode(table);
        *(int*)((nint)table + 4) = (int)head;
        *(sbyte*)((nint)head + 37) = 1;
        *(int*)((nint)head + 4) = (int)head;
        *(int*)head = (int)head;
        *(int*)((nint)head + 8) = (int)head;
        *(int*)((nint)table + 8) = 0;
        return table;
    }

    /// <summary>
    /// Copies the head node pointer from offset 4 of the table into the iterator's single word.
    /// </summary>
    internal static unsafe HashTable.HashTableIterator* GetHeadRef(HashTable* table, HashTable.HashTableIterator* iterator)
    {
        *(int*)iterator = *(int*)((nint)table + 4);
        return iterator;
    }

    /// <summary>
    /// Stores whatever NewNode returns for this table and list into the iterator word.
    /// </summary>
    internal static unsafe HashTable.HashTableIterator* SetHead(HashTable* table, HashTable.HashTableIterator* iterator, BlockList* list)
    {
        *(int*)iterator = (int)NewNode(table, list);
        return iterator;
    }

    internal static unsafe NoOpCellC* Identity(NoOpCellC* cell)
    {
        return cell;
    }

    internal static unsafe ElementSlot* ClearGuard(ElementSlot* slot)
    {
        *(int*)slot = 0;
        *(int*)((nint)slot + 4) = 0;
        return slot;
    }

    internal static unsafe NoOpCellA* AssignTarget(NoOpCellA* target, NoOpCellA* source)
    {
        return target;
    }

    /// <summary>
    /// Copies the begin pointer at offset 4 into the reference; GetEndRef copies the end pointer at
    /// offset 8. The pair can be walked with AdvanceRef and compared with IsNotEqualRef.
    /// </summary>
    internal static unsafe VectorRef* GetBeginRef(RangeSource2* source, VectorRef* reference)
    {
        *(int*)reference = *(int*)((nint)source + 4);
        return reference;
    }

    internal static unsafe VectorRef* GetEndRef(RangeSource2* source, VectorRef* reference)
    {
        *(int*)reference = *(int*)((nint)source + 8);
        return reference;
    }

    /// <summary>
    /// Number of 8-byte cells between the begin pointer at offset 4 and the end pointer at offset
    /// 8; a null begin means no storage and gives 0. Example: begin and end 24 bytes apart give 24
    /// &gt;&gt; 3 = 3.
    /// </summary>
    internal static unsafe uint GetCount(RangeSource2* source)
    {
        uint first = (uint)(*(int*)((nint)source + 4));
        int count;
        if (first == 0u)
        {
            count = 0;
        }
        else
        {
            count = *(int*)((nint)source + 8) - (int)first >> 3;
        }
        return (uint)count;
    }

    /// <summary>
    /// Resets begin, end and reserve-end to null first, so a count of 0 leaves an empty array and
    /// returns false. Otherwise it gets storage for count cells from AllocateCells, sets begin and
    /// end to its start, and sets reserve-end to count * 8 bytes past it, giving an empty array
    /// with room for count cells. Any storage the fields held before is overwritten without being
    /// released, so an array that owns memory should go through Clear first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool Allocate(RangeSource2* source, uint count)
    {
        *(int*)((nint)source + 4) = 0;
        *(int*)((nint)source + 8) = 0;
        *(int*)((nint)source + 12) = 0;
        if (count == 0u)
        {
            return false;
        }
        // Counts above 536870911 go to ThrowLengthError. At that limit count * 8 is 4294967288,
        // which still fits the 32-bit reserve-end arithmetic below.
        if (536870911u < count)
        {
            ThrowLengthError();
        }
        RangeCell* cells = AllocateCells((NoOpCellB*)source, count);
        *(int*)((nint)source + 4) = (int)cells;
        *(int*)((nint)source + 8) = (int)cells;
        *(int*)((nint)source + 12) = (int)((int)count * 8 + (nint)cells);
        return true;
    }

    /// <summary>
    /// Calls ReleaseCell on every cell from first up to, but not including, last, stepping 8 bytes
    /// at a time; first equal to last does nothing. The cells' memory is not freed, and source is
    /// not read.
    /// </summary>
    internal static unsafe void DestroyRange(RangeSource2* source, RangeCell* first, RangeCell* last)
    {
        RangeCell* current = first;
        if ((nint)first != (nint)last)
        {
            do
            {
                ReleaseCell(current);
                current = (RangeCell*)((nint)current + 8);
            }
            while ((nint)current != (nint)last);
        }
    }

    /// <summary>
    /// Releases each cell between begin and end, frees the storage block at begin, then zeroes all
    /// three pointers. The zeroing runs even when begin was already null, so a second call sees
    /// begin 0, frees nothing and only rewrites the zeros.
    /// </summary>
    internal static unsafe void Clear(RangeSource2* source)
    {
        RangeCell* current, last;
        uint first = (uint)(*(int*)((nint)source + 4));
        if (first != 0u)
        {
            last = (RangeCell*)*(int*)((nint)source + 8);
            current = (RangeCell*)first;
            if ((nint)current != (nint)last)
            {
                do
                {
                    ReleaseCell(current);
                    current = (RangeCell*)((nint)current + 8);
                }
                while ((nint)current != (nint)last);
            }
            // Only cells in [begin, end) were passed to ReleaseCell; the whole block is freed
            // once, through its begin pointer.
            FreeMemory((void*)*(int*)((nint)source + 4));
        }
        *(int*)((nint)source + 4) = 0;
        *(int*)((nint)source + 8) = 0;
        *(int*)((nint)source + 12) = 0;
    }

    internal static unsafe ddl* Bind(ddl* target, NoOpCellB* allocator)
    {
        return target;
    }

    internal static unsafe NoOpCellB* AssignAllocator(NoOpCellB* target, NoOpCellB* source)
    {
        return target;
    }

    /// <summary>
    /// Frees the block by its start pointer; count plays no part because FreeMemory is given only
    /// the pointer.
    /// </summary>
    internal static unsafe void Deallocate(NoOpCellB* allocator, RangeCell* cells, uint count)
    {
        FreeMemory((void*)cells);
    }

    internal static unsafe byte* GetBytePointerAt(Buffer2* buffer, uint offset)
    {
        return (byte*)(*(int*)((nint)buffer + 4) + (int)offset);
    }

    /// <summary>
    /// The iterator holds a node pointer, and the node's block is 12 bytes past it, after the three
    /// link words.
    /// </summary>
    internal static unsafe Block* GetBlockAddress(HashTable.HashTableIterator* iterator)
    {
        return (Block*)(*(int*)iterator + 12);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotSame(HashTable.HashTableSlot* left, HashTable.HashTableSlot* right)
    {
        return *(int*)left == *(int*)right;
    }

    internal static unsafe BucketTable.Bucket* GetSlotBucket(HashTable.HashTableSlot* slot)
    {
        return (BucketTable.Bucket*)*(int*)slot;
    }

    /// <summary>
    /// Address of the byte at offset 37 of a node, which InitHashTable sets to 1 on the head and
    /// DestroyBucketChain tests to know when to stop.
    /// </summary>
    internal static unsafe sbyte* GetNilFlag(BucketTable.Bucket* bucket)
    {
        return (sbyte*)((nint)bucket + 37);
    }

    internal static unsafe BucketTable.Bucket** AsPointerSlot(BucketTable.Bucket* bucket)
    {
        return (BucketTable.Bucket**)bucket;
    }

    /// <summary>
    /// Link words at offsets 4 and 8 (GetNextSlot gives the one at 8); InitHashTable points both at
    /// the head itself.
    /// </summary>
    internal static unsafe BucketTable.Bucket** GetPrevSlot(BucketTable.Bucket* bucket)
    {
        return (BucketTable.Bucket**)((nint)bucket + 4);
    }

    internal static unsafe BucketTable.Bucket** GetNextSlot(BucketTable.Bucket* bucket)
    {
        return (BucketTable.Bucket**)((nint)bucket + 8);
    }

    internal static unsafe Block* GetBlockHeader(BucketTable.Bucket* bucket)
    {
        return (Block*)((nint)bucket + 12);
    }

    /// <summary>
    /// Returns the word at offset 8 of the table, which InitHashTable sets to 0.
    /// </summary>
    internal static unsafe uint GetCapacity(HashTable* table)
    {
        return (uint)(*(int*)((nint)table + 8));
    }

    /// <summary>
    /// Address of the link word at offset 8 of the head node, not the value stored there.
    /// </summary>
    internal static unsafe BucketTable.Bucket** GetSentinelSlot(HashTable* table)
    {
        return (BucketTable.Bucket**)(*(int*)((nint)table + 4) + 8);
    }

    internal static unsafe Options* InitOptions(Options* target, z2.InitOptions* options, NoOpCellC* allocator)
    {
        z2.InitOptions optionsCopy = *options;
        return target;
    }

    internal static unsafe BlockList* AsBlockList(Block* block)
    {
        return (BlockList*)block;
    }

    internal static unsafe NoOpCellC* AssignAllocator2(NoOpCellC* target, NoOpCellC* source)
    {
        return target;
    }

    /// <summary>
    /// Frees the node's memory by its address; count is not passed to FreeMemory.
    /// </summary>
    internal static unsafe void DeallocateSlot(BlockAllocator* allocator, BucketTable.Bucket* bucket, uint count)
    {
        FreeMemory((void*)bucket);
    }

    internal static unsafe void ResetSlotTable(SlotTable* table, BucketTable.Bucket** slot)
    {
    }

    /// <summary>
    /// Same limit that Allocate checks before calling ThrowLengthError; GetMaxAllocation returns
    /// the same value.
    /// </summary>
    internal static unsafe uint GetMaxCount(RangeSource2* source)
    {
        return 536870911u;
    }

    internal static unsafe HashTable.HashTableIterator* ClearHead(HashTable.HashTableIterator* iterator)
    {
        *(int*)iterator = 0;
        return iterator;
    }

    internal static unsafe HashTable.HashTableIterator* SetHeadSlot(HashTable.HashTableIterator* iterator, BucketTable.Bucket* bucket)
    {
        *(int*)iterator = (int)bucket;
        return iterator;
    }

    /// <summary>
    /// Passes the iterator to NextNode as a slot, since both hold one node pointer in their first
    /// word, and returns the iterator for chaining.
    /// </summary>
    internal static unsafe HashTable.HashTableIterator* DestroyHead(HashTable.HashTableIterator* iterator)
    {
        NextNode((HashTable.HashTableSlot*)iterator);
        return iterator;
    }

    internal static unsafe HashTable.HashTableIterator* ReleaseHead(HashTable.HashTableIterator* iterator)
    {
        PreviousNode((HashTable.HashTableSlot*)iterator);
        return iterator;
    }

    internal static unsafe Block* GetBlockFromSlot(HashTable.HashTableSlot* slot)
    {
        return (Block*)(*(int*)slot + 12);
    }

    internal static unsafe VectorRef* SetRef(VectorRef* reference, RangeCell* cell)
    {
        *(int*)reference = (int)cell;
        return reference;
    }

    /// <summary>
    /// Address of the byte at offset 36, next to the flag at offset 37 that marks the head.
    /// </summary>
    internal static unsafe sbyte* GetLinkFlag(BucketTable.Bucket* bucket)
    {
        return (sbyte*)((nint)bucket + 36);
    }

    internal static unsafe uint GetMaxBuckets(HashTable* table)
    {
        return 178956970u;
    }

    /// <summary>
    /// Returns the head node itself viewed as a pointer to its first link word at offset 0;
    /// GetBucketsEndPointer returns the address of the word at offset 4.
    /// </summary>
    internal static unsafe BucketTable.Bucket** GetBucketsPointer(HashTable* table)
    {
        return (BucketTable.Bucket**)*(int*)((nint)table + 4);
    }

    internal static unsafe BucketTable.Bucket** GetBucketsEndPointer(HashTable* table)
    {
        return (BucketTable.Bucket**)(*(int*)((nint)table + 4) + 4);
    }

    internal static unsafe Context2* InitContext2(Context2* context, z2.InitOptions* options, NoOpCellC* allocator)
    {
        z2.InitOptions optionsCopy = *options;
        return context;
    }

    internal static unsafe uint GetMaxAllocation(NoOpCellB* allocator)
    {
        return 536870911u;
    }

    internal static unsafe HashTable.HashTableSlot* ClearSlot(HashTable.HashTableSlot* slot)
    {
        *(int*)slot = 0;
        return slot;
    }

    internal static unsafe HashTable.HashTableSlot* SetSlotBucket(HashTable.HashTableSlot* slot, BucketTable.Bucket* bucket)
    {
        *(int*)slot = (int)bucket;
        return slot;
    }

    internal static unsafe HashTable.HashTableSlot* DestroySlot(HashTable.HashTableSlot* slot)
    {
        NextNode(slot);
        return slot;
    }

    internal static unsafe HashTable.HashTableSlot* ReleaseSlot(HashTable.HashTableSlot* slot)
    {
        PreviousNode(slot);
        return slot;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualSlot(HashTable.HashTableSlot* left, HashTable.HashTableSlot* right)
    {
        // Compares the node pointers the two slots hold, not the slot addresses.
        return *(int*)left != *(int*)right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqualRef(VectorRef* left, VectorRef* right)
    {
        return *(int*)left != *(int*)right;
    }

    /// <summary>
    /// Frees every node reachable from bucket through the links at offsets 0 and 8, stopping at any
    /// node whose byte at offset 37 is nonzero, such as the head built by InitHashTable. For each
    /// node it first recurses into the offset-8 link and then moves along the offset-0 link in the
    /// loop, so recursion depth follows only the offset-8 links. Each node's element storage at
    /// offset 28 (block at 12 plus 16) is released before FreeMemory. Passing the head itself does
    /// nothing.
    /// </summary>
    internal static unsafe void DestroyBucketChain(HashTable* table, BucketTable.Bucket* bucket)
    {
        BucketTable.Bucket* next = bucket;
        if (*(sbyte*)((nint)bucket + 37) == 0)
        {
            do
            {
                // The offset-8 subtree is torn down before this node is freed, while the node and
                // its link can still be read.
                DestroyBucketChain(table, (BucketTable.Bucket*)*(int*)((nint)next + 8));
                // The next link is read before this bucket is freed, because the bucket's memory
                // is gone after FreeMemory.
                next = (BucketTable.Bucket*)*(int*)next;
                Block* block = (Block*)((nint)bucket + 12);
                ReleaseElementBlock((ElementSlot*)((nint)block + 16));
                FreeMemory((void*)bucket);
                bucket = next;
            }
            while (*(sbyte*)((nint)next + 37) == 0);
        }
    }

    internal static unsafe BucketTable* InitBucketTable(BucketTable* table, z2.InitOptions* options, NoOpCellC* allocator)
    {
        z2.InitOptions optionsCopy = *options;
        return table;
    }

    internal static unsafe uint GetAllocatorMax(NoOpCellC* allocator)
    {
        return 178956970u;
    }

    /// <summary>
    /// Releases the element storage at node offset 28 without freeing the node; the allocator
    /// argument is not read.
    /// </summary>
    internal static unsafe void DestroyBlock(BlockAllocator* allocator, BucketTable.Bucket* bucket)
    {
        Block* block = (Block*)((nint)bucket + 12);
        ReleaseElementBlock((ElementSlot*)((nint)block + 16));
    }

    /// <summary>
    /// Copies the node pointer only when destination is non-null; a null destination is skipped
    /// without reading source.
    /// </summary>
    internal static unsafe void CopySlot(SlotTable* table, BucketTable.Bucket** destination, BucketTable.Bucket** source)
    {
        if (destination != null)
        {
            *(int*)destination = *(int*)source;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualRef(VectorRef* left, VectorRef* right)
    {
        return *(int*)left == *(int*)right;
    }

    internal static unsafe Settings* InitSettings(Settings* settings, z2.InitOptions options)
    {
        return settings;
    }

    /// <summary>
    /// Reads a field of up to 64 bits, limited by the stream's bit length, as chunks of at most 8
    /// bits, placing each chunk at the bit position equal to the bits already consumed. The
    /// direction word at offset 16 sets the chunk order: direction 0 takes chunks from bit 0
    /// upward, and direction 1 takes them from the top of the field downward, so the highest chunk
    /// lands at result bit 0. Example with 12 bits: direction 0 reads [0, 8) into bits 0–7 and [8,
    /// 12) into bits 8–11, while direction 1 reads [4, 12) into bits 0–7 and [0, 4) into bits 8–11.
    /// </summary>
    internal static unsafe ulong ReadUInt64(BitStream* stream)
    {
        uint remaining, total, chunk, end, start;
        ulong result;
        int direction;
        uint available = (uint)(*(int*)((nint)stream + 4));
        // Caps the read at 64 bits; a shorter stream, for example 20 bits, reads just those 20 and
        // leaves the upper bits of the result 0.
        if (64u < available)
        {
            total = 64u;
        }
        else
        {
            total = available;
        }
        remaining = total;
        result = 0uL;
        if (total != 0u)
        {
            direction = *(int*)((nint)stream + 16);
            do
            {
                // Every chunk is 8 bits except possibly the last, which takes whatever is left, so
                // ReadBits never gets a range wider than a byte.
                if (remaining < 8u)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 8u;
                }
                start = 0u;
                end = 0u;
                // Any direction other than 0 or 1 leaves start and end at 0, so ReadBits returns 0
                // for each chunk and the result is 0, while remaining still drops and the loop
                // ends.
                if (direction != 0)
                {
                    if (direction == 1)
                    {
                        start = remaining - chunk;
                        end = remaining;
                    }
                }
                else
                {
                    start = total - remaining;
                    // chunk - remaining + total equals start + chunk, the end of this chunk
                    // counted from bit 0.
                    end = chunk - remaining + total;
                }
                // The ReadBits byte is widened to 64 bits before the shift, so chunks placed at
                // bit 32 and above are kept.
                result = result | (ulong)(uint)ReadBits(stream, start, end) << (int)(total - remaining);
                remaining = remaining - chunk;
            }
            while (remaining != 0u);
        }
        return result;
    }

    /// <summary>
    /// Same chunked read as ReadUInt64, capped at 8 bits. It is therefore a single chunk of min(8,
    /// bit length) bits, passed to ReadBits as [0, total) for either direction 0 or 1.
    /// </summary>
    internal static unsafe byte ReadByteBits(BitStream* stream)
    {
        uint remaining, total, chunk, end, start;
        byte result;
        int direction;
        uint available = (uint)(*(int*)((nint)stream + 4));
        if (8u < available)
        {
            total = 8u;
        }
        else
        {
            total = available;
        }
        remaining = total;
        result = 0;
        if (total != 0u)
        {
            direction = *(int*)((nint)stream + 16);
            do
            {
                if (remaining < 8u)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 8u;
                }
                start = 0u;
                end = 0u;
                if (direction != 0)
                {
                    if (direction == 1)
                    {
                        start = remaining - chunk;
                        end = remaining;
                    }
                }
                else
                {
                    start = total - remaining;
                    end = chunk - remaining + total;
                }
                result = (byte)((uint)ReadBits(stream, start, end) << (byte)(total - remaining) | result);
                remaining = remaining - chunk;
            }
            while (remaining != 0u);
        }
        return result;
    }

    /// <summary>
    /// Chunked read capped at 16 bits. With 16 available bits, direction 1 reads [8, 16) into
    /// result bits 0–7 and [0, 8) into bits 8–15, which swaps the two bytes relative to direction
    /// 0.
    /// </summary>
    internal static unsafe ushort ReadUInt16Core(BitStream* stream)
    {
        uint remaining, total, chunk, end, start;
        ushort result;
        int direction;
        uint available = (uint)(*(int*)((nint)stream + 4));
        if (16u < available)
        {
            total = 16u;
        }
        else
        {
            total = available;
        }
        remaining = total;
        result = 0;
        if (total != 0u)
        {
            direction = *(int*)((nint)stream + 16);
            do
            {
                if (remaining < 8u)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 8u;
                }
                start = 0u;
                end = 0u;
                if (direction != 0)
                {
                    if (direction == 1)
                    {
                        start = remaining - chunk;
                        end = remaining;
                    }
                }
                else
                {
                    start = total - remaining;
                    end = chunk - remaining + total;
                }
                result = (ushort)((uint)ReadBits(stream, start, end) << (ushort)(total - remaining) | result);
                remaining = remaining - chunk;
            }
            while (remaining != 0u);
        }
        return result;
    }

    /// <summary>
    /// Same chunked read capped at 32 bits; with 32 available bits it makes four ReadBits calls,
    /// shifting by 0, 8, 16 and 24.
    /// </summary>
    internal static unsafe uint ReadUInt32(BitStream* stream)
    {
        uint remaining, total, chunk, start, end, result;
        int direction;
        uint available = (uint)(*(int*)((nint)stream + 4));
        if (32u < available)
        {
            total = 32u;
        }
        else
        {
            total = available;
        }
        remaining = total;
        result = 0u;
        if (total != 0u)
        {
            direction = *(int*)((nint)stream + 16);
            do
            {
                if (remaining < 8u)
                {
                    chunk = remaining;
                }
                else
                {
                    chunk = 8u;
                }
                start = 0u;
                end = 0u;
                if (direction != 0)
                {
                    if (direction == 1)
                    {
                        start = remaining - chunk;
                        end = remaining;
                    }
                }
                else
                {
                    start = total - remaining;
                    end = chunk - remaining + total;
                }
                result = result | (uint)ReadBits(stream, start, end) << (int)(total - remaining);
                remaining = remaining - chunk;
            }
            while (remaining != 0u);
        }
        return result;
    }

    /// <summary>
    /// Same release walk as DestroyRange over [first, last), without freeing any memory.
    /// </summary>
    internal static unsafe void DestroyArray(RangeCell* first, RangeCell* last, NoOpCellB* allocator)
    {
        RangeCell* current = first;
        if ((nint)first != (nint)last)
        {
            do
            {
                ReleaseCell(current);
                current = (RangeCell*)((nint)current + 8);
            }
            while ((nint)current != (nint)last);
        }
    }

    internal static unsafe void EmptyItemHolder(BucketTable.Bucket** slot)
    {
    }

    /// <summary>
    /// Exchanges the two bytes through a temporary; passing the same pointer twice leaves the byte
    /// unchanged.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* left, sbyte* right)
    {
        sbyte temp = *left;
        *left = *right;
        *right = temp;
    }

    internal static unsafe SlotTable* BindAllocator(SlotTable* table, NoOpCellC* allocator)
    {
        return table;
    }

    internal static unsafe BlockAllocator* BindBlockAllocator(BlockAllocator* target, NoOpCellC* allocator)
    {
        return target;
    }

    /// <summary>
    /// Releases the element storage at node offset 28 without freeing the node, as DestroyBlock and
    /// ReleaseSlotCore also do.
    /// </summary>
    internal static unsafe void ReleaseSlotBlock(BucketTable.Bucket* bucket)
    {
        Block* block = (Block*)((nint)bucket + 12);
        ReleaseElementBlock((ElementSlot*)((nint)block + 16));
    }

    /// <summary>
    /// Same null-destination rule as CopySlot: source is read only when destination is non-null.
    /// </summary>
    internal static unsafe void CopyIfNotNull(BucketTable.Bucket** destination, BucketTable.Bucket** source)
    {
        if (destination != null)
        {
            *(int*)destination = *(int*)source;
        }
    }

    /// <summary>
    /// Always releases the node's element storage at offset 28, then frees the node itself only
    /// when bit 0 of flags is set. The node address is returned in both cases; after a call with
    /// bit 0 set it no longer refers to live memory and must not be used.
    /// </summary>
    internal static unsafe void* FreeSlot(BucketTable.Bucket* bucket, uint flags)
    {
        Block* block = (Block*)((nint)bucket + 12);
        ReleaseElementBlock((ElementSlot*)((nint)block + 16));
        if ((flags & 1u) != 0u)
        {
            FreeMemory((void*)bucket);
        }
        return (void*)bucket;
    }

    internal static unsafe void ReleaseSlotCore(BucketTable.Bucket* bucket)
    {
        Block* block = (Block*)((nint)bucket + 12);
        ReleaseElementBlock((ElementSlot*)((nint)block + 16));
    }

    internal static unsafe Descriptor2* GetDescriptor(SlotRef* slot)
    {
        return (Descriptor2*)*(int*)((nint)slot + 8);
    }

    internal static unsafe Metadata* GetMetadata(NodeCell* cell)
    {
        return (Metadata*)*(int*)cell;
    }

    internal static unsafe DefaultValue2 GetDefaultValue(RangeCell** first, RangeCell** last)
    {
        DefaultValue2 tag = default(DefaultValue2);
        return tag;
    }

    /// <summary>
    /// Advances first itself rather than a copy; the tag and allocator arguments do not affect the
    /// walk over [first, last).
    /// </summary>
    internal static unsafe void DestroyRangeWith(RangeCell* first, RangeCell* last, NoOpCellB* allocator, DefaultValue2 tag)
    {
        if ((nint)first != (nint)last)
        {
            do
            {
                ReleaseCell(first);
                first = (RangeCell*)((nint)first + 8);
            }
            while ((nint)first != (nint)last);
        }
    }

    internal static unsafe void DestroyElement(NoOpCellB* allocator, RangeCell* cell)
    {
        ReleaseCell(cell);
    }

    internal static unsafe void* GetNull(NullMarkerA* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerB* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerC* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerD* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerE* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerF* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerG* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerH* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerI* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerJ* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerK* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerL* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe void* GetNull(NullMarkerM* marker, NullFlag* flag)
    {
        return null;
    }

    internal static unsafe DefaultValue2 GetDefaultValueRef(VectorRef* reference, RangeCell** cell)
    {
        DefaultValue2 tag = default(DefaultValue2);
        return tag;
    }

    internal static unsafe void Destroy(RangeCell* cell)
    {
        ReleaseCell(cell);
    }

    /// <summary>
    /// Single-cell counterpart of FreeSlot: ReleaseCell always runs, FreeMemory runs only when bit
    /// 0 of flags is set, and the same address is returned either way.
    /// </summary>
    internal static unsafe void* DestroyAndFree(RangeCell* cell, uint flags)
    {
        ReleaseCell(cell);
        if ((flags & 1u) != 0u)
        {
            FreeMemory((void*)cell);
        }
        return (void*)cell;
    }

    /// <summary>
    /// Reads back the cell pointer the reference currently holds.
    /// </summary>
    internal static unsafe RangeCell* GetRef(VectorRef* reference)
    {
        return (RangeCell*)*(int*)reference;
    }

    /// <summary>
    /// Steps the stored cell pointer forward by one 8-byte cell, in place. Nothing stops it from
    /// passing the end pointer, so loops compare it with the end reference using IsEqualRef or
    /// IsNotEqualRef.
    /// </summary>
    internal static unsafe VectorRef* AdvanceRef(VectorRef* reference)
    {
        *(int*)reference = *(int*)reference + 8;
        return reference;
    }

    internal static unsafe void NoOp(void* first, void* second)
    {
    }

    internal static unsafe void* PassThrough(uint size, void* pointer)
    {
        return pointer;
    }

    /// <summary>
    /// The name characters come from the string buffer embedded 12 bytes into the source.
    /// </summary>
    internal static unsafe sbyte* GetCaxName(NameSource* source)
    {
        return GetStringChars((ListBuffer2*)((nint)source + 12));
    }

    /// <summary>
    /// Same 12-byte offset to the embedded string buffer as GetCaxName, applied to a holder.
    /// </summary>
    internal static unsafe sbyte* GetClcName(NameHolder* holder)
    {
        return GetStringChars((ListBuffer2*)((nint)holder + 12));
    }

    /// <summary>
    /// The kind goes at offset 4; the two descriptors sit at offsets 8 and 64 and are filled by
    /// SetFirstDescriptor and SetSecondDescriptor through AssignManagedBuffer.
    /// </summary>
    internal static unsafe void SetKind(TransformState* state, RecordKind2 kind)
    {
        *(int*)((nint)state + 4) = (int)kind;
    }

    internal static unsafe void SetFirstDescriptor(TransformState* state, ManagedBuffer* buffer)
    {
        AssignManagedBuffer((ManagedBuffer*)((nint)state + 8), buffer);
    }

    internal static unsafe void SetSecondDescriptor(TransformState* state, ManagedBuffer* buffer)
    {
        AssignManagedBuffer((ManagedBuffer*)((nint)state + 64), buffer);
    }

    internal static unsafe uint GetSizedValue(SizedValue* value)
    {
        return (uint)(*(int*)((nint)value + 4));
    }

    /// <summary>
    /// Converts the byte count at offset 4 to bits by shifting left 3, so 6 bytes give 48 bits. The
    /// shift is on a 32-bit int, so counts of 0x20000000 or more lose their high bits.
    /// </summary>
    internal static unsafe uint GetBitSize(BitSized* value)
    {
        return (uint)(*(int*)((nint)value + 4) << 3);
    }

    /// <summary>
    /// Unsigned subtraction with no check for small inputs; in an unchecked context 1 gives
    /// 4294967294.
    /// </summary>
    internal static uint SubtractThree(uint value)
    {
        return value - 3u;
    }

    /// <summary>
    /// In an unchecked context, 0 wraps to 4294967294 and 1 wraps to 4294967295.
    /// </summary>
    internal static uint SubtractTwo(uint value)
    {
        return value - 2u;
    }

    /// <summary>
    /// Layout read by GetBufferLength, GetPointerAt and IsInRange: length at offset 0, data pointer
    /// at offset 4. The length argument comes before the data argument.
    /// </summary>
    internal static unsafe Buffer2* InitBuffer(Buffer2* buffer, uint length, byte* data)
    {
        *(int*)buffer = (int)length;
        *(int*)((nint)buffer + 4) = (int)data;
        return buffer;
    }

    /// <summary>
    /// Three 32-bit words written at offsets 0, 4 and 8, in argument order.
    /// </summary>
    internal static unsafe TripleRecord* InitTripleRecord(TripleRecord* record, uint first, uint second, uint third)
    {
        *(int*)record = (int)first;
        *(int*)((nint)record + 4) = (int)second;
        *(int*)((nint)record + 8) = (int)third;
        return record;
    }

    /// <summary>
    /// Two bytes at offsets 0 and 1, then the 32-bit value at offset 4; bytes 2 and 3 are not
    /// written.
    /// </summary>
    internal static unsafe ByteRecord* InitByteRecord(ByteRecord* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    /// <summary>
    /// Two 16-bit values at offsets 0 and 2 and the 32-bit value at offset 4, filling all eight
    /// bytes.
    /// </summary>
    internal static unsafe ShortRecord* InitShortRecord(ShortRecord* record, ushort first, ushort second, uint value)
    {
        *(ushort*)record = first;
        *(ushort*)((nint)record + 2) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    internal static unsafe ShortRecord2* InitShortRecord2(ShortRecord2* record, ushort first, ushort second, uint value)
    {
        *(ushort*)record = first;
        *(ushort*)((nint)record + 2) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    /// <summary>
    /// Same layout as InitByteRecord: bytes at 0 and 1, value at 4, with bytes 2 and 3 left as they
    /// were.
    /// </summary>
    internal static unsafe ByteRecord22* InitByteRecord2(ByteRecord22* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    internal static unsafe ShortRecord3* InitShortRecord3(ShortRecord3* record, ushort first, ushort second, uint value)
    {
        *(ushort*)record = first;
        *(ushort*)((nint)record + 2) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    internal static unsafe ByteRecord3* InitByteRecord3(ByteRecord3* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    /// <summary>
    /// Same offsets as the EnumRecord initializers: two 64-bit values at 0 and 8 and a 32-bit word
    /// at 16.
    /// </summary>
    internal static unsafe LongRecord* InitLongRecord(LongRecord* record, ulong first, ulong second, uint value)
    {
        *(long*)record = (long)first;
        *(long*)((nint)record + 8) = (long)second;
        *(int*)((nint)record + 16) = (int)value;
        return record;
    }

    internal static unsafe ByteRecord4* InitByteRecord4(ByteRecord4* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    internal static unsafe ByteRecord5* InitByteRecord5(ByteRecord5* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    internal static unsafe ByteRecord6* InitByteRecord6(ByteRecord6* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }

    internal static unsafe LongRecord2* InitLongRecord2(LongRecord2* record, ulong first, ulong second, uint value)
    {
        *(long*)record = (long)first;
        *(long*)((nint)record + 8) = (long)second;
        *(int*)((nint)record + 16) = (int)value;
        return record;
    }

    /// <summary>
    /// Same byte layout as InitByteRecord, leaving bytes 2 and 3 untouched.
    /// </summary>
    internal static unsafe ByteRecord7* InitByteRecord7(ByteRecord7* record, byte first, byte second, uint value)
    {
        *(byte*)record = first;
        *(byte*)((nint)record + 1) = second;
        *(int*)((nint)record + 4) = (int)value;
        return record;
    }
}
