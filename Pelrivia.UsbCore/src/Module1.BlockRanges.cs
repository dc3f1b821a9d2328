/*
 * Helpers that work on raw memory through pointer arithmetic. They cover small range headers whose
 * int at offset 4 is a length, cursors whose first int is an address stepped by a fixed element
 * size, and runs of fixed-size records (48, 60, 88 and 124 bytes) that are copied, shifted, filled
 * or destroyed one element at a time. Bulk moves turn a begin/end pointer pair into a byte count,
 * make one CopyMemory call and return the other end of the target region, so callers can chain the
 * results. Per-record copies share CopyRecord124, CopyByteBuffer, CopyManagedBuffer and CopyList
 * for their nested members. Several methods ignore their extra parameters and only return their
 * first pointer or a default value.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	internal static unsafe AlvRange* ReduceLength(AlvRange* @for, int @get)
	{
		*(int*)((nint)@for + 4) = *(int*)((nint)@for + 4) - @get;
		return @for;
	}

	[SpecialName]
	internal static unsafe DdxRange* CopyFrom(DdxRange* @for, DdxRange* @get)
	{
		*(int*)@for = *(int*)@get;
		*(int*)((nint)@for + 4) = *(int*)((nint)@get + 4);
		return @for;
	}

	/// <summary>
	/// Stores the pointer, cast to int, at offset 0 and the count at offset 4, so the pair reads as
	/// (start, length) in that order.
	/// </summary>
	internal static unsafe DdxRange* SetPair(DdxRange* @for, uint @get, Handle2* @int)
	{
		*(int*)@for = (int)@int;
		*(int*)((nint)@for + 4) = (int)@get;
		return @for;
	}

	/// <summary>
	/// Same in-place subtraction as ReduceLength, applied to the second int of a DdxRange.
	/// </summary>
	internal static unsafe DdxRange* ShrinkLength(DdxRange* @for, int @get)
	{
		*(int*)((nint)@for + 4) = *(int*)((nint)@for + 4) - @get;
		return @for;
	}

	/// <summary>
	/// Returns a fixed constant; the argument is not read.
	/// </summary>
	internal static unsafe uint SentinelAlpha(CursorCopier* @for)
	{
		return 29826161u;
	}

	internal static unsafe TreeNodes* ReadValueInto(TreeNodes* @for, CgyKey* @get, PairCopier* @int)
	{
		CgyKey key = *@get;
		return @for;
	}

	internal static unsafe uint SentinelBeta(PairCopier* @for)
	{
		return 178956970u;
	}

	internal static unsafe void AssignIfNotNull(C12Ref* @for, TreeNodes.Node** @get, TreeNodes.Node** @int)
	{
		if (@get != null)
		{
			*@get = *@int;
		}
	}

	/// <summary>
	/// A cursor's first int holds its address, so advancing by n adds n*48 bytes: n = 2 moves
	/// 0x1000 to 0x1060. A negative n moves it back.
	/// </summary>
	internal static unsafe Cx4Cursor* AdvanceBy48(Cx4Cursor* @for, int @get)
	{
		*(int*)@for = *(int*)@for + @get * 48;
		return @for;
	}

	/// <summary>
	/// Shifting left by 3 multiplies by 8, so n = 5 adds 40 bytes to the stored address.
	/// </summary>
	internal static unsafe PairCursor* AdvanceBy8(PairCursor* @for, int @get)
	{
		*(int*)@for = *(int*)@for + (@get << 3);
		return @for;
	}

	/// <summary>
	/// Shifting left by 2 multiplies by 4, giving a 4-byte stride.
	/// </summary>
	internal static unsafe Cx5Cursor* AdvanceBy4(Cx5Cursor* @for, int @get)
	{
		*(int*)@for = *(int*)@for + (@get << 2);
		return @for;
	}

	/// <summary>
	/// Stride of one byte: the count is added unscaled.
	/// </summary>
	internal static unsafe ByteCursor* AdvanceBytes(ByteCursor* @for, int @get)
	{
		*(int*)@for = *(int*)@for + @get;
		return @for;
	}

	/// <summary>
	/// Stride of 60 bytes per step; n = 3 adds 180.
	/// </summary>
	internal static unsafe A96Cursor* AdvanceBy60(A96Cursor* @for, int @get)
	{
		*(int*)@for = *(int*)@for + @get * 60;
		return @for;
	}

	/// <summary>
	/// Stride of 124 bytes, the same record size that the ScratchBlock loops below step by.
	/// </summary>
	internal static unsafe AxpCursor* AdvanceBy124(AxpCursor* @for, int @get)
	{
		*(int*)@for = *(int*)@for + @get * 124;
		return @for;
	}

	/// <summary>
	/// Two cursors are equal when their stored addresses match; the result is marshalled as a
	/// single byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualFirstInt(AxpCursor* @for, AxpCursor* @get)
	{
		return *(int*)@for == *(int*)@get;
	}

	internal static unsafe AlvRange* GrowLength(AlvRange* @for, int @get)
	{
		*(int*)((nint)@for + 4) = *(int*)((nint)@for + 4) + @get;
		return @for;
	}

	internal static unsafe DdxRange* GrowSecond(DdxRange* @for, int @get)
	{
		*(int*)((nint)@for + 4) = *(int*)((nint)@for + 4) + @get;
		return @for;
	}

	internal static unsafe Passthrough* Passthrough(Passthrough* @for, CgyKey @get)
	{
		return @for;
	}

	/// <summary>
	/// Forwards to InitRangeWithScratch with a default-initialised Scratch.
	/// </summary>
	internal static unsafe void InitRange(ByteBuffer* @for, byte* @get, byte* @int)
	{
		Scratch @default = default(Scratch);
		InitRangeWithScratch(@for, @get, @int, @default);
	}

	internal static unsafe Record88* CopyRange88(Record88* @for, Record88* @get, Record88* @int)
	{
		Record88* src = @int;
		Record88* ptr = @for;
		if (ptr != @get)
		{
			do
			{
				CopyRecord(src, ptr);
				src = (Record88*)((nint)src + 88);
				ptr = (Record88*)((nint)ptr + 88);
			}
			while (ptr != @get);
		}
		return src;
	}

	internal static unsafe byte* MoveBytesForward(byte* @for, byte* @get, byte* @int)
	{
		int num = (int)((nint)@get - (nint)@for);
		nint result = num + (nint)@int;
		if (num > 0)
		{
			CopyMemory(@int, (uint)num, @for, (uint)num);
		}
		return (byte*)result;
	}

	internal static unsafe byte* MoveBytesBackward(ByteBuffer* @for, byte* @get, byte* @int, byte* @default)
	{
		uint num = (uint)(int)((nint)@int - (nint)@get);
		nint result = (int)num + (nint)@default;
		if (num != 0)
		{
			CopyMemory(@default, num, @get, num);
		}
		return (byte*)result;
	}

	/// <summary>
	/// Forwards to CopyCursorRange, reinterpreting the context pointer as a StackCopier.
	/// </summary>
	internal static unsafe ScratchBlock* MoveElements124(Context3* @for, CofCursor @get, CofCursor @int, ScratchBlock* @default)
	{
		return CopyCursorRange(@get, @int, @default, (StackCopier*)@for);
	}

	internal static unsafe void FillWords(uint* @for, uint @get, uint* @int, SetCopier* @default)
	{
		uint* ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe void FillBytes(byte* @for, uint @get, byte* @int, KeyCopier* @default)
	{
		byte* ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe void DestroyRange124(ScratchBlock* @for, ScratchBlock* @get, StackCopier* @int)
	{
		ScratchBlock* ptr = @for;
		if (ptr != @get)
		{
			do
			{
				DestroyScratchBlock(ptr);
				ptr = (ScratchBlock*)((nint)ptr + 124);
			}
			while (ptr != @get);
		}
	}

	internal static unsafe uint* MoveWordsBackward(Anchor* @for, uint* @get, uint* @int, uint* @default)
	{
		int num = (int)((nint)@int - (nint)@get >> 2);
		int num2 = num * 4;
		nint result = num2 + (nint)@default;
		if (num != 0)
		{
			CopyMemory(@default, (uint)num2, @get, (uint)num2);
		}
		return (uint*)result;
	}

	internal static unsafe void CopyWords(uint* @for, uint* @get, uint* @int)
	{
		uint* ptr = @for;
		if (ptr != @get)
		{
			do
			{
				*ptr = *@int;
				ptr++;
			}
			while (ptr != @get);
		}
	}

	internal static unsafe uint* MoveWordsForward(uint* @for, uint* @get, uint* @int)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		uint* ptr = (uint*)((nint)@int - num2);
		if (num > 0)
		{
			CopyMemory(ptr, (uint)num2, @for, (uint)num2);
		}
		return ptr;
	}

	internal static unsafe byte* MoveBytesReverse(ByteBuffer* @for, byte* @get, byte* @int, byte* @default)
	{
		uint num = (uint)(int)((nint)@int - (nint)@get);
		nint result = (int)num + (nint)@default;
		if (num != 0)
		{
			CopyMemory(@default, num, @get, num);
		}
		return (byte*)result;
	}

	internal static unsafe void CopyBytes(byte* @for, byte* @get, byte* @int)
	{
		byte* ptr = @for;
		if (ptr != @get)
		{
			do
			{
				*ptr = *@int;
				ptr++;
			}
			while (ptr != @get);
		}
	}

	internal static unsafe byte* MoveBytesTail(byte* @for, byte* @get, byte* @int)
	{
		int num = (int)((nint)@get - (nint)@for);
		byte* ptr = (byte*)((nint)@int - num);
		if (num > 0)
		{
			CopyMemory(ptr, (uint)num, @for, (uint)num);
		}
		return ptr;
	}

	/// <summary>
	/// Forwards unchanged to CopyRecords48Forward.
	/// </summary>
	internal static unsafe void CopyRecords48(StateRecord* @for, StateRecord* @get, StateRecord* @int)
	{
		CopyRecords48Forward(@for, @get, @int);
	}

	/// <summary>
	/// Passes the range and the MapCopier to DestroyTableRange with a default DefaultValue2.
	/// </summary>
	internal static unsafe void CopyTable60(TableBlock* @for, TableBlock* @get, MapCopier* @int)
	{
		DefaultValue2 @default = default(DefaultValue2);
		DefaultValue2 default2 = @default;
		DestroyTableRange(@for, @get, @int, default2);
	}

	internal static unsafe void CopyTableBackward(TableBlock* @for, TableBlock* @get, TableBlock* @int)
	{
		TableBlock* ptr = @for;
		if (ptr != @get)
		{
			// The source never moves, so the addresses of its two buffer fields are computed once
			// before the loop.
			TableBlock* ptr2 = (TableBlock*)((nint)@int + 4);
			TableBlock* ptr3 = (TableBlock*)((nint)@int + 32);
			do
			{
				*(int*)ptr = *(int*)@int;
				TableBlock* ptr4 = (TableBlock*)((nint)ptr + 32);
				CopyManagedBuffer((ManagedBuffer*)((nint)ptr4 - 28), (ManagedBuffer*)ptr2);
				CopyManagedBuffer((ManagedBuffer*)ptr4, (ManagedBuffer*)ptr3);
				ptr = (TableBlock*)((nint)ptr + 60);
			}
			while (ptr != @get);
		}
	}

	internal static unsafe TrackedItem** MoveHandlesBackward(TrackedItem** @for, TrackedItem** @get, TrackedItem** @int, AhsBlockList* @default)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		nint result = num2 + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, (uint)num2, @for, (uint)num2);
		}
		return (TrackedItem**)result;
	}

	internal static unsafe void FillHandles(TrackedItem** @for, uint @get, TrackedItem** @int, AhsBlockList* @default)
	{
		TrackedItem** ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	/// <summary>
	/// Accepts a handle range and does nothing with it.
	/// </summary>
	internal static unsafe void NoOpHandles(TrackedItem** @for, TrackedItem** @get, AhsBlockList* @int)
	{
	}

	/// <summary>
	/// Constructs the item in place only when the target is non-null. The flag is set after
	/// ConstructItem returns, so the finally block calls NoOp only when construction throws, and
	/// the exception still propagates.
	/// </summary>
	internal static unsafe void SafeInit(TrackedItem* @for, TrackedItem* @get)
	{
		TrackedItem* ptr;
		void* ptr2 = (ptr = @for);
		bool flag = false;
		try
		{
			if (@for == null)
			{
				flag = true;
			}
			else
			{
				ConstructItem(@for, @get);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				NoOp(ptr, ptr2);
			}
		}
	}

	/// <summary>
	/// Runs DestroyItem only; the item's memory is not freed here, unlike ReleaseIfFlagged.
	/// </summary>
	internal static unsafe void ReleaseHandle(TrackedItem* @for)
	{
		DestroyItem(@for);
	}

	internal static unsafe void NoOpReleaseHandles(TrackedItem** @for)
	{
	}

	/// <summary>
	/// Clears the ChunkVector at byte offset 16 of the node (12 + 4); the node's own memory is left
	/// in place.
	/// </summary>
	internal static unsafe void ReleaseNode(TreeNodes.Node* @for)
	{
		byte* ptr = (byte*)@for + 12;
		ClearVector((ChunkVector*)(ptr + 4));
	}

	/// <summary>
	/// Takes a node holder and does nothing with it.
	/// </summary>
	internal static unsafe void EmptyItemHolder(TreeNodes.Node** @for)
	{
	}

	internal static unsafe ScratchBlock* MoveRecords124Forward(ScratchBlock* @for, ScratchBlock* @get, ScratchBlock* @int)
	{
		ScratchBlock* ptr = @int;
		ScratchBlock* ptr2 = @for;
		if (ptr2 != @get)
		{
			do
			{
				CopyRecord124(ptr, ptr2);
				ptr = (ScratchBlock*)((nint)ptr + 124);
				ptr2 = (ScratchBlock*)((nint)ptr2 + 124);
			}
			while (ptr2 != @get);
		}
		return ptr;
	}

	internal static unsafe void DestroyRecords(ScratchBlock* @for, ScratchBlock* @get, ScratchBlock* @int)
	{
		ScratchBlock* ptr = @for;
		if (ptr != @get)
		{
			do
			{
				CopyRecord124(ptr, @int);
				ptr = (ScratchBlock*)((nint)ptr + 124);
			}
			while (ptr != @get);
		}
	}

	internal static unsafe ScratchBlock* MoveRecords124Backward(ScratchBlock* @for, ScratchBlock* @get, ScratchBlock* @int)
	{
		ScratchBlock* num = @int;
		ScratchBlock* ptr = @get;
		if (ptr != @for)
		{
			do
			{
				ptr = (ScratchBlock*)((nint)ptr - 124);
				num = (ScratchBlock*)((nint)num - 124);
				CopyRecord124(num, ptr);
			}
			while (ptr != @for);
		}
		return num;
	}

	/// <summary>
	/// Returns the tracker unchanged; the copier is ignored.
	/// </summary>
	internal static unsafe AhsBlockList* IdentityTracker(AhsBlockList* @for, CursorCopier* @get)
	{
		return @for;
	}

	internal static unsafe C12Ref* IdentitySlot(C12Ref* @for, PairCopier* @get)
	{
		return @for;
	}

	internal static unsafe CrjNode* IdentityCrj(CrjNode* @for, PairCopier* @get)
	{
		return @for;
	}

	internal static unsafe void CopyIfNotNull(TreeNodes.Node** @for, TreeNodes.Node** @get)
	{
		if (@for != null)
		{
			*@for = *@get;
		}
	}

	internal static unsafe void* ReleaseIfFlagged(TrackedItem* @for, uint @get)
	{
		DestroyItem(@for);
		if ((@get & 1) != 0)
		{
			FreeMemory(@for);
		}
		return @for;
	}

	internal static unsafe void* FreeSlot(TreeNodes.Node* @for, uint @get)
	{
		byte* ptr = (byte*)@for + 12;
		ClearVector((ChunkVector*)(ptr + 4));
		if ((@get & 1) != 0)
		{
			FreeMemory(@for);
		}
		return @for;
	}

	/// <summary>
	/// Same body as ReleaseNode: clears the ChunkVector at offset 16 and frees nothing.
	/// </summary>
	internal static unsafe void ReleaseNodeTail(TreeNodes.Node* @for)
	{
		byte* ptr = (byte*)@for + 12;
		ClearVector((ChunkVector*)(ptr + 4));
	}

	internal static unsafe Policy* PassCep(Policy* @for, byte** @get)
	{
		return @for;
	}

	/// <summary>
	/// Same pairwise 88-byte walk as CopyRange88; the three trailing value parameters are not used.
	/// </summary>
	internal static unsafe Record88* CopyRange88Ext(Record88* @for, Record88* @get, Record88* @int, Policy @default, DefaultValue2 @new, Flag @not)
	{
		if (@for != @get)
		{
			do
			{
				CopyRecord(@int, @for);
				@int = (Record88*)((nint)@int + 88);
				@for = (Record88*)((nint)@for + 88);
			}
			while (@for != @get);
		}
		return @int;
	}

	internal static unsafe Policy* PassCepBytes(Policy* @for, byte** @get, byte** @int)
	{
		return @for;
	}

	/// <summary>
	/// Same as MoveBytesForward; the extra parameters are ignored.
	/// </summary>
	internal static unsafe byte* MoveBytesForwardExt(byte* @for, byte* @get, byte* @int, Policy @default, ByteTag @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for);
		nint result = num + (nint)@int;
		if (num > 0)
		{
			CopyMemory(@int, (uint)num, @for, (uint)num);
		}
		return (byte*)result;
	}

	internal static unsafe byte* MoveBytesTailForward(byte* @for, byte* @get, byte* @int, KeyCopier* @default)
	{
		uint num = (uint)(int)((nint)@get - (nint)@for);
		nint result = (int)num + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, num, @for, num);
		}
		return (byte*)result;
	}

	/// <summary>
	/// Same fill loop as FillWords; the tag and flag are unused.
	/// </summary>
	internal static unsafe void FillWordsExt(uint* @for, uint @get, uint* @int, SetCopier* @default, ByteTag @new, Flag @not)
	{
		uint* ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe void FillBytesExt(byte* @for, uint @get, byte* @int, KeyCopier* @default, ByteTag @new, Flag @not)
	{
		byte* ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	/// <summary>
	/// Returns a default DefaultValue2 without reading either pointer.
	/// </summary>
	internal static unsafe DefaultValue2 MakeTableHandle(TableBlock** @for, TableBlock** @get)
	{
		DefaultValue2 result = default(DefaultValue2);
		return result;
	}

	internal static unsafe DefaultValue2 MakeRecordHandle(ScratchBlock** @for, ScratchBlock** @get)
	{
		DefaultValue2 result = default(DefaultValue2);
		return result;
	}

	internal static unsafe void DestroyRange124Ext(ScratchBlock* @for, ScratchBlock* @get, StackCopier* @int, DefaultValue2 @default)
	{
		if (@for != @get)
		{
			do
			{
				DestroyScratchBlock(@for);
				@for = (ScratchBlock*)((nint)@for + 124);
			}
			while (@for != @get);
		}
	}

	internal static unsafe DefaultValue MakeDefault(Binding** @for)
	{
		DefaultValue result = default(DefaultValue);
		return result;
	}

	/// <summary>
	/// Word-count version of MoveBytesTailForward: the span is rounded down to whole words and the
	/// end of the target is returned.
	/// </summary>
	internal static unsafe uint* MoveWordsTail(uint* @for, uint* @get, uint* @int, SetCopier* @default)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		nint result = num2 + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, (uint)num2, @for, (uint)num2);
		}
		return (uint*)result;
	}

	internal static unsafe void CopyWordsForward(uint* @for, uint* @get, uint* @int)
	{
		uint* ptr = @get;
		if (ptr != @for)
		{
			do
			{
				*@for = *@int;
				@for++;
			}
			while (@for != ptr);
		}
	}

	internal static unsafe DefaultValue MakeDefaultWord(uint** @for)
	{
		DefaultValue result = default(DefaultValue);
		return result;
	}

	internal static unsafe uint* MoveWordsTailExt(uint* @for, uint* @get, uint* @int, Policy @default, DefaultValue @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		uint* ptr = (uint*)((nint)@int - num2);
		if (num > 0)
		{
			CopyMemory(ptr, (uint)num2, @for, (uint)num2);
		}
		return ptr;
	}

	internal static unsafe byte* MoveBytesOffset(byte* @for, byte* @get, byte* @int, KeyCopier* @default)
	{
		uint num = (uint)(int)((nint)@get - (nint)@for);
		nint result = (int)num + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, num, @for, num);
		}
		return (byte*)result;
	}

	internal static unsafe void CopyBytesForward(byte* @for, byte* @get, byte* @int)
	{
		byte* ptr = @get;
		if (ptr != @for)
		{
			do
			{
				*@for = *@int;
				@for++;
			}
			while (@for != ptr);
		}
	}

	internal static unsafe DefaultValue MakeDefaultByte(byte** @for)
	{
		DefaultValue result = default(DefaultValue);
		return result;
	}

	internal static unsafe byte* MoveBytesTailExt(byte* @for, byte* @get, byte* @int, Policy @default, DefaultValue @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for);
		byte* ptr = (byte*)((nint)@int - num);
		if (num > 0)
		{
			CopyMemory(ptr, (uint)num, @for, (uint)num);
		}
		return ptr;
	}

	internal static unsafe void CopyRecords48Forward(StateRecord* @for, StateRecord* @get, StateRecord* @int)
	{
		if (@for == @get)
		{
			return;
		}
		StateRecord* ptr = (StateRecord*)((nint)@int + 4);
		StateRecord* ptr2 = (StateRecord*)((nint)@int + 8);
		StateRecord* ptr3 = (StateRecord*)((nint)@int + 12);
		StateRecord* ptr4 = (StateRecord*)((nint)@int + 16);
		StateRecord* ptr5 = (StateRecord*)((nint)@int + 32);
		do
		{
			*(int*)@for = *(int*)@int;
			*(int*)((nint)@for + 4) = *(int*)ptr;
			*(int*)((nint)@for + 8) = *(int*)ptr2;
			*(int*)((nint)@for + 12) = *(int*)ptr3;
			CopyByteBuffer((ByteBuffer*)((nint)@for + 16), (ByteBuffer*)ptr4);
			CopyByteBuffer((ByteBuffer*)((nint)@for + 32), (ByteBuffer*)ptr5);
			@for = (StateRecord*)((nint)@for + 48);
		}
		while (@for != @get);
	}

	internal static unsafe Policy* PassCepRecords(Policy* @for, StateRecord** @get, StateRecord** @int)
	{
		return @for;
	}

	internal static unsafe DefaultValue MakeDefaultRecord(StateRecord** @for)
	{
		DefaultValue result = default(DefaultValue);
		return result;
	}

	internal static unsafe void CopyTableForward(TableBlock* @for, TableBlock* @get, TableBlock* @int)
	{
		if (@for != @get)
		{
			TableBlock* ptr = (TableBlock*)((nint)@int + 4);
			TableBlock* ptr2 = (TableBlock*)((nint)@int + 32);
			do
			{
				*(int*)@for = *(int*)@int;
				CopyManagedBuffer((ManagedBuffer*)((nint)@for + 4), (ManagedBuffer*)ptr);
				CopyManagedBuffer((ManagedBuffer*)((nint)@for + 32), (ManagedBuffer*)ptr2);
				@for = (TableBlock*)((nint)@for + 60);
			}
			while (@for != @get);
		}
	}

	internal static unsafe Policy* PassCepTables(Policy* @for, TableBlock** @get, TableBlock** @int)
	{
		return @for;
	}

	internal static unsafe DefaultValue MakeDefaultTable(TableBlock** @for)
	{
		DefaultValue result = default(DefaultValue);
		return result;
	}

	internal static unsafe TableBlock* MoveTablesBackwardExt(TableBlock* @for, TableBlock* @get, TableBlock* @int, Policy @default, DefaultValue @new, Flag @not)
	{
		TableBlock* result = @int;
		TableBlock* ptr = @get;
		if (@for != @get)
		{
			// The source and target cursors move together, so the distance num stays fixed and
			// result + num always equals ptr. The offset-4 buffer therefore comes from the
			// matching source entry.
			int num = (int)((nint)@get - (nint)@int);
			do
			{
				ptr = (TableBlock*)((nint)ptr - 60);
				result = (TableBlock*)((nint)result - 60);
				*(int*)result = *(int*)ptr;
				CopyManagedBuffer((ManagedBuffer*)((nint)result + 4), (ManagedBuffer*)((nint)result + num + 4));
				CopyManagedBuffer((ManagedBuffer*)((nint)result + 32), (ManagedBuffer*)((nint)ptr + 32));
			}
			while (ptr != @for);
		}
		return result;
	}

	internal static unsafe ByteTag MakeHandleSlot(TrackedItem*** @for, TrackedItem*** @get)
	{
		ByteTag result = default(ByteTag);
		return result;
	}

	/// <summary>
	/// Same as MoveHandlesBackward; the tag and flag are ignored.
	/// </summary>
	internal static unsafe TrackedItem** MoveHandlesBackwardExt(TrackedItem** @for, TrackedItem** @get, TrackedItem** @int, AhsBlockList* @default, ByteTag @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		nint result = num2 + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, (uint)num2, @for, (uint)num2);
		}
		return (TrackedItem**)result;
	}

	internal static unsafe void FillHandlesExt(TrackedItem** @for, uint @get, TrackedItem** @int, AhsBlockList* @default, ByteTag @new, Flag @not)
	{
		TrackedItem** ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe void NoOpHandlesExt(TrackedItem** @for, TrackedItem** @get, AhsBlockList* @int, ByteTag @default)
	{
	}

	internal static unsafe Policy* PassCepRecordsA(Policy* @for, ScratchBlock** @get, ScratchBlock** @int)
	{
		return @for;
	}

	internal static unsafe ScratchBlock* MoveRecordsForwardExt(ScratchBlock* src, ScratchBlock* @get, ScratchBlock* ptr, Policy @default, DefaultValue2 @new, Flag @not)
	{
		if (src != @get)
		{
			do
			{
				CopyRecord124(ptr, src);
				ptr = (ScratchBlock*)((nint)ptr + 124);
				src = (ScratchBlock*)((nint)src + 124);
			}
			while (src != @get);
		}
		return ptr;
	}

	internal static unsafe void CopyRecordsForward(ScratchBlock* @for, ScratchBlock* @get, ScratchBlock* @int)
	{
		ScratchBlock* ptr = @for;
		if (ptr != @get)
		{
			do
			{
				CopyRecord124(ptr, @int);
				ptr = (ScratchBlock*)((nint)ptr + 124);
			}
			while (ptr != @get);
		}
	}

	internal static unsafe DefaultValue MakeDefaultRecordPtr(ScratchBlock** @for)
	{
		DefaultValue result = default(DefaultValue);
		return result;
	}

	internal static unsafe ScratchBlock* MoveRecordsBackwardExt(ScratchBlock* @for, ScratchBlock* @get, ScratchBlock* @int, Policy @default, DefaultValue @new, Flag @not)
	{
		ScratchBlock* num = @int;
		ScratchBlock* ptr = @get;
		if (@for != @get)
		{
			do
			{
				ptr = (ScratchBlock*)((nint)ptr - 124);
				num = (ScratchBlock*)((nint)num - 124);
				CopyRecord124(num, ptr);
			}
			while (ptr != @for);
		}
		return num;
	}

	/// <summary>
	/// Copies one 60-byte table entry: the int at offset 0, then the managed buffers at offsets 4
	/// and 32.
	/// </summary>
	internal static unsafe TableBlock* CopyTableEntry(TableBlock* @for, TableBlock* @get)
	{
		*(int*)@for = *(int*)@get;
		CopyManagedBuffer((ManagedBuffer*)((nint)@for + 4), (ManagedBuffer*)((nint)@get + 4));
		CopyManagedBuffer((ManagedBuffer*)((nint)@for + 32), (ManagedBuffer*)((nint)@get + 32));
		return @for;
	}

	/// <summary>
	/// Record layout: four ints at offsets 0 to 12, ByteBuffers at 16 and 32, an int at 48, managed
	/// buffers at 52 and 80, and a TableVector at 108. The first 48 bytes match what
	/// CopyRecords48Forward copies.
	/// </summary>
	internal static unsafe ScratchBlock* CopyRecord124(ScratchBlock* @for, ScratchBlock* @get)
	{
		*(int*)@for = *(int*)@get;
		*(int*)((nint)@for + 4) = *(int*)((nint)@get + 4);
		*(int*)((nint)@for + 8) = *(int*)((nint)@get + 8);
		*(int*)((nint)@for + 12) = *(int*)((nint)@get + 12);
		CopyByteBuffer((ByteBuffer*)((nint)@for + 16), (ByteBuffer*)((nint)@get + 16));
		CopyByteBuffer((ByteBuffer*)((nint)@for + 32), (ByteBuffer*)((nint)@get + 32));
		*(int*)((nint)@for + 48) = *(int*)((nint)@get + 48);
		CopyManagedBuffer((ManagedBuffer*)((nint)@for + 52), (ManagedBuffer*)((nint)@get + 52));
		CopyManagedBuffer((ManagedBuffer*)((nint)@for + 80), (ManagedBuffer*)((nint)@get + 80));
		CopyList((TableVector*)((nint)@for + 108), (TableVector*)((nint)@get + 108));
		return @for;
	}

	internal static unsafe Wrapper* CopyHandle(Wrapper* @for, Wrapper* @get)
	{
		CopyManagedBuffer((ManagedBuffer*)@for, (ManagedBuffer*)@get);
		return @for;
	}

	/// <summary>
	/// Assigns one vector of 60-byte TableBlocks to another. Each vector holds its begin pointer at
	/// offset 4, its end at offset 8 and its capacity end at offset 12. A null begin counts as zero
	/// entries, and copying a vector onto itself returns at once.
	/// </summary>
	internal static unsafe TableVector* CopyList(TableVector* @for, TableVector* @get)
	{
		if (@for != @get)
		{
			uint* num = (uint*)((nint)@get + 4);
			uint num2 = *num;
			// Element count is (end - begin) / 60; a span of 180 bytes gives 3 entries.
			int num3 = ((num2 != 0) ? ((*(int*)((nint)@get + 8) - (int)num2) / 60) : 0);
			if (num3 != 0)
			{
				int num4 = num3;
				uint* num5 = (uint*)((nint)@for + 4);
				int num6 = ((!(*num5 == 0)) ? ((*(int*)((nint)@for + 8) - (int)*num5) / 60) : 0);
				// The source fits within the destination's current entries: overwrite the front,
				// destroy the leftover tail, then set the end to begin + count*60.
				if (num4 <= num6)
				{
					DefaultValue2 @default = default(DefaultValue2);
					DestroyTableRange(CopyTablesInto((TableBlock*)num2, (TableBlock*)(*(int*)((nint)@get + 8)), (TableBlock*)(*num5)), (TableBlock*)(*(int*)((nint)@for + 8)), (MapCopier*)@for, @default);
					uint* num7 = (uint*)((nint)@get + 4);
					int num8 = ((!(*num7 == 0)) ? ((*(int*)((nint)@get + 8) - (int)*num7) / 60) : 0);
					*(int*)((nint)@for + 8) = num8 * 60 + *(int*)((nint)@for + 4);
				}
				else
				{
					int num9 = num3;
					uint* num10 = (uint*)((nint)@for + 4);
					int num11 = ((!(*num10 == 0)) ? ((*(int*)((nint)@for + 12) - (int)*num10) / 60) : 0);
					// The source fits within capacity but exceeds the current entries. For
					// example, with 3 source entries and 2 of 4 destination slots in use, the test
					// 3 <= 4 passes: the existing slots are overwritten and the rest are
					// constructed at the old end.
					if (num9 <= num11)
					{
						uint num12 = GetTableCount(@for) * 60 + num2;
						CopyTablesInto((TableBlock*)num2, (TableBlock*)num12, (TableBlock*)(*num10));
						*(int*)((nint)@for + 8) = (int)ConstructTableRange(@for, (TableBlock*)num12, (TableBlock*)(*(int*)((nint)@get + 8)), (TableBlock*)(*(int*)((nint)@for + 8)));
					}
					else
					{
						// Otherwise the old entries are destroyed and their storage freed before
						// new storage is allocated for the source count.
						if (*num10 != 0)
						{
							DefaultValue2 @default = default(DefaultValue2);
							DestroyTableRange((TableBlock*)(*num10), (TableBlock*)(*(int*)((nint)@for + 8)), (MapCopier*)@for, @default);
							FreeMemory((void*)(nint)(*(int*)((nint)@for + 4)));
						}
						// The entries are constructed, and the end updated, only when
						// AllocateTables reports success.
						if (AllocateTables(@for, GetTableCount(@get)))
						{
							*(int*)((nint)@for + 8) = (int)ConstructTableRange(@for, (TableBlock*)(*(int*)((nint)@get + 4)), (TableBlock*)(*(int*)((nint)@get + 8)), (TableBlock*)(*(int*)((nint)@for + 4)));
						}
					}
				}
			}
			else
			{
				// An empty source clears the destination instead of copying.
				ClearTable(@for);
			}
		}
		return @for;
	}

	/// <summary>
	/// Forwards the range to ApplyTableRange; the copier argument is not used.
	/// </summary>
	internal static unsafe void CopyTableRange(MapCopier* @for, TableBlock* @get, TableBlock* @int)
	{
		ApplyTableRange(@get, @int);
	}

	/// <summary>
	/// Same guard as SafeInit: ScratchBlock.CopyTo runs only for a non-null target, and NoOp runs
	/// in the finally block only if that call throws.
	/// </summary>
	internal static unsafe void AssignRecordsSafe(StackCopier* @for, ScratchBlock* @get, ScratchBlock* @int)
	{
		ScratchBlock* ptr;
		void* ptr2 = (void*)@get;
		ptr = @get;
		bool flag = false;
		try
		{
			if (@get == null)
			{
				flag = true;
			}
			else
			{
				ScratchBlock.CopyTo(@get, @int);
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				NoOp(ptr, ptr2);
			}
		}
	}

	internal static unsafe void DestroyRecord(StackCopier* @for, ScratchBlock* @get)
	{
		DestroyScratchBlock(@get);
	}

	/// <summary>
	/// Inverse of EqualA96: true when the stored addresses differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NotEqualA96(A96Cursor* @for, A96Cursor* @get)
	{
		return (byte)((*(int*)@for != *(int*)@get) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualA96(A96Cursor* @for, A96Cursor* @get)
	{
		return *(int*)@for == *(int*)@get;
	}

	/// <summary>
	/// Forwards to MoveBytesWithBuffer with a default-initialised Buffer.
	/// </summary>
	internal static unsafe void MoveBytesWithSource(ByteBuffer* @for, AtqCursor @get, byte* @int, byte* @default)
	{
		Buffer default2 = default(Buffer);
		MoveBytesWithBuffer(@for, @get, @int, @default, default2);
	}

	internal static unsafe byte* MoveBytesTailBvo(byte* @for, byte* @get, byte* @int, KeyCopier* @default, ByteTag @new, Flag @not)
	{
		uint num = (uint)(int)((nint)@get - (nint)@for);
		nint result = (int)num + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, num, @for, num);
		}
		return (byte*)result;
	}

	internal static unsafe void FillWordsPlain(uint* @for, uint @get, uint* @int)
	{
		uint* ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe void FillBytesPlain(byte* @for, uint @get, byte* @int)
	{
		byte* ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe DefaultValue2 MakeTableFromA96(A96Cursor* @for, TableBlock** @get)
	{
		DefaultValue2 result = default(DefaultValue2);
		return result;
	}

	/// <summary>
	/// Same word copy as MoveWordsTail, returning the end of the target.
	/// </summary>
	internal static unsafe uint* MoveWordsTailAog(uint* @for, uint* @get, uint* @int, SetCopier* @default, DefaultValue @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		nint result = num2 + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, (uint)num2, @for, (uint)num2);
		}
		return (uint*)result;
	}

	internal static unsafe uint* MoveWordsTailBvo(uint* @for, uint* @get, uint* @int, Policy @default, ByteTag @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for >> 2);
		int num2 = num * 4;
		uint* ptr = (uint*)((nint)@int - num2);
		if (num > 0)
		{
			CopyMemory(ptr, (uint)num2, @for, (uint)num2);
		}
		return ptr;
	}

	internal static unsafe DefaultValue2 MakeRangeHandle(RangeSource* @for, Record88** @get)
	{
		DefaultValue2 result = default(DefaultValue2);
		return result;
	}

	internal static unsafe byte* MoveBytesTailAog(byte* @for, byte* @get, byte* @int, KeyCopier* @default, DefaultValue @new, Flag @not)
	{
		uint num = (uint)(int)((nint)@get - (nint)@for);
		nint result = (int)num + (nint)@int;
		if (num != 0)
		{
			CopyMemory(@int, num, @for, num);
		}
		return (byte*)result;
	}

	internal static unsafe byte* MoveBytesReverseBvo(byte* @for, byte* @get, byte* @int, Policy @default, ByteTag @new, Flag @not)
	{
		int num = (int)((nint)@get - (nint)@for);
		byte* ptr = (byte*)((nint)@int - num);
		if (num > 0)
		{
			CopyMemory(ptr, (uint)num, @for, (uint)num);
		}
		return ptr;
	}

	internal static unsafe StateRecord* MoveRecords48Backward(StateRecord* @for, StateRecord* @get, StateRecord* @int, Policy @default, DefaultValue2 @new, Flag @not)
	{
		if (@for != @get)
		{
			do
			{
				@get = (StateRecord*)((nint)@get - 48);
				@int = (StateRecord*)((nint)@int - 48);
				*(int*)@int = *(int*)@get;
				*(int*)((nint)@int + 4) = *(int*)((nint)@get + 4);
				*(int*)((nint)@int + 8) = *(int*)((nint)@get + 8);
				*(int*)((nint)@int + 12) = *(int*)((nint)@get + 12);
				CopyByteBuffer((ByteBuffer*)((nint)@int + 16), (ByteBuffer*)((nint)@get + 16));
				CopyByteBuffer((ByteBuffer*)((nint)@int + 32), (ByteBuffer*)((nint)@get + 32));
			}
			while (@get != @for);
		}
		return @int;
	}

	/// <summary>
	/// 60-byte version of the backward move: each entry's int and two managed buffers are copied,
	/// last entry first, and the target start is returned.
	/// </summary>
	internal static unsafe TableBlock* MoveTablesBackwardCep(TableBlock* @for, TableBlock* @get, TableBlock* @int, Policy @default, DefaultValue2 @new, Flag @not)
	{
		if (@for != @get)
		{
			do
			{
				@get = (TableBlock*)((nint)@get - 60);
				@int = (TableBlock*)((nint)@int - 60);
				*(int*)@int = *(int*)@get;
				CopyManagedBuffer((ManagedBuffer*)((nint)@int + 4), (ManagedBuffer*)((nint)@get + 4));
				CopyManagedBuffer((ManagedBuffer*)((nint)@int + 32), (ManagedBuffer*)((nint)@get + 32));
			}
			while (@get != @for);
		}
		return @int;
	}

	internal static unsafe void FillHandlesPlain(TrackedItem** @for, uint @get, TrackedItem** @int)
	{
		TrackedItem** ptr = @for;
		uint num = @get;
		if (0 < @get)
		{
			do
			{
				*ptr = *@int;
				num--;
				ptr++;
			}
			while (num != 0);
		}
	}

	internal static unsafe ScratchBlock* MoveRecordsBackwardCep(ScratchBlock* src, ScratchBlock* @get, ScratchBlock* ptr, Policy @default, DefaultValue2 @new, Flag @not)
	{
		if (src != @get)
		{
			do
			{
				@get = (ScratchBlock*)((nint)@get - 124);
				ptr = (ScratchBlock*)((nint)ptr - 124);
				CopyRecord124(ptr, @get);
			}
			while (@get != src);
		}
		return ptr;
	}
}
