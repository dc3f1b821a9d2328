using System;
using System.Runtime.InteropServices;

/// <summary>
/// The element constructors, destructors and container steps that Module1 calls and no file
/// defined. Element sizes and field offsets follow the given code: TableBlock 60 bytes (int, strings at
/// 4 and 32), Record88 88 bytes (pair vector at 0, groups at 16 and 20, uint vector at 24, ranges at
/// 40 to 52, flags at 56, string at 60), bucket entries 244 bytes, StateRecord 48 bytes, TrackedItem 140
/// bytes (string at 108), scratch blocks 124 bytes, collection items 44 and slots 64 bytes.
/// </summary>
internal partial class Module1
{
    private const uint TrackedItemSize = 140;
    private const uint ScratchBlockSize = 124;

    // ---- bit streams ----

    /// <summary>
    /// One bit of the stream: bitIndex counts from the stream's bit offset, the byte is found by
    /// BitsToBytes and the bit within it by GetBitIndex, so the polarity decides which end of the
    /// byte bit 0 is.
    /// </summary>
    internal static unsafe bool ReadBit(BitStream* stream, uint bitIndex)
    {
        uint bits = (uint)*(int*)((nint)stream + 8) + bitIndex;
        byte* data = (byte*)*(int*)stream;
        return ((data[BitsToBytes(stream, bits)] >> GetBitIndex(stream, bits)) & 1) != 0;
    }

    /// <summary>The first word of a handle record is its 16-bit handle.</summary>
    internal static unsafe ushort ReadHandleWord(HandleRecord* record)
    {
        return *(ushort*)record;
    }

    /// <summary>A data range is usable when it has an address or is empty.</summary>
    internal static unsafe bool IsUsableRange(byte* data, uint length)
    {
        return data != null || length == 0;
    }

    internal static unsafe bool IsUsableRange(int data, uint length)
    {
        return IsUsableRange((byte*)data, length);
    }

    // ---- 16-byte variant values (tag at 0, value at 8) ----

    /// <summary>Copies a variant: 0 on success, E_POINTER for a missing source.</summary>
    internal static unsafe int CopyVariant(VariantValue* target, VariantValue* source)
    {
        if (source == null)
        {
            return -2147467261;
        }
        *(long*)target = *(long*)source;
        *(long*)((nint)target + 8) = *(long*)((nint)source + 8);
        return 0;
    }

    internal static unsafe void ClearMember(ckl* member)
    {
        *(int*)member = 0;
    }

    // ---- strings held in lists ----

    /// <summary>Appends a copy of the text to the list of string blocks at offset 4.</summary>
    internal static unsafe void AppendString(StringList* list, ManagedBuffer* text)
    {
        ManagedBuffer* copy = (ManagedBuffer*)NativeRuntime.Alloc(28);
        CopyManagedBuffer(copy, text);
        *(int*)VectorAppendSlot((byte*)list + 4, 4) = (int)copy;
    }

    /// <summary>Empties the list at offset 4; with release set its string blocks are freed too.</summary>
    internal static unsafe void ClearStrings(StringList* list, bool release)
    {
        byte* vector = (byte*)list + 4;
        if (release)
        {
            for (int* item = (int*)*(int*)(vector + 4); item != (int*)*(int*)(vector + 8); item++)
            {
                DestroyManagedBuffer((ManagedBuffer*)*item);
                NativeRuntime.Free((void*)*item);
            }
        }
        *(int*)(vector + 8) = *(int*)(vector + 4);
    }

    /// <summary>The value of the list: how many strings it holds.</summary>
    internal static unsafe Priority CountStrings(StringList* list)
    {
        return (Priority)(VectorBytes((byte*)list + 4) / 4);
    }

    // ---- bucket entries (244 bytes) ----

    private static unsafe void DestroyTransformState(byte* state)
    {
        DestroyManagedBuffer((ManagedBuffer*)(state + 8));
        DestroyManagedBuffer((ManagedBuffer*)(state + 36));
        DestroyManagedBuffer((ManagedBuffer*)(state + 64));
    }

    internal static unsafe void DestroyBucketEntry(Bucket2.BucketEntry* entry)
    {
        for (int offset = 0; offset < 140; offset += 28)
        {
            DestroyManagedBuffer((ManagedBuffer*)((byte*)entry + offset));
        }
        DestroyTransformState((byte*)entry + 152);
    }

    internal static unsafe void CopyConstruct(Bucket2.BucketEntry* target, Bucket2.BucketEntry* source)
    {
        NativeRuntime.Set(target, 0, 244);
        CopyBucket(target, source);
    }

    internal static unsafe Bucket2.BucketEntry* UninitializedCopyBuckets(Proxy first, Proxy last, Bucket2.BucketEntry* destination, NodeCopier* copier)
    {
        for (byte* current = (byte*)*(int*)&first; current != (byte*)*(int*)&last; current += 244)
        {
            CopyConstruct(destination, (Bucket2.BucketEntry*)current);
            destination = (Bucket2.BucketEntry*)((byte*)destination + 244);
        }
        return destination;
    }

    /// <summary>Reserves room for count bucket entries in the vector.</summary>
    internal static unsafe void ReserveBucketEntries(Context* entries, uint count)
    {
        VectorReserve(entries, count, 244);
    }

    /// <summary>Destroys the bucket entries and frees their storage.</summary>
    internal static unsafe void DestroyBucketEntries(Context* entries)
    {
        for (byte* current = (byte*)*(int*)((nint)entries + 4); current != (byte*)*(int*)((nint)entries + 8); current += 244)
        {
            DestroyBucketEntry((Bucket2.BucketEntry*)current);
        }
        VectorFree(entries);
    }

    // ---- collection slots (64 bytes), items (44 bytes) and string lists ----

    internal static unsafe void ConstructSlot(Collection.Slot* target, Collection.Slot* source)
    {
        NativeRuntime.Set(target, 0, 64);
        CopyManagedBuffer((ManagedBuffer*)target, (ManagedBuffer*)source);
        *((byte*)target + 28) = *((byte*)source + 28);
        CopyManagedBuffer((ManagedBuffer*)((byte*)target + 32), (ManagedBuffer*)((byte*)source + 32));
        *((byte*)target + 60) = *((byte*)source + 60);
    }

    /// <summary>Copies the list of slots: the target gets its own copy of every slot.</summary>
    internal static unsafe void CopySlotList(SlotList* target, SlotList* source)
    {
        for (byte* current = (byte*)*(int*)((nint)source + 4); current != (byte*)*(int*)((nint)source + 8); current += 64)
        {
            ConstructSlot((Collection.Slot*)VectorAppendSlot(target, 64), (Collection.Slot*)current);
        }
    }

    /// <summary>Appends a copy of the item, a list of 28-byte strings, to the list of lists.</summary>
    internal static unsafe void AppendItemCopy(ItemLists* lists, Collection.Item* item)
    {
        byte* copy = VectorAppendSlot(lists, 16);
        NativeRuntime.Set(copy, 0, 16);
        for (byte* current = (byte*)*(int*)((nint)item + 4); current != (byte*)*(int*)((nint)item + 8); current += 28)
        {
            CopyManagedBuffer((ManagedBuffer*)VectorAppendSlot(copy, 28), (ManagedBuffer*)current);
        }
    }

    internal static unsafe void AssignCell(Cell* target, Cell* source)
    {
        VectorAssignBytes(target, source);
    }

    internal static unsafe void AssignReference(Reference* target, Reference* source)
    {
        VectorAssignBytes(target, source);
    }

    /// <summary>Frees the cell's storage.</summary>
    internal static unsafe void FreeCell(Cell* cell)
    {
        VectorFree(cell);
    }

    /// <summary>Constructs every item in [first, last) empty.</summary>
    internal static unsafe void ConstructItemsTagged(Collection.Item* first, Collection.Item* last, FlagCopier* copier, DefaultValue2 tag)
    {
        if (first != last)
        {
            NativeRuntime.Set(first, 0, (uint)((byte*)last - (byte*)first));
        }
    }

    // ---- 60-byte table blocks ----

    private static unsafe void ConstructTable(TableBlock* target, TableBlock* source)
    {
        NativeRuntime.Set(target, 0, 60);
        *(int*)target = *(int*)source;
        CopyManagedBuffer((ManagedBuffer*)((nint)target + 4), (ManagedBuffer*)((nint)source + 4));
        CopyManagedBuffer((ManagedBuffer*)((nint)target + 32), (ManagedBuffer*)((nint)source + 32));
    }

    /// <summary>Destroys the blocks in [first, last).</summary>
    internal static unsafe void DestroyTableRange(TableBlock* first, TableBlock* last, MapCopier* copier, DefaultValue2 tag)
    {
        for (; first != last; first = (TableBlock*)((nint)first + 60))
        {
            DestroyManagedBuffer((ManagedBuffer*)((nint)first + 4));
            DestroyManagedBuffer((ManagedBuffer*)((nint)first + 32));
        }
    }

    internal static unsafe TableBlock* AllocateTables(MapCopier* copier, uint count)
    {
        return (TableBlock*)AllocateArray(count, 60);
    }

    /// <summary>Assigns [first, last) over the blocks at destination and returns the end written.</summary>
    internal static unsafe TableBlock* CopyTablesInto(TableBlock* first, TableBlock* last, TableBlock* destination)
    {
        for (; first != last; first = (TableBlock*)((nint)first + 60))
        {
            *(int*)destination = *(int*)first;
            AssignManagedBuffer((ManagedBuffer*)((nint)destination + 4), (ManagedBuffer*)((nint)first + 4));
            AssignManagedBuffer((ManagedBuffer*)((nint)destination + 32), (ManagedBuffer*)((nint)first + 32));
            destination = (TableBlock*)((nint)destination + 60);
        }
        return destination;
    }

    /// <summary>Copy-constructs [first, last) into raw storage at destination and returns its end.</summary>
    internal static unsafe TableBlock* ConstructTableRange(TableVector* table, TableBlock* first, TableBlock* last, TableBlock* destination)
    {
        for (; first != last; first = (TableBlock*)((nint)first + 60))
        {
            ConstructTable(destination, first);
            destination = (TableBlock*)((nint)destination + 60);
        }
        return destination;
    }

    internal static unsafe void ApplyTableRange(TableBlock* target, TableBlock* source)
    {
        if (target != null)
        {
            ConstructTable(target, source);
        }
    }

    internal static unsafe uint GetTableCount(TableVector* table)
    {
        return GetTableVectorCount(table);
    }

    internal static unsafe bool AllocateTables(TableVector* table, uint count)
    {
        return AllocateTableVector(table, count);
    }

    internal static unsafe void ClearTable(TableVector* table)
    {
        ClearTableVector(table);
    }

    // ---- 88-byte records ----

    private static unsafe void DestroyPairs(byte* vector)
    {
        VectorFree(vector);
    }

    internal static unsafe void DestroyRecord88(Record88* record)
    {
        DestroyPairs((byte*)record);
        VectorFree((byte*)record + 24);
        DestroyManagedBuffer((ManagedBuffer*)((nint)record + 60));
    }

    /// <summary>Assigns the record at source to target, field by field.</summary>
    internal static unsafe void CopyRecord(Record88* target, Record88* source)
    {
        VectorAssignBytes(target, source);
        *(int*)((nint)target + 16) = *(int*)((nint)source + 16);
        *(int*)((nint)target + 20) = *(int*)((nint)source + 20);
        VectorAssignBytes((byte*)target + 24, (byte*)source + 24);
        NativeRuntime.Copy((byte*)target + 40, (byte*)source + 40, 20);
        AssignManagedBuffer((ManagedBuffer*)((nint)target + 60), (ManagedBuffer*)((nint)source + 60));
    }

    internal static unsafe void CopyUintVector(Anchor* target, Anchor* source)
    {
        VectorAssignBytes(target, source);
    }

    internal static unsafe Record88* AllocateRecords(BufferCopier* copier, uint count)
    {
        return (Record88*)AllocateArray(count, 88);
    }

    /// <summary>A chunk's place in the whole is its first group word, its bit length the second.</summary>
    internal static unsafe void SetRecordOffset(Record88* chunk, uint offset)
    {
        SetFirstGroup(chunk, offset);
    }

    internal static unsafe uint GetRecordBitLength(Record88* chunk)
    {
        return GetSecondGroup(chunk);
    }

    /// <summary>Appends a copy of the chunk to the record list.</summary>
    internal static unsafe void PushRecord(Buffer3* records, Record88* chunk)
    {
        Record88* copy = (Record88*)VectorAppendSlot(records, 88);
        NativeRuntime.Set(copy, 0, 88);
        CopyRecord(copy, chunk);
    }

    /// <summary>Assigns the record list: the old records are destroyed and the source's copied.</summary>
    internal static unsafe void AssignRecordList(Buffer3* target, Buffer3* source)
    {
        if (target == source)
        {
            return;
        }
        FreeBuffer(target);
        for (byte* current = (byte*)*(int*)((nint)source + 4); current != (byte*)*(int*)((nint)source + 8); current += 88)
        {
            PushRecord(target, (Record88*)current);
        }
    }

    /// <summary>Inserts the 8-byte pairs [first, last) at the end of the queue.</summary>
    internal static unsafe void InsertPairRange(PairVector* queue, Flags position, PairCursor first, PairCursor last, Buffer tag)
    {
        for (long* current = (long*)*(int*)&first; current != (long*)*(int*)&last; current++)
        {
            *(long*)VectorAppendSlot(queue, 8) = *current;
        }
    }

    // ---- uint vectors (Anchor) ----

    /// <summary>Resizes the vector to count words, new words taking value.</summary>
    internal static unsafe void ResizeWords(Anchor* words, uint count, uint value)
    {
        uint size = VectorBytes(words) / 4;
        VectorReserve(words, count, 4);
        uint* begin = (uint*)*(int*)((nint)words + 4);
        for (uint i = size; i < count; i++)
        {
            begin[i] = value;
        }
        *(int*)((nint)words + 8) = (int)(begin + count);
    }

    /// <summary>Copies the words [first, last) to raw storage at destination and returns its end.</summary>
    internal static unsafe uint* CopyWordsInto(DfcCursor first, DfcCursor last, uint* destination, SetCopier* copier)
    {
        for (uint* current = (uint*)*(int*)&first; current != (uint*)*(int*)&last; current++)
        {
            *destination++ = *current;
        }
        return destination;
    }

    // ---- byte vectors (ByteBuffer) ----

    internal static unsafe int CountBytes(ByteBuffer* bytes)
    {
        return (int)VectorBytes(bytes);
    }

    /// <summary>Empties the byte vector, keeping its storage.</summary>
    internal static unsafe void ClearBytes(ByteBuffer* bytes)
    {
        *(int*)((nint)bytes + 8) = *(int*)((nint)bytes + 4);
    }

    internal static unsafe void CopyByteBuffer(ByteBuffer* target, ByteBuffer* source)
    {
        NativeRuntime.Set(target, 0, 16);
        VectorAssignBytes(target, source);
    }

    /// <summary>Constructs the byte vector from the bytes [first, last).</summary>
    internal static unsafe void InitRangeWithScratch(ByteBuffer* bytes, byte* first, byte* last, Scratch tag)
    {
        NativeRuntime.Set((byte*)bytes + 4, 0, 12);
        uint count = (uint)(last - first);
        if (count != 0)
        {
            VectorReserve(bytes, count, 1);
            NativeRuntime.Copy((void*)*(int*)((nint)bytes + 4), first, count);
            *(int*)((nint)bytes + 8) = *(int*)((nint)bytes + 4) + (int)count;
        }
    }

    /// <summary>Inserts the bytes [first, last) before position.</summary>
    internal static unsafe void MoveBytesWithBuffer(ByteBuffer* bytes, AtqCursor position, byte* first, byte* last, Buffer tag)
    {
        uint count = (uint)(last - first);
        if (count == 0)
        {
            return;
        }
        byte* copy = (byte*)NativeRuntime.Alloc(count);
        NativeRuntime.Copy(copy, first, count);
        uint begin = *(uint*)((nint)bytes + 4);
        uint at = begin == 0 ? 0 : *(uint*)&position - begin;
        uint size = VectorBytes(bytes);
        VectorReserve(bytes, size + count, 1);
        byte* data = (byte*)*(int*)((nint)bytes + 4);
        NativeRuntime.Copy(data + at + count, data + at, size - at);
        NativeRuntime.Copy(data + at, copy, count);
        *(int*)((nint)bytes + 8) = (int)(data + size + count);
        NativeRuntime.Free(copy);
    }

    // ---- 48-byte states (four ints, byte vectors at 16 and 32) ----

    /// <summary>Appends a copy of the state to the table.</summary>
    internal static unsafe void AppendState(StateTable* table, StateRecord* state)
    {
        byte* copy = VectorAppendSlot(table, 48);
        NativeRuntime.Copy(copy, state, 16);
        CopyByteBuffer((ByteBuffer*)(copy + 16), (ByteBuffer*)((nint)state + 16));
        CopyByteBuffer((ByteBuffer*)(copy + 32), (ByteBuffer*)((nint)state + 32));
    }

    /// <summary>Destroys every state and frees the table's storage.</summary>
    internal static unsafe void ReleaseElements48(StateTable* table)
    {
        for (byte* current = (byte*)*(int*)((nint)table + 4); current != (byte*)*(int*)((nint)table + 8); current += 48)
        {
            VectorFree(current + 16);
            VectorFree(current + 32);
        }
        VectorFree(table);
    }

    // ---- items (140 bytes) and scratch blocks (124 bytes) ----

    /// <summary>Copy-constructs an item.</summary>
    internal static unsafe void ConstructItem(TrackedItem* target, TrackedItem* source)
    {
        NativeRuntime.Copy(target, source, TrackedItemSize);
        NativeRuntime.Set((byte*)target + 108, 0, 28);
        CopyManagedBuffer((ManagedBuffer*)((nint)target + 108), (ManagedBuffer*)((nint)source + 108));
    }

    internal static unsafe void DestroyItem(TrackedItem* item)
    {
        DestroyManagedBuffer((ManagedBuffer*)((nint)item + 108));
    }

    /// <summary>Takes the item's values and states, the 108 bytes before its string, from the block.</summary>
    internal static unsafe void TakeItemValues(TrackedItem* item, ScratchBlock* block)
    {
        NativeRuntime.Copy(item, block, 108);
    }

    /// <summary>Constructs the header's anchor part empty, its owner word naming the block.</summary>
    internal static unsafe void InitHeaderAnchor(Header* header, ScratchBlock* block)
    {
        *(int*)header = (int)block;
        NativeRuntime.Set((byte*)header + 4, 0, 12);
    }

    internal static unsafe void CopyScratchBlock(ScratchBlock* target, ScratchBlock* source)
    {
        NativeRuntime.Copy(target, source, ScratchBlockSize);
    }

    /// <summary>Destroys the block: it reads as zero afterwards.</summary>
    internal static unsafe void ClearScratchBlock(ScratchBlock* block)
    {
        NativeRuntime.Set(block, 0, ScratchBlockSize);
    }

    internal static unsafe ScratchBlock* CopyCursorRange(CofCursor first, CofCursor last, ScratchBlock* destination, StackCopier* copier)
    {
        for (byte* current = (byte*)*(int*)&first; current != (byte*)*(int*)&last; current += ScratchBlockSize)
        {
            CopyScratchBlock(destination, (ScratchBlock*)current);
            destination = (ScratchBlock*)((nint)destination + ScratchBlockSize);
        }
        return destination;
    }

    /// <summary>
    /// The item queue: a map of item blocks at 4, the map size at 8, the first index at 12 and the
    /// count at 16; each block holds one item.
    /// </summary>
    internal static unsafe void PushItem(ItemQueue* queue, TrackedItem* item)
    {
        uint map = *(uint*)((nint)queue + 4);
        uint mapSize = *(uint*)((nint)queue + 8);
        uint first = *(uint*)((nint)queue + 12);
        uint count = *(uint*)((nint)queue + 16);
        if (first + count >= mapSize)
        {
            uint newSize = count < 4 ? 8 : count * 2;
            int* newMap = (int*)AllocateArray(newSize, 4);
            if (map != 0)
            {
                NativeRuntime.Copy(newMap, (int*)map + first, count * 4);
                NativeRuntime.Free((void*)map);
            }
            *(int*)((nint)queue + 4) = (int)newMap;
            *(int*)((nint)queue + 8) = (int)newSize;
            *(int*)((nint)queue + 12) = 0;
            map = (uint)newMap;
            first = 0;
        }
        TrackedItem* block = (TrackedItem*)NativeRuntime.Alloc(TrackedItemSize);
        ConstructItem(block, item);
        ((int*)map)[first + count] = (int)block;
        *(int*)((nint)queue + 16) = (int)(count + 1);
    }

    /// <summary>Destroys and frees every item; the map is kept.</summary>
    internal static unsafe void ClearItemQueue(ItemQueue* queue)
    {
        int* map = (int*)*(int*)((nint)queue + 4);
        uint first = *(uint*)((nint)queue + 12);
        uint count = *(uint*)((nint)queue + 16);
        for (uint i = 0; i < count; i++)
        {
            DestroyItem((TrackedItem*)map[first + i]);
            NativeRuntime.Free((void*)map[first + i]);
        }
        *(int*)((nint)queue + 12) = 0;
        *(int*)((nint)queue + 16) = 0;
    }

    /// <summary>Destroys every item and frees the map.</summary>
    internal static unsafe void FreeItemQueue(ItemQueue* queue)
    {
        ClearItemQueue(queue);
        NativeRuntime.Free((void*)*(int*)((nint)queue + 4));
        *(int*)((nint)queue + 4) = 0;
        *(int*)((nint)queue + 8) = 0;
    }

    // ---- trees: left link at 0, parent at 4, right at 8, value at 12, nil flag at 37 ----

    private static unsafe bool IsNil(int node)
    {
        return *(sbyte*)(node + 37) != 0;
    }

    /// <summary>Moves the iterator to the next node in order.</summary>
    private static unsafe void TreeNext(int* iterator)
    {
        int node = *iterator;
        if (IsNil(node))
        {
            return;
        }
        int right = *(int*)(node + 8);
        if (!IsNil(right))
        {
            node = right;
            while (!IsNil(*(int*)node))
            {
                node = *(int*)node;
            }
        }
        else
        {
            int parent = *(int*)(node + 4);
            while (!IsNil(parent) && node == *(int*)(parent + 8))
            {
                node = parent;
                parent = *(int*)(node + 4);
            }
            node = parent;
        }
        *iterator = node;
    }

    /// <summary>Moves the iterator to the previous node in order; from the head it goes to the last node.</summary>
    private static unsafe void TreePrevious(int* iterator)
    {
        int node = *iterator;
        if (IsNil(node))
        {
            node = *(int*)(node + 8);
        }
        else if (!IsNil(*(int*)node))
        {
            node = *(int*)node;
            while (!IsNil(*(int*)(node + 8)))
            {
                node = *(int*)(node + 8);
            }
        }
        else
        {
            int parent = *(int*)(node + 4);
            while (!IsNil(parent) && node == *(int*)parent)
            {
                node = parent;
                parent = *(int*)(node + 4);
            }
            if (!IsNil(node))
            {
                node = parent;
            }
        }
        *iterator = node;
    }

    internal static unsafe void NextNode(SpTree.SpBNode* iterator)
    {
        TreeNext((int*)iterator);
    }

    internal static unsafe void PreviousNode(SpTree.SpBNode* iterator)
    {
        TreePrevious((int*)iterator);
    }

    internal static unsafe void NextNode(HashTable.HashTableSlot* iterator)
    {
        TreeNext((int*)iterator);
    }

    internal static unsafe void PreviousNode(HashTable.HashTableSlot* iterator)
    {
        TreePrevious((int*)iterator);
    }

    /// <summary>Finds the node whose key byte equals *key, or the head when there is none.</summary>
    internal static unsafe TreeNodes.Node* FindNode(SpTree* tree, byte* key)
    {
        int head = *(int*)((nint)tree + 4);
        int node = *(int*)(head + 4);
        int found = head;
        while (!IsNil(node))
        {
            if (CompareKeys(null, (byte*)(node + 12), key))
            {
                node = *(int*)(node + 8);
            }
            else
            {
                found = node;
                node = *(int*)node;
            }
        }
        if (found == head || CompareKeys(null, key, (byte*)(found + 12)))
        {
            return (TreeNodes.Node*)head;
        }
        return (TreeNodes.Node*)found;
    }

    /// <summary>A new 40-byte tree node, its links at the head.</summary>
    private static unsafe BucketTable.Bucket* NewTreeNode(HashTable* table)
    {
        BucketTable.Bucket* node = (BucketTable.Bucket*)NativeRuntime.Alloc(40);
        int head = *(int*)((nint)table + 4);
        int link = head == 0 ? (int)node : head;
        *(int*)node = link;
        *(int*)((nint)node + 4) = link;
        *(int*)((nint)node + 8) = link;
        return node;
    }

    /// <summary>The head node of a new table.</summary>
    internal static unsafe BucketTable.Bucket* NewHeadNode(HashTable* table)
    {
        return NewTreeNode(table);
    }

    /// <summary>A new node holding a copy of the 24-byte value.</summary>
    internal static unsafe BucketTable.Bucket* NewNode(HashTable* table, BlockList* value)
    {
        BucketTable.Bucket* node = NewTreeNode(table);
        NativeRuntime.Copy((byte*)node + 12, value, 24);
        return node;
    }

    /// <summary>Releases the value's element block and clears the slot.</summary>
    internal static unsafe void ReleaseElementBlock(ElementSlot* slot)
    {
        NativeRuntime.Free((void*)*(int*)slot);
        *(int*)slot = 0;
    }

    // ---- cells, slots and pointer fields holding one heap block ----

    internal static unsafe RangeCell* AllocateCells(NoOpCellB* allocator, uint count)
    {
        return (RangeCell*)AllocateArray(count, 8);
    }

    /// <summary>Frees the block the cell holds and clears the cell.</summary>
    internal static unsafe void ReleaseCell(RangeCell* cell)
    {
        NativeRuntime.Free((void*)*(int*)cell);
        *(int*)cell = 0;
        *(int*)((nint)cell + 4) = 0;
    }

    internal static unsafe void ReleaseSlot8(SlotCell* cell)
    {
        NativeRuntime.Free((void*)*(int*)cell);
        ResetCell(cell);
    }

    internal static unsafe void ReleaseNode(NodeCell* cell)
    {
        NativeRuntime.Free((void*)*(int*)cell);
        ResetCell(cell);
    }

    internal static unsafe void ReleasePointerField(PointerField* field)
    {
        NativeRuntime.Free((void*)*(int*)field);
        ClearPointers(field);
    }

    internal static unsafe void ClearBaseState(ClearableBase* state)
    {
        ClearState((State*)state);
    }

    /// <summary>Resets the store: its words up to the table pointer at 72 are cleared.</summary>
    internal static unsafe void ClearStore(Store* store)
    {
        NativeRuntime.Set(store, 0, 72);
    }

    // ---- the list: head node at 4, count at 8; nodes link next at 0, previous at 4 ----

    /// <summary>A new head node linked to itself.</summary>
    internal static unsafe ListNodes.Node* NewListHead(NodeList* list)
    {
        ListNodes.Node* head = (ListNodes.Node*)NativeRuntime.Alloc(16);
        *(int*)head = (int)head;
        *(int*)((nint)head + 4) = (int)head;
        return head;
    }

    /// <summary>Destroys and frees every node but the head, leaving the list empty.</summary>
    internal static unsafe void ClearList(NodeList* list)
    {
        ListNodes.Node* head = (ListNodes.Node*)*(int*)((nint)list + 4);
        ListNodes.Node* node = (ListNodes.Node*)*(int*)head;
        while (node != head)
        {
            ListNodes.Node* next = (ListNodes.Node*)*(int*)node;
            DeleteListNode(node, 1);
            node = next;
        }
        *(int*)head = (int)head;
        *(int*)((nint)head + 4) = (int)head;
        *(int*)((nint)list + 8) = 0;
    }

    // ---- validation messages, appended to the errors text one line each ----

    private static unsafe void AppendError(ManagedBuffer* errors, string message)
    {
        uint length = (uint)*(int*)((nint)errors + 20);
        byte[] added = System.Text.Encoding.ASCII.GetBytes(message + "\n");
        byte* text = (byte*)NativeRuntime.Alloc(length + (uint)added.Length + 1);
        NativeRuntime.Copy(text, StringData(errors), length);
        Marshal.Copy(added, 0, (IntPtr)(text + length), added.Length);
        NativeRuntime.StringAssign(errors, text, length + (uint)added.Length);
        NativeRuntime.Free(text);
    }

    private static unsafe void AppendRangeError(ManagedBuffer* errors, ulong value, ulong minimum, ulong maximum)
    {
        AppendError(errors, "Value " + value + " is outside the range " + minimum + ".." + maximum + ".");
    }

    private static unsafe void AppendPatternError(ManagedBuffer* errors, ulong value, ulong pattern, ulong dontCare)
    {
        AppendError(errors, "Value 0x" + value.ToString("X") + " does not match the pattern 0x" + pattern.ToString("X") + " (don't-care bits 0x" + dontCare.ToString("X") + ").");
    }

    internal static unsafe void ReportRangeError(TripleRecord* record, uint value, ManagedBuffer* errors)
    {
        AppendRangeError(errors, value, *(uint*)record, *(uint*)((nint)record + 4));
    }

    internal static unsafe void ReportRangeError(ByteRecord* record, byte value, ManagedBuffer* errors)
    {
        AppendRangeError(errors, value, *(byte*)record, *(byte*)((nint)record + 1));
    }

    internal static unsafe void ReportRangeError(ShortRecord* record, ushort value, ManagedBuffer* errors)
    {
        AppendRangeError(errors, value, *(ushort*)record, *(ushort*)((nint)record + 2));
    }

    internal static unsafe void ReportPatternError(ShortRecord2* record, ushort value, ManagedBuffer* errors)
    {
        AppendPatternError(errors, value, *(ushort*)((nint)record + 2), *(ushort*)record);
    }

    internal static unsafe void ReportPatternError(LongRecord* record, ulong value, ManagedBuffer* errors)
    {
        AppendPatternError(errors, value, *(ulong*)((nint)record + 8), *(ulong*)record);
    }

    internal static unsafe void ReportRangeError(ByteRecord5* record, byte value, ManagedBuffer* errors)
    {
        AppendRangeError(errors, value, *(byte*)record, *(byte*)((nint)record + 1));
    }

    internal static unsafe void ReportPatternError(ByteRecord6* record, byte value, ManagedBuffer* errors)
    {
        AppendPatternError(errors, value, *(byte*)((nint)record + 1), *(byte*)record);
    }

    internal static unsafe void ReportRangeError(LongRangeRecord* record, ulong value, ManagedBuffer* errors)
    {
        AppendRangeError(errors, value, *(ulong*)record, *(ulong*)((nint)record + 8));
    }

    // ---- further element copies ----

    /// <summary>Copy-constructs a state: its word at 0, kind at 4 and strings at 8, 36 and 64.</summary>
    internal static unsafe void CopyConstruct(TransformState* target, TransformState* source)
    {
        NativeRuntime.Set(target, 0, 92);
        *(int*)target = *(int*)source;
        CopyTransformState(target, source);
    }

    internal static unsafe void CopyConstruct(Collection.Item* target, Collection.Item* source)
    {
        NativeRuntime.Set(target, 0, 44);
        CopyItem(target, source);
    }

    /// <summary>Gives the byte vector room for count bytes, empty; false when count is 0.</summary>
    internal static unsafe bool AllocateBuffer(ByteBuffer* bytes, uint count)
    {
        *(int*)((nint)bytes + 4) = 0;
        *(int*)((nint)bytes + 8) = 0;
        *(int*)((nint)bytes + 12) = 0;
        if (count == 0)
        {
            return false;
        }
        VectorReserve(bytes, count, 1);
        return true;
    }
}
