internal partial class Module1
{
    /// <summary>
    /// Copies consecutive 60-byte records from [thisArg, last) into destination and returns the
    /// address just past the last record written. Each record holds a 4-byte value at offset 0 and
    /// two ManagedBuffer fields at offsets 4 and 32, and both buffers are assigned through
    /// AssignManagedBuffer rather than copied raw. An empty range (thisArg == last) writes nothing
    /// and returns destination unchanged.
    /// </summary>
    internal static unsafe TableBlock* CopyTables60(TableBlock* thisArg, TableBlock* last, TableBlock* destination)
    {
    	TableBlock* result = destination;
    	TableBlock* current = thisArg;
    	if (current != last)
    	{
    		// offset is the fixed distance from destination to source, and result and current
    		// advance together, so result + offset always equals current. For example, thisArg
    		// 0x1000 and destination 0x2000 give offset -0x1000, and result 0x203C plus offset
    		// lands on current 0x103C.
    		int offset = (int)((nint)thisArg - (nint)destination);
    		do
    		{
    			*(int*)result = *(int*)current;
    			AssignManagedBuffer((ManagedBuffer*)((nint)result + 4), (ManagedBuffer*)((nint)result + offset + 4));
    			AssignManagedBuffer((ManagedBuffer*)((nint)result + 32), (ManagedBuffer*)((nint)current + 32));
    			// The loop ends only when current equals last, so [thisArg, last) must span a
    			// whole number of 60-byte records.
    			result = (TableBlock*)((nint)result + 60);
    			current = (TableBlock*)((nint)current + 60);
    		}
    		while (current != last);
    	}
    	return result;
    }

    /// <summary>
    /// Copy-constructs a ScratchBlock in place from source; a null pNew skips the copy but still
    /// counts as success. If CopyScratchBlock throws, the finally block sees success still false
    /// and calls NoOp with the target pointer before the exception continues outward.
    /// </summary>
    internal static unsafe void ConstructScratchBlock(ScratchBlock* pNew, ScratchBlock* source)
    {
    	ScratchBlock* p;
    	void* unwindHelp = pNew;
    	p = pNew;
    	bool success = false;
    	try
    	{
    		if (pNew != null)
    		{
    			CopyScratchBlock(pNew, source);
    		}
    		success = true;
    	}
    	finally
    	{
    		if (!success)
    		{
    			NoOp(p, unwindHelp);
    		}
    	}
    }

    /// <summary>
    /// Only clears the block's contents; the memory itself stays with its owner.
    /// </summary>
    internal static unsafe void DestroyScratchBlock(ScratchBlock* thisArg)
    {
    	ClearScratchBlock(thisArg);
    }

    /// <summary>
    /// Clears the block, then frees its storage only when bit 0 of uFlags is set, so uFlags 1
    /// deletes it while 0 just destroys it in place. The pointer is returned either way, and after
    /// a free the caller must not use it.
    /// </summary>
    internal static unsafe void* DeleteScratchBlock(ScratchBlock* thisArg, uint uFlags)
    {
    	ClearScratchBlock(thisArg);
    	if ((uFlags & 1) != 0)
    	{
    		FreeMemory(thisArg);
    	}
    	return thisArg;
    }

    /// <summary>
    /// A cursor stores a 32-bit record address in its first four bytes; this reads it back as the
    /// current TableBlock.
    /// </summary>
    internal static unsafe TableBlock* GetTablePointer(A96Cursor* thisArg)
    {
    	return (TableBlock*)*(int*)thisArg;
    }

    /// <summary>
    /// Moves the cursor to the next TableBlock by adding the 60-byte record size, the same stride
    /// CopyTables60 uses, and returns the same cursor for chaining.
    /// </summary>
    internal static unsafe A96Cursor* AdvanceTableCursor(A96Cursor* thisArg)
    {
    	*(int*)thisArg = *(int*)thisArg + 60;
    	return thisArg;
    }

    /// <summary>
    /// Returns result unchanged and never reads dst.
    /// </summary>
    internal static unsafe Policy* PassPolicyWords(Policy* result, uint** dst)
    {
    	return result;
    }

    /// <summary>
    /// Writes the single word at *pSrc into cnt consecutive 4-byte slots starting at pDest. pSrc
    /// never advances, so this is a fill, not a copy: with cnt 3 and *pSrc 7, pDest[0..2] all
    /// become 7, and cnt 0 writes nothing. The policy and flag arguments are not read.
    /// </summary>
    internal static unsafe void FillWordsWithPolicy(uint* pDest, uint cnt, uint* pSrc, Policy __unexpected_args, Flag _impossible__typenameCtor_2)
    {
    	uint* pByte;
    	uint cnt2 = cnt;
    	pByte = pDest;
    	if (0u < cnt)
    	{
    		do
    		{
    			*(int*)pByte = *(int*)pSrc;
    			cnt2--;
    			pByte = (uint*)((nint)pByte + 4);
    		}
    		while (cnt2 > 0u);
    	}
    }

    internal static unsafe Policy* PassPolicyBytes(Policy* result, byte** dst)
    {
    	return result;
    }

    /// <summary>
    /// Byte version of the same fill: *pSrc is repeated into cnt bytes from pDest, and cnt 0 leaves
    /// memory untouched.
    /// </summary>
    internal static unsafe void FillBytesWithPolicy(byte* pDest, uint cnt, byte* pSrc, Policy __unexpected_args, Flag _impossible__typenameCtor_2)
    {
    	byte* pByte;
    	uint cnt2 = cnt;
    	pByte = pDest;
    	if (0u < cnt)
    	{
    		do
    		{
    			*pByte = *pSrc;
    			cnt2--;
    			pByte = (byte*)((nint)pByte + 1);
    		}
    		while (cnt2 > 0u);
    	}
    }

    internal static unsafe Policy* PassPolicyHandles(Policy* result, TrackedItem*** dst)
    {
    	return result;
    }

    /// <summary>
    /// Handle version: the one TrackedItem pointer at *pSrc is stored into cnt consecutive 4-byte
    /// slots, so every slot ends up referring to the same item.
    /// </summary>
    internal static unsafe void FillHandlesWithPolicy(TrackedItem** pDest, uint cnt, TrackedItem** pSrc, Policy __unexpected_args, Flag _impossible__typenameCtor_2)
    {
    	TrackedItem** pByte;
    	uint cnt2 = cnt;
    	pByte = pDest;
    	if (0u < cnt)
    	{
    		do
    		{
    			*(int*)pByte = *(int*)pSrc;
    			cnt2--;
    			pByte = (TrackedItem**)((nint)pByte + 4);
    		}
    		while (cnt2 > 0u);
    	}
    }

    /// <summary>
    /// Same record copy as CopyTables60, but both buffers are read directly from the current source
    /// record. Returns the destination position just past the last 60-byte record written, or
    /// destination itself for an empty range.
    /// </summary>
    internal static unsafe TableBlock* CopyTablesWithPolicy(TableBlock* thisArg, TableBlock* last, TableBlock* destination, Policy __formal, DefaultValue2 _impossible__typenameCtor, Flag _impossible__typenameCtor_2)
    {
        if (thisArg != last)
        {
            TableBlock* current = thisArg;
            do
            {
                *(int*)destination = *(int*)current;
                AssignManagedBuffer((ManagedBuffer*)((nint)destination + 4), (ManagedBuffer*)((nint)current + 4));
                AssignManagedBuffer((ManagedBuffer*)((nint)destination + 32), (ManagedBuffer*)((nint)current + 32));
                destination = (TableBlock*)((nint)destination + 60);
                current = (TableBlock*)((nint)current + 60);
            }
            while (current != last);
        }
        return destination;
    }

    /// <summary>
    /// Adds the byte length of [thisArg, last) to the running total in *result, so calls for
    /// several ranges accumulate their combined size; thisArg 0x100 and last 0x110 add 16.
    /// </summary>
    internal static unsafe void AddByteDistance(byte* thisArg, byte* last, uint* result)
    {
    	*(int*)result = (int)(*(int*)result + ((nint)last - (nint)thisArg));
    }

    /// <summary>
    /// Copies the bytes in [thisArg, last) to destination through MoveMemoryChecked, passing the
    /// size as both the destination capacity and the count. Returns destination plus that size so
    /// calls can be chained; the result parameter is not used.
    /// </summary>
    internal static unsafe byte* CopyBufferBytes(ByteBuffer* result, byte* thisArg, byte* last, byte* destination)
    {
    	uint size = (uint)(int)((nint)last - (nint)thisArg);
    	nint res = (int)size + (nint)destination;
    	// An empty range skips the move call entirely but still returns destination.
    	if (size > 0)
    	{
    		MoveMemoryChecked((void*)destination, size, (void*)thisArg, size);
    	}
    	return (byte*)res;
    }

    /// <summary>
    /// Moves the stored byte pointer by offset bytes; a negative offset moves it back.
    /// </summary>
    internal static unsafe void AdvanceBytePointer(byte** thisArg, int offset)
    {
    	*(int*)thisArg = *(int*)thisArg + offset;
    }

    /// <summary>
    /// Signed-size variant: the copy happens only when last lies above thisArg, and the return
    /// value is always destination plus the signed distance.
    /// </summary>
    internal static unsafe byte* CopyByteRange(byte* thisArg, byte* last, byte* destination)
    {
    	int size;
    	size = (int)((nint)last - (nint)thisArg);
    	nint num = size + (nint)destination;
    	if (size > 0)
    	{
    		MoveMemoryChecked((void*)destination, (uint)size, (void*)thisArg, (uint)size);
    	}
    	return (byte*)num;
    }

    /// <summary>
    /// Returns a default-constructed tag; neither argument is read.
    /// </summary>
    internal static unsafe DefaultValue2 GetCofTag(CofCursor* result, ScratchBlock** p)
    {
    	DefaultValue2 c = default(DefaultValue2);
    	return c;
    }

    /// <summary>
    /// Writes *pSrc into cnt 4-byte slots, counting cnt itself down; cnt 0 writes nothing.
    /// </summary>
    internal static unsafe void FillWordsFlagged(uint* pDest, uint cnt, uint* pSrc, Flag _impossible__typenameCtor)
    {
        if (0u < cnt)
        {
            do
            {
                *(int*)pDest = *(int*)pSrc;
                cnt--;
                pDest = (uint*)((nint)pDest + 4);
            }
            while (cnt > 0u);
        }
    }

    /// <summary>
    /// Byte fill: *pSrc is written cnt times from pDest onward.
    /// </summary>
    internal static unsafe void FillBytesFlagged(byte* pDest, uint cnt, byte* pSrc, Flag _impossible__typenameCtor)
    {
        if (0u < cnt)
        {
            do
            {
                *pDest = *pSrc;
                cnt--;
                pDest = (byte*)((nint)pDest + 1);
            }
            while (cnt > 0u);
        }
    }

    /// <summary>
    /// Handle fill: stores the same TrackedItem pointer into cnt consecutive slots.
    /// </summary>
    internal static unsafe void FillHandlesFlagged(TrackedItem** pDest, uint cnt, TrackedItem** pSrc, Flag _impossible__typenameCtor)
    {
        if (0u < cnt)
        {
            do
            {
                *(int*)pDest = *(int*)pSrc;
                cnt--;
                pDest = (TrackedItem**)((nint)pDest + 4);
            }
            while (cnt > 0u);
        }
    }

    /// <summary>
    /// Steps to the next 124-byte record by bumping the stored 32-bit address.
    /// </summary>
    internal static unsafe CofCursor* AdvanceCofCursor(CofCursor* thisArg)
    {
    	*(int*)thisArg = *(int*)thisArg + 124;
    	return thisArg;
    }

    /// <summary>
    /// Uses the same 124-byte stride as AdvanceCofCursor, for the other cursor type.
    /// </summary>
    internal static unsafe AxpCursor* AdvanceAxpCursor(AxpCursor* thisArg)
    {
    	*(int*)thisArg = *(int*)thisArg + 124;
    	return thisArg;
    }

    /// <summary>
    /// Same accumulation as AddByteDistance; the policy argument is ignored.
    /// </summary>
    internal static unsafe void AddByteDistanceWithPolicy(byte* thisArg, byte* last, uint* result, Policy __formal)
    {
    	*(int*)result = (int)(*(int*)result + ((nint)last - (nint)thisArg));
    }

    /// <summary>
    /// Same checked copy as CopyBufferBytes; the copier pointer is not used.
    /// </summary>
    internal static unsafe byte* CopyBytesWithCopier(byte* thisArg, byte* last, byte* destination, KeyCopier* __formal)
    {
    	uint size = (uint)(int)((nint)last - (nint)thisArg);
    	nint res = (int)size + (nint)destination;
    	if (size > 0)
    	{
    		MoveMemoryChecked((void*)destination, size, (void*)thisArg, size);
    	}
    	return (byte*)res;
    }

    /// <summary>
    /// Same move as AdvanceBytePointer; the policy argument is unused.
    /// </summary>
    internal static unsafe void AdvanceBytePointerWithPolicy(byte** thisArg, int offset, Policy _formal__CallbackContext__idRefCont)
    {
    	*(int*)thisArg = *(int*)thisArg + offset;
    }

    /// <summary>
    /// Returns result unchanged; neither pointer is read.
    /// </summary>
    internal static unsafe Policy* PassPolicyByteRange(Policy* result, byte** dst, byte** src)
    {
    	return result;
    }

    internal static unsafe ByteTag GetByteTag(byte** first, byte** second)
    {
    	ByteTag result = default(ByteTag);
    	return result;
    }

    /// <summary>
    /// Copies [thisArg, last) to destination when the signed length is positive and returns
    /// destination plus that length; the policy, tag and flag arguments are ignored.
    /// </summary>
    internal static unsafe byte* CopyByteRangeWithPolicy(byte* thisArg, byte* last, byte* destination, Policy __unexpected_args, ByteTag _impossible___typeRefd_ArrayType, Flag _impossible__typenameCtor)
    {
    	int size = (int)((nint)last - (nint)thisArg);
    	nint res = size + (nint)destination;
    	if (size > 0)
    	{
    		MoveMemoryChecked((void*)destination, (uint)size, (void*)thisArg, (uint)size);
    	}
    	return (byte*)res;
    }

    /// <summary>
    /// The length is taken as unsigned here, so any nonzero distance triggers MoveMemoryChecked;
    /// the return value adds the distance back as a signed int.
    /// </summary>
    internal static unsafe byte* CopyByteRangeWithCopier(byte* thisArg, byte* last, byte* destination, KeyCopier* __unexpected_args, ByteTag _impossible___typeRefd_ArrayType, Flag _impossible__typenameCtor)
    {
    	uint size;
    	size = (uint)((nint)last - (nint)thisArg);
    	nint num = (int)size + (nint)destination;
    	if (size > 0)
    	{
    		MoveMemoryChecked((void*)destination, size, (void*)thisArg, size);
    	}
    	return (byte*)num;
    }

    /// <summary>
    /// Each TrackedItem value is followed by its own State, and every setter writes the value and
    /// then calls TouchState on that State so the change is recorded. This one writes the 16-bit
    /// value at offset 0 and touches the State at offset 4.
    /// </summary>
    internal static unsafe void SetShortField(TrackedItem* thisArg, ushort value)
    {
    	*(ushort*)thisArg = value;
    	TouchState((State*)((nint)thisArg + 4));
    }

    /// <summary>
    /// Getters read the raw value and leave the State alone.
    /// </summary>
    internal static unsafe ushort GetShortField(TrackedItem* thisArg)
    {
    	return *(ushort*)thisArg;
    }

    /// <summary>
    /// Value at offset 24, State at 28.
    /// </summary>
    internal static unsafe void SetSecondUint(TrackedItem* thisArg, uint value)
    {
    	*(int*)((nint)thisArg + 24) = (int)value;
    	TouchState((State*)((nint)thisArg + 28));
    }

    internal static unsafe uint GetSecondUint(TrackedItem* thisArg)
    {
    	return (uint)(*(int*)((nint)thisArg + 24));
    }

    /// <summary>
    /// Value at offset 12, State at 16.
    /// </summary>
    internal static unsafe void SetFirstUint(TrackedItem* thisArg, uint value)
    {
    	*(int*)((nint)thisArg + 12) = (int)value;
    	TouchState((State*)((nint)thisArg + 16));
    }

    internal static unsafe uint GetFirstUint(TrackedItem* thisArg)
    {
    	return (uint)(*(int*)((nint)thisArg + 12));
    }

    /// <summary>
    /// Value at offset 96, State at 100.
    /// </summary>
    internal static unsafe void SetFifthInt(TrackedItem* thisArg, int value)
    {
    	*(int*)((nint)thisArg + 96) = value;
    	TouchState((State*)((nint)thisArg + 100));
    }

    internal static unsafe int GetFifthInt(TrackedItem* thisArg)
    {
    	return *(int*)((nint)thisArg + 96);
    }

    /// <summary>
    /// Byte value at offset 36, State at 40; the three bytes after the value are left untouched.
    /// </summary>
    internal static unsafe void SetByteField(TrackedItem* thisArg, byte value)
    {
    	*(byte*)((nint)thisArg + 36) = value;
    	TouchState((State*)((nint)thisArg + 40));
    }

    internal static unsafe byte GetByteField(TrackedItem* thisArg)
    {
    	return *(byte*)((nint)thisArg + 36);
    }

    /// <summary>
    /// Value at offset 48, State at 52.
    /// </summary>
    internal static unsafe void SetFirstInt(TrackedItem* thisArg, int value)
    {
    	*(int*)((nint)thisArg + 48) = value;
    	TouchState((State*)((nint)thisArg + 52));
    }

    internal static unsafe int GetFirstInt(TrackedItem* thisArg)
    {
    	return *(int*)((nint)thisArg + 48);
    }

    /// <summary>
    /// Value at offset 60, State at 64.
    /// </summary>
    internal static unsafe void SetSecondInt(TrackedItem* thisArg, int value)
    {
    	*(int*)((nint)thisArg + 60) = value;
    	TouchState((State*)((nint)thisArg + 64));
    }

    internal static unsafe int GetSecondInt(TrackedItem* thisArg)
    {
    	return *(int*)((nint)thisArg + 60);
    }

    /// <summary>
    /// Value at offset 72, State at 76.
    /// </summary>
    internal static unsafe void SetThirdInt(TrackedItem* thisArg, int value)
    {
    	*(int*)((nint)thisArg + 72) = value;
    	TouchState((State*)((nint)thisArg + 76));
    }

    internal static unsafe int GetThirdInt(TrackedItem* thisArg)
    {
    	return *(int*)((nint)thisArg + 72);
    }

    /// <summary>
    /// Value at offset 84, State at 88.
    /// </summary>
    internal static unsafe void SetFourthInt(TrackedItem* thisArg, int value)
    {
    	*(int*)((nint)thisArg + 84) = value;
    	TouchState((State*)((nint)thisArg + 88));
    }

    internal static unsafe int GetFourthInt(TrackedItem* thisArg)
    {
    	return *(int*)((nint)thisArg + 84);
    }

    /// <summary>
    /// Assigns the buffer at offset 108 through AssignManagedBuffer, then touches the State at 136,
    /// the last of the item's ten States.
    /// </summary>
    internal static unsafe void SetItemBuffer(TrackedItem* thisArg, ManagedBuffer* sb)
    {
    	AssignManagedBuffer((ManagedBuffer*)((nint)thisArg + 108), sb);
    	TouchState((State*)((nint)thisArg + 136));
    }

    /// <summary>
    /// Takes all field values from the scratch block, then settles each of the ten per-field
    /// States. SettleState turns every State already in kind 1, 2 or 3 into 3 and leaves kind 0 as
    /// it is.
    /// </summary>
    internal static unsafe void CopyItem(TrackedItem* thisArg, ScratchBlock* p)
    {
        TakeItemValues(thisArg, p);
        SettleState((State*)((nint)thisArg + 4));
        SettleState((State*)((nint)thisArg + 16));
        SettleState((State*)((nint)thisArg + 28));
        SettleState((State*)((nint)thisArg + 40));
        SettleState((State*)((nint)thisArg + 52));
        SettleState((State*)((nint)thisArg + 64));
        SettleState((State*)((nint)thisArg + 76));
        SettleState((State*)((nint)thisArg + 88));
        SettleState((State*)((nint)thisArg + 100));
        SettleState((State*)((nint)thisArg + 136));
    }

    /// <summary>
    /// Settles the same ten States as CopyItem without copying any values.
    /// </summary>
    internal static unsafe void SettleItemStates(TrackedItem* thisArg)
    {
        SettleState((State*)((nint)thisArg + 4));
        SettleState((State*)((nint)thisArg + 16));
        SettleState((State*)((nint)thisArg + 28));
        SettleState((State*)((nint)thisArg + 40));
        SettleState((State*)((nint)thisArg + 52));
        SettleState((State*)((nint)thisArg + 64));
        SettleState((State*)((nint)thisArg + 76));
        SettleState((State*)((nint)thisArg + 88));
        SettleState((State*)((nint)thisArg + 100));
        SettleState((State*)((nint)thisArg + 136));
    }

    /// <summary>
    /// A Header keeps an Anchor at offset 0 and States at 16, 28 and 40; this writes the value at
    /// 24 and touches its State at 28.
    /// </summary>
    internal static unsafe void SetHeaderFirstValue(Header* thisArg, uint value)
    {
    	*(int*)((nint)thisArg + 24) = (int)value;
    	TouchState((State*)((nint)thisArg + 28));
    }

    /// <summary>
    /// Writes the value at 36 and touches its State at 40.
    /// </summary>
    internal static unsafe void SetHeaderSecondValue(Header* thisArg, uint value)
    {
    	*(int*)((nint)thisArg + 36) = (int)value;
    	TouchState((State*)((nint)thisArg + 40));
    }

    /// <summary>
    /// The Anchor sits at offset 0, so the header pointer is returned as is.
    /// </summary>
    internal static unsafe Anchor* GetHeaderAnchor(Header* thisArg)
    {
    	return (Anchor*)thisArg;
    }

    /// <summary>
    /// Sets up the anchor from p and resizes its word storage to zero, then clears all three States
    /// and zeroes both values. No State is touched, so a freshly initialised header shows kind 0
    /// everywhere.
    /// </summary>
    internal static unsafe void InitHeader(Header* thisArg, ScratchBlock* p)
    {
    	InitHeaderAnchor(thisArg, p);
    	ResizeWords((Anchor*)thisArg, 0u, 0u);
    	ClearState((State*)((nint)thisArg + 16));
    	*(int*)((nint)thisArg + 24) = 0;
    	ClearState((State*)((nint)thisArg + 28));
    	*(int*)((nint)thisArg + 36) = 0;
    	ClearState((State*)((nint)thisArg + 40));
    }

    /// <summary>
    /// Resizes the anchor's word storage to uCount, passing 0 as the third argument.
    /// </summary>
    internal static unsafe void ResizeAnchor(Anchor* thisArg, uint uCount)
    {
    	ResizeWords(thisArg, uCount, 0u);
    }

    /// <summary>
    /// Copies the words from first up to last into bucket, using the anchor itself as the copier,
    /// and returns what CopyWordsInto returns.
    /// </summary>
    internal static unsafe uint* CopyAnchorRange(Anchor* thisArg, DfcCursor first, DfcCursor last, uint* bucket)
    {
    	return CopyWordsInto(first, last, bucket, (SetCopier*)thisArg);
    }

    internal static unsafe DefaultValue2 GetDfcTag(DfcCursor* thisArg, uint** ____unnamed00)
    {
    	DefaultValue2 c = default(DefaultValue2);
    	return c;
    }

    /// <summary>
    /// Reads the 32-bit address stored in the cursor as the current word pointer.
    /// </summary>
    internal static unsafe uint* GetDfcValue(DfcCursor* thisArg)
    {
    	return (uint*)*(int*)thisArg;
    }

    /// <summary>
    /// Steps one 4-byte word forward.
    /// </summary>
    internal static unsafe DfcCursor* AdvanceDfcCursor(DfcCursor* thisArg)
    {
    	*(int*)thisArg = *(int*)thisArg + 4;
    	return thisArg;
    }

    /// <summary>
    /// Record88 layout: group values at 16 and 20, an Anchor at 24 whose begin and end addresses
    /// sit at 28 and 32, two ranges at 40–44 and 48–52, flags at 56 and a buffer at 60. Setters
    /// write directly, without any State tracking.
    /// </summary>
    internal static unsafe void SetSecondGroup(Record88* thisArg, uint uGrouping)
    {
    	*(int*)((nint)thisArg + 20) = (int)uGrouping;
    }

    internal static unsafe uint GetSecondGroup(Record88* thisArg)
    {
    	return (uint)(*(int*)((nint)thisArg + 20));
    }

    internal static unsafe void SetFirstGroup(Record88* thisArg, uint group)
    {
    	*(int*)((nint)thisArg + 16) = (int)group;
    }

    internal static unsafe uint GetFirstGroup(Record88* thisArg)
    {
    	return (uint)(*(int*)((nint)thisArg + 16));
    }

    /// <summary>
    /// The PairVector view starts at offset 0 of the record.
    /// </summary>
    internal static unsafe PairVector* AsQueue(Record88* thisArg)
    {
    	return (PairVector*)thisArg;
    }

    /// <summary>
    /// Copies the given word vector into the record's Anchor at offset 24 through CopyUintVector.
    /// </summary>
    internal static unsafe void SetRecordAnchor(Record88* thisArg, Anchor* outputFormatSet)
    {
    	CopyUintVector((Anchor*)((nint)thisArg + 24), outputFormatSet);
    }

    internal static unsafe Anchor* GetRecordAnchor(Record88* thisArg)
    {
    	return (Anchor*)((nint)thisArg + 24);
    }

    /// <summary>
    /// True only when the anchor has a nonzero begin address and at least one 4-byte word between
    /// begin and end. Begin 0x2000 and end 0x2008 give a count of 8 &gt;&gt; 2 = 2, so the result
    /// is true; begin 0 gives false without reading end.
    /// </summary>
    internal static unsafe bool HasAnchorItems(Record88* thisArg)
    {
    	int result;
    	uint begin = (uint)(*(int*)((nint)thisArg + 24 + 4));
    	if (begin == 0 || *(int*)((nint)thisArg + 24 + 8) - (int)begin >> 2 == 0)
    	{
    		result = 1;
    	}
    	else
    	{
    		result = 0;
    	}
    	// result holds 1 for the empty case, so the test is inverted here to report that items are
    	// present.
    	return (byte)((byte)result == 0 ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores left at 40 and right at 44 without checking order or sign; HasInvalidRange checks the
    /// sign.
    /// </summary>
    internal static unsafe void SetFirstRange(Record88* thisArg, int left, int right)
    {
    	*(int*)((nint)thisArg + 40) = left;
    	*(int*)((nint)thisArg + 44) = right;
    }

    internal static unsafe int GetFirstRangeLeft(Record88* thisArg)
    {
    	return *(int*)((nint)thisArg + 40);
    }

    internal static unsafe int GetFirstRangeRight(Record88* thisArg)
    {
    	return *(int*)((nint)thisArg + 44);
    }

    /// <summary>
    /// Second range: left at 48, right at 52.
    /// </summary>
    internal static unsafe void SetSecondRange(Record88* thisArg, int left, int right)
    {
    	*(int*)((nint)thisArg + 48) = left;
    	*(int*)((nint)thisArg + 52) = right;
    }

    internal static unsafe int GetSecondRangeLeft(Record88* thisArg)
    {
    	return *(int*)((nint)thisArg + 48);
    }

    internal static unsafe int GetSecondRangeRight(Record88* thisArg)
    {
    	return *(int*)((nint)thisArg + 52);
    }

    internal static unsafe void SetRecordFlags(Record88* thisArg, int flags)
    {
    	*(int*)((nint)thisArg + 56) = flags;
    }

    internal static unsafe int GetRecordFlags(Record88* thisArg)
    {
    	return *(int*)((nint)thisArg + 56);
    }

    internal static unsafe void SetRecordBuffer(Record88* thisArg, ManagedBuffer* _csym)
    {
    	AssignManagedBuffer((ManagedBuffer*)((nint)thisArg + 60), _csym);
    }

    /// <summary>
    /// Reports the first range as invalid when either end is negative, so (-1, 5) gives true and
    /// (0, 0) gives false. The second range is not checked.
    /// </summary>
    internal static unsafe bool HasInvalidRange(Record88* thisArg)
    {
    	int result;
    	if (*(int*)((nint)thisArg + 40) >= 0 && *(int*)((nint)thisArg + 44) >= 0)
    	{
    		result = 0;
    	}
    	else
    	{
    		result = 1;
    	}
    	return (byte)result != 0;
    }

    /// <summary>
    /// Moves back i pairs of 8 bytes each; a negative i moves forward.
    /// </summary>
    internal static unsafe PairCursor* RetreatPairCursor(PairCursor* thisArg, int i)
    {
    	*(int*)thisArg += i * -8;
    	return thisArg;
    }

    /// <summary>
    /// Moves back i 4-byte words.
    /// </summary>
    internal static unsafe Cx5Cursor* RetreatUintCursor(Cx5Cursor* thisArg, int i)
    {
    	*(int*)thisArg += i * -4;
    	return thisArg;
    }

    /// <summary>
    /// Forwards the insertion to InsertPairRange with a default Buffer as its extra argument.
    /// </summary>
    internal static unsafe void InsertPairs(PairVector* thisArg, Flags f, PairCursor first, PairCursor last)
    {
    	Buffer __formal = default(Buffer);
    	InsertPairRange(thisArg, f, first, last, __formal);
    }

    internal static unsafe Policy* PassPolicyPairCursor(Policy* result, PairCursor* iter)
    {
    	return result;
    }

    /// <summary>
    /// Moves forward n pairs; n &lt;&lt; 3 multiplies by the 8-byte pair size.
    /// </summary>
    internal static unsafe void AdvancePairCursor(PairCursor* thisArg, int n)
    {
    	*(int*)thisArg = *(int*)thisArg + (n << 3);
    }

    internal static unsafe void AdvancePairCursorWithPolicy(PairCursor* thisArg, int n, Policy __formal)
    {
    	*(int*)thisArg = *(int*)thisArg + (n << 3);
    }

    internal static unsafe Policy* PassPolicyPairs(Policy* result, PairCursor* iter, Binding** _inst)
    {
    	return result;
    }

    /// <summary>
    /// A State is a kind word at offset 0 followed by a frozen flag at offset 4. Initialisation
    /// starts at kind 0 and records the flag, which TouchState reads later.
    /// </summary>
    internal static unsafe State* InitState(State* thisArg, bool fFrozen)
    {
    	*(int*)thisArg = 0;
    	*(bool*)((nint)thisArg + 4) = fFrozen;
    	return thisArg;
    }

    internal static unsafe void DestroyState(State* thisArg)
    {
    }

    /// <summary>
    /// Resets the kind to 0 but keeps the frozen flag.
    /// </summary>
    internal static unsafe void ClearState(State* thisArg)
    {
    	*(int*)thisArg = 0;
    }

    /// <summary>
    /// Records a change. Kind 0 or 3 becomes 1, and kind 2 stays 2. Touching a kind-1 State moves
    /// it to 2 unless the State is frozen, in which case it stays 1. Repeated touches therefore
    /// take an unfrozen State through 0, 1, 2, and a frozen one through 0, 1, 1. Any other kind
    /// value is left as it is.
    /// </summary>
    internal static unsafe void TouchState(State* thisArg)
    {
    	switch (*(int*)thisArg)
    	{
    		case 0:
    		case 3:
    			*(int*)thisArg = 1;
    			break;
    		case 1:
    		{
    			State* num = thisArg;
    			int num2;
    			if (*(byte*)((nint)thisArg + 4) == 0)
    			{
    				num2 = 2;
    			}
    			else
    			{
    				num2 = 1;
    			}
    			*(int*)num = num2;
    			break;
    		}
    		case 2:
    			*(int*)thisArg = 2;
    			break;
    	}
    }

    /// <summary>
    /// Maps kinds 1, 2 and 3 to 3 and leaves 0 at 0. The unsigned subtraction folds both bounds
    /// into one test, so values such as 4 or a negative kind make num - 1 large and stay unchanged.
    /// </summary>
    internal static unsafe void SettleState(State* thisArg)
    {
    	int num = *(int*)thisArg;
    	if (num != 0)
    	{
    		if ((uint)(num - 1) <= 2u)
    		{
    			*(int*)thisArg = 3;
    		}
    	}
    	else
    	{
    		*(int*)thisArg = 0;
    	}
    }

    /// <summary>
    /// Exposes the raw kind word as a Kind value.
    /// </summary>
    internal static unsafe Kind GetStateKind(State* thisArg)
    {
    	return (Kind)(*(int*)thisArg);
    }

    /// <summary>
    /// Maps two bits of desiredAccess plus the parameters value to one result. If bit 1 is clear,
    /// the result is 32 whatever the other inputs are. With bits 1 and 0 both set, parameters 1
    /// gives 128 and anything else gives 64. With bit 1 set and bit 0 clear, parameters 1 gives 543
    /// and anything else gives 256. For example, desiredAccess 3 with parameters 2 returns 64.
    /// </summary>
    internal static uint MapAccessFlags(uint desiredAccess, uint parameters)
    {
        if ((desiredAccess & 2) != 0)
        {
            if ((desiredAccess & 1) != 0)
            {
                int result;
                if (parameters != 1)
                {
                    result = 64;
                }
                else
                {
                    result = 128;
                }
                Style style = (Style)result;
                return (uint)(int)style;
            }
            int result2;
            if (parameters != 1)
            {
                result2 = 256;
            }
            else
            {
                result2 = 543;
            }
            return (uint)result2;
        }
        return 32u;
    }

    /// <summary>
    /// Scans 16-byte buckets from pArray and returns the index of the first whose leading 16-bit
    /// value equals conn. The list ends at the first bucket whose int at offset 4 is zero, and that
    /// bucket is not compared. No match returns -1, as does an empty list whose first bucket
    /// already ends it. For buckets holding 5, 9 and then a terminator, conn 9 gives 1.
    /// </summary>
    internal static unsafe int FindBucketIndex(Bucket* pArray, ushort conn)
    {
    	int i = 0;
    	if (*(int*)((nint)pArray + 4) != 0)
    	{
    		Bucket* p = pArray;
    		do
    		{
    			if (*(ushort*)p == conn)
    			{
    				return i;
    			}
    			i++;
    			// Each bucket is addressed afresh from the array start, i * 16 bytes in.
    			p = (Bucket*)((nint)pArray + i * 16);
    		}
    		while (*(int*)((nint)p + 4) != 0);
    	}
    	return -1;
    }

    /// <summary>
    /// Upper 16 bits: 0x00030004 gives 3.
    /// </summary>
    internal static ushort HighWord(uint l)
    {
    	return (ushort)(l >> 16);
    }

    /// <summary>
    /// Lower 16 bits: 0x00030004 gives 4.
    /// </summary>
    internal static ushort LowWord(uint l)
    {
    	return (ushort)l;
    }

    /// <summary>
    /// Inverse of HighWord and LowWord: type goes to the upper half and retry to the lower, so 3
    /// and 4 give 0x00030004.
    /// </summary>
    internal static uint CombineWords(ushort type, ushort retry)
    {
    	return (uint)(type << 16) | retry;
    }

    /// <summary>
    /// Each of codes 0 to 6, except 3, maps to one fixed single-bit mask. Code 3 and any other code
    /// fall through: num starts at -1 and is complemented to 0 when the code is below 128. So code
    /// 3 returns 0, while code 200 returns 0xFFFFFFFF.
    /// </summary>
    internal static uint GetCodeMask(Code sCode)
    {
        switch (sCode)
        {
            case (Code)0:
                return 8192u;
            case (Code)1:
                return 2048u;
            case (Code)2:
                return 4096u;
            case (Code)3:
                break;
            case (Code)4:
                return 1024u;
            case (Code)5:
                return 16384u;
            case (Code)6:
                return 32768u;
        }
        int num = -1;
        if ((int)sCode < 128)
        {
            num = ~num;
        }
        return (uint)num;
    }

    /// <summary>
    /// Counts 28-byte records between two 32-bit addresses: start 0x1000 and end 0x1038 differ by
    /// 56, giving 2. The integer division drops a partial record.
    /// </summary>
    internal static unsafe int CountRegionRecords(Region* end, Bounds* start)
    {
    	return (int)((nint)(*(int*)end - *(int*)start) / 28);
    }

    internal static unsafe int CountBoundsRecords(Bounds* end, Bounds* start)
    {
    	return (int)((nint)(*(int*)end - *(int*)start) / 28);
    }

    /// <summary>
    /// Reads the 32-bit address stored in the Region as the current buffer.
    /// </summary>
    internal static unsafe ManagedBuffer* GetRegionBuffer(Region* thisArg)
    {
    	return (ManagedBuffer*)*(int*)thisArg;
    }

    /// <summary>
    /// Steps one 28-byte record forward, the same size CountRegionRecords divides by.
    /// </summary>
    internal static unsafe Region* AdvanceRegion(Region* thisArg)
    {
    	*(int*)thisArg = *(int*)thisArg + 28;
    	return thisArg;
    }

    /// <summary>
    /// uint.MaxValue marks primaryState as unset; any other value, including 0, counts as set.
    /// </summary>
    internal static bool IsPrimarySet()
    {
    	int result;
    	if (primaryState == uint.MaxValue)
    	{
    		result = 0;
    	}
    	else
    	{
    		result = 1;
    	}
    	return (byte)result != 0;
    }

    internal static bool IsPrimaryOne()
    {
    	return primaryState == 1;
    }

    internal static bool IsPrimaryZero()
    {
    	return primaryState == 0;
    }

    /// <summary>
    /// Uses the same unset marker for secondaryState.
    /// </summary>
    internal static bool IsSecondarySet()
    {
    	int result;
    	if (secondaryState == uint.MaxValue)
    	{
    		result = 0;
    	}
    	else
    	{
    		result = 1;
    	}
    	return (byte)result != 0;
    }

    /// <summary>
    /// True when primaryState is unset, when secondaryState is set, or when primaryState holds a
    /// value other than 0 or 1. It is false only for primaryState 0 or 1 with secondaryState unset:
    /// primary 1 with secondary MaxValue gives false, while primary 2 gives true.
    /// </summary>
    internal static bool NeedsSetup()
    {
        int result;
        if (primaryState == uint.MaxValue)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        if ((byte)result == 0)
        {
            return true;
        }
        int result2;
        if (secondaryState == uint.MaxValue)
        {
            result2 = 0;
        }
        else
        {
            result2 = 1;
        }
        if ((byte)result2 != 0)
        {
            return true;
        }
        int result3;
        if (primaryState != 1 && primaryState != 0)
        {
            result3 = 1;
        }
        else
        {
            result3 = 0;
        }
        return (byte)result3 != 0;
    }

    /// <summary>
    /// Ignores hReq and returns 0; the KeepAlive call has no effect on the result.
    /// </summary>
    internal static unsafe int KeepAliveStub(void* hReq)
    {
    	System.GC.KeepAlive(int.MaxValue);
    	return 0;
    }

    /// <summary>
    /// Initialisation is due in the default domain if it has not been initialised yet. It is also
    /// due in another domain that has not been initialised while startupPhase is still 0.
    /// </summary>
    internal static bool ShouldInitialize()
    {
        int result;
        if (IsDefaultDomain() && !defaultDomainInitialized || IsOtherDomain() && !otherDomainInitialized && startupPhase == 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return (byte)result != 0;
    }

    internal static bool GetInitFlag()
    {
    	return initializersRan;
    }

    /// <summary>
    /// Each of these resets clears one module-wide flag or mode to zero or false; none of them
    /// touches domainCount.
    /// </summary>
    internal static void ResetLoadedFlag()
    {
    	moduleLoaded = 0;
    }

    internal static void ResetExitFlag()
    {
    	exitStarted = 0;
    }

    internal static void ResetMixedFlag()
    {
    	mixedFlag = false;
    }

    internal static void ResetFirstMode()
    {
    	firstMode = (Registry.RegistryMode)0;
    }

    internal static void ResetSecondMode()
    {
    	secondMode = (Registry.RegistryMode)0;
    }

    internal static void ResetThirdMode()
    {
    	thirdMode = (Registry.RegistryMode)0;
    }

    internal static void ResetFourthMode()
    {
    	fourthMode = (Registry.RegistryMode)0;
    }

    /// <summary>
    /// Stores the failure message in the host's holder before calling the core routine, so if that
    /// call throws, Initialize reports this text.
    /// </summary>
    internal static unsafe void InitializeDefaultDomain(Host* __gcbackptr)
    {
    	SetHolderText((Holder*)__gcbackptr, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    	InitializeDefaultDomainCore();
    }

    /// <summary>
    /// Sets its own failure message, then registers OnDomainUnload as the unload handler.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(Host* __gcbackptr)
    {
    	SetHolderText((Holder*)__gcbackptr, "The C++ module failed to load during registration for the unload events.\n");
    	RegisterUnloadHandler(new System.EventHandler(OnDomainUnload));
    }

    /// <summary>
    /// Runs the per-domain exit callbacks; CleanupAfterFailure calls it after a failed load.
    /// </summary>
    internal static void RunDomainCleanup()
    {
    	RunDomainExits();
    }

    /// <summary>
    /// Runs the process-wide exit callbacks first, then clears the default-domain flag. The native
    /// side is stopped and startupPhase reset only if it had been started, and the other-domain
    /// flag is cleared last. The argument is ignored and the result is always 0.
    /// </summary>
    internal static unsafe int UninitializeDefaultDomain(void* i_fUnloadEventAlreadySignalled)
    {
    	RunProcessExits();
    	defaultDomainInitialized = false;
    	if (nativeStarted)
    	{
    		StopNative();
    		startupPhase = (Phase)0;
    		nativeStarted = false;
    	}
    	otherDomainInitialized = false;
    	return 0;
    }

    /// <summary>
    /// Runs at most once per load. It acts only while moduleLoaded is nonzero, and
    /// Interlocked.Exchange lets only the first caller that swaps exitStarted from 0 to 1 proceed.
    /// That caller lowers domainCount and runs the domain exits. If the count reached zero, it also
    /// uninitialises the last domain.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void OnDomainUnload(object Sender, System.EventArgs Args)
    {
    	if (moduleLoaded != 0 && System.Threading.Interlocked.Exchange(ref exitStarted, 1) == 0)
    	{
    		// The count is read once, through the decrement's return value, so only the caller
    		// that brings it to zero does the last-domain teardown.
    		bool flag = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
    		RunDomainExits();
    		if (flag)
    		{
    			UninitializeLastDomain();
    		}
    	}
    }

    /// <summary>
    /// After a load failure, undoes the domainCount increment made by Initialize and runs domain
    /// cleanup and last-domain teardown, as OnDomainUnload does. If the cleanup itself throws,
    /// ThrowCleanupFailure receives both the original load exception and the new one.
    /// </summary>
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void CleanupAfterFailure(Host* __gcbackptr, System.Exception ex)
    {
    	try
    	{
    		bool flag = System.Threading.Interlocked.Decrement(ref domainCount) == 0;
    		RunDomainCleanup();
    		if (flag)
    		{
    			UninitializeLastDomain();
    		}
    		return;
    	}
    	catch (System.Exception ex2)
    	{
    		ThrowCleanupFailure(ex, ex2);
    		return;
    	}
    }

    /// <summary>
    /// Counts this domain, then loads the module; any exception becomes a load failure carrying the
    /// holder's current message.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void Initialize(Host* __gcbackptr)
    {
    	bool flag = false;
    	System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
    	try
    	{
    		SetHolderText((Holder*)__gcbackptr, "The C++ module failed to load.\n");
    		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
    		// The increment sits in the finally of an empty try inside a constrained region, so it
    		// runs to completion and flag is set with it. flag then tells the catch whether the
    		// count was raised and must be undone.
    		try
    		{
    		}
    		finally
    		{
    			System.Threading.Interlocked.Increment(ref domainCount);
    			flag = true;
    		}
    		// LoadModule may replace the holder text as it proceeds, and the catch below reports
    		// whatever text is there at the moment of failure.
    		LoadModule(__gcbackptr);
    		return;
    	}
    	catch (System.Exception ex)
    	{
    		if (flag)
    		{
    			// Cleanup runs before the load failure is thrown, so the domain count is restored
    			// first; if flag is not set, nothing was counted and nothing is undone.
    			CleanupAfterFailure(__gcbackptr, ex);
    		}
    		ThrowLoadFailure(GetHolderText((Holder*)__gcbackptr), ex);
    		return;
    	}
    }

    /// <summary>
    /// Allocates the holder that stores failure messages; this must run before SetHolderText or
    /// GetHolderText.
    /// </summary>
    internal static unsafe Host* InitHost(Host* thisArg)
    {
    	AllocHolder((Holder*)thisArg);
    	return thisArg;
    }

    /// <summary>
    /// Frees the holder's handle.
    /// </summary>
    internal static unsafe void ReleaseHost(Host* thisArg)
    {
    	FreeHolder((Holder*)thisArg);
    }

    /// <summary>
    /// Allocates a GCHandle with no target and stores its value as a 32-bit int in the first four
    /// bytes; SetHolderText attaches the text later.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe Holder* AllocHolder(Holder* thisArg)
    {
    	System.IntPtr intPtr = (nint)System.Runtime.InteropServices.GCHandle.Alloc(null);
    	*(int*)thisArg = (int)intPtr;
    	return thisArg;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the stored value, so the holder no longer refers to a handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHolder(Holder* thisArg)
    {
    	System.IntPtr intPtr = new System.IntPtr(*(int*)thisArg);
    	System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
    	gCHandle.Free();
    	*(int*)thisArg = 0;
    }

    /// <summary>
    /// Points the existing handle at the new string, replacing the previous message; AllocHolder
    /// must have set up the holder first.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe Holder* SetHolderText(Holder* thisArg, string rhs)
    {
    	System.IntPtr intPtr = new System.IntPtr(*(int*)thisArg);
    	System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
    	gCHandle.Target = (object)rhs;
    	return thisArg;
    }

    /// <summary>
    /// Returns the string the handle currently targets, which is null if no text has been set.
    /// </summary>
    internal static unsafe string GetHolderText(Holder* thisArg)
    {
    	System.IntPtr intPtr = new System.IntPtr(*(int*)thisArg);
    	System.Runtime.InteropServices.GCHandle gCHandle = (System.Runtime.InteropServices.GCHandle)intPtr;
    	return (string)gCHandle.Target;
    }

    /// <summary>
    /// Adds ExitHandler to the per-domain exit list through RegisterDomainExit.
    /// </summary>
    internal static unsafe void RegisterExitHandler()
    {
    	RegisterDomainExit((delegate*<void>)(&ExitHandler));
    }

    /// <summary>
    /// Starts the native side if it is not running, then checks its state again, so false means the
    /// start attempt did not take effect.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static bool EnsureInitialized()
    {
    	if (!IsNativeStarted())
    	{
    		StartNative();
    	}
    	return IsNativeStarted();
    }

    /// <summary>
    /// Allocates 128 bytes for 32 exit-callback slots of 4 bytes each and stores the start address
    /// encoded through EncodePointer. The next pointer is set equal to the start, so the list
    /// begins empty. Returns 1 on success, and 0 without allocating when the native side could not
    /// be started.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int InitFirstExitTable()
    {
    	int result2 = 0;
    	if (EnsureInitialized())
    	{
    		System.IntPtr value = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
    		domainExitStart = (delegate*<void>*)EncodePointer(value.ToPointer());
    		domainExitNext = domainExitStart;
    		domainExitCapacity = 32u;
    		result2 = 1;
    	}
    	return result2;
    }

    /// <summary>
    /// Same setup for the process-exit list. It returns 1 whether or not the native side started,
    /// and allocates only when it did.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int InitSecondExitTable()
    {
    	if (EnsureInitialized())
    	{
    		System.IntPtr value = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
    		processExitStart = (delegate*<void>*)EncodePointer(value.ToPointer());
    		processExitNext = processExitStart;
    		processExitCapacity = 32u;
    		return 1;
    	}
    	return 1;
    }

    /// <summary>
    /// Zeroes the stored handle first, so SetBoxHandle starts from an empty box.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void InitBox(Box* thisArg, object asGCHandle)
    {
    	*(int*)thisArg = 0;
    	SetBoxHandle(thisArg, asGCHandle);
    }

    /// <summary>
    /// A zero stored handle means an empty box and returns null; otherwise the handle's target is
    /// returned as a ValueType.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.ValueType GetBoxHandle(Box* thisArg)
    {
    	uint num = (uint)(*(int*)thisArg);
    	if (num != 0)
    	{
    		System.IntPtr value = (nint)num;
    		return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(value).Target;
    	}
    	return null;
    }

    /// <summary>
    /// Returns the module that holds Locator, which ResolveFunctionPointer uses to resolve method
    /// tokens.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetLocatorModule()
    {
    	return typeof(Locator).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the 32-bit value of pInstance as a method token, resolves it in the Locator module
    /// and returns that method's native entry point.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> pInstance)
    {
    	System.ModuleHandle moduleHandle = GetLocatorModule();
    	System.RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(uint)pInstance);
    	System.IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
    	return (delegate*<void*>)functionPointer.ToPointer();
    }

    /// <summary>
    /// Increments the counter at offset 4 and returns the new value, so a counter at 0 returns 1.
    /// </summary>
    internal static unsafe int IncrementCount(Counter* _this)
    {
    	*(int*)((nint)_this + 4) = *(int*)((nint)_this + 4) + 1;
    	return *(int*)((nint)_this + 4);
    }

    /// <summary>
    /// Descriptor layout read here: a payload at offset 8, a byte at 26 and a flag byte at 27,
    /// where any nonzero value counts as set.
    /// </summary>
    internal static unsafe bool IsDescriptorFlagSet(Descriptor* thisArg)
    {
    	return *(byte*)((nint)thisArg + 27) != 0;
    }

    internal static unsafe byte GetDescriptorByte(Descriptor* thisArg)
    {
    	return *(byte*)((nint)thisArg + 26);
    }

    internal static unsafe Payload* GetDescriptorPayload(Descriptor* thisArg)
    {
    	return (Payload*)((nint)thisArg + 8);
    }

    /// <summary>
    /// Checks three slots in turn, at offsets 16, 34 and 52, each 18 bytes apart. A slot is in use
    /// when the int two bytes after its start is nonzero, and then its first byte is returned. The
    /// first slot in use wins, and 255 means none is in use.
    /// </summary>
    internal static unsafe byte GetActiveChannel(Palette* thisArg)
    {
    	if (*(int*)((nint)thisArg + 18) != 0)
    	{
    		return *(byte*)((nint)thisArg + 16);
    	}
    	if (*(int*)((nint)thisArg + 36) != 0)
    	{
    		return *(byte*)((nint)thisArg + 34);
    	}
    	if (*(int*)((nint)thisArg + 54) != 0)
    	{
    		return *(byte*)((nint)thisArg + 52);
    	}
    	return byte.MaxValue;
    }

    /// <summary>
    /// Palette views sit at fixed offsets: the Band at 8, the Range at 26 and the SmallBufferC at
    /// 44.
    /// </summary>
    internal static unsafe Band* GetPaletteBand(Palette* thisArg)
    {
    	return (Band*)((nint)thisArg + 8);
    }

    internal static unsafe Range* GetPaletteRange(Palette* thisArg)
    {
    	return (Range*)((nint)thisArg + 26);
    }

    internal static unsafe SmallBufferC* GetPaletteSmallBuffer(Palette* thisArg)
    {
    	return (SmallBufferC*)((nint)thisArg + 44);
    }

    /// <summary>
    /// Group layout: a Link at 8, a byte at 16, a Band at 26, a Range at 44 and a SmallBufferC at
    /// 62; from the Band onward, each part starts 18 bytes after the previous one.
    /// </summary>
    internal static unsafe byte GetGroupByte(Group* thisArg)
    {
    	return *(byte*)((nint)thisArg + 16);
    }

    internal static unsafe Link* GetGroupLink(Group* thisArg)
    {
    	return (Link*)((nint)thisArg + 8);
    }

    internal static unsafe Band* GetGroupBand(Group* thisArg)
    {
    	return (Band*)((nint)thisArg + 26);
    }

    internal static unsafe Range* GetGroupRange(Group* thisArg)
    {
    	return (Range*)((nint)thisArg + 44);
    }

    internal static unsafe SmallBufferC* GetGroupSmallBuffer(Group* thisArg)
    {
    	return (SmallBufferC*)((nint)thisArg + 62);
    }

    /// <summary>
    /// The record counts as empty when the int at offset 10, the start of the SmallBuffer that
    /// GetByteRecordBuffer returns, is zero.
    /// </summary>
    internal static unsafe bool IsByteRecordEmpty(ByteRecord2* thisArg)
    {
    	return *(int*)((nint)thisArg + 10) == 0;
    }

    /// <summary>
    /// Any nonzero byte at offset 9 counts as set.
    /// </summary>
    internal static unsafe bool IsByteRecordFlagSet(ByteRecord2* thisArg)
    {
    	int result;
    	if (*(byte*)((nint)thisArg + 9) == 0)
    	{
    		result = 0;
    	}
    	else
    	{
    		result = 1;
    	}
    	return (byte)result != 0;
    }

    internal static unsafe SmallBuffer* GetByteRecordBuffer(ByteRecord2* thisArg)
    {
    	return (SmallBuffer*)((nint)thisArg + 10);
    }

    /// <summary>
    /// Returns the same address as GetByteRecordBuffer.
    /// </summary>
    internal static unsafe SmallBuffer* GetByteRecordBufferConst(ByteRecord2* thisArg)
    {
    	return (SmallBuffer*)((nint)thisArg + 10);
    }

    /// <summary>
    /// The double occupies the first eight bytes, ahead of the flag byte at 9 and the buffer at 10.
    /// </summary>
    internal static unsafe double GetByteRecordValue(ByteRecord2* thisArg)
    {
    	return *(double*)thisArg;
    }
}
