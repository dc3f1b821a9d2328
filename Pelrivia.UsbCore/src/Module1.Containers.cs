/*
 * Implements fixed-layout container helpers over raw memory: byte, pair, word, state and table
 * vectors, a counted item queue, and a binary tree of linked nodes. Vectors keep a begin address
 * at offset 4, a used-end address at offset 8 and a capacity-end address at offset 12. A begin of
 * zero means no storage, and counts are the byte span divided by the element stride. Cursors are
 * single 32-bit addresses that advance and measure distance in those strides. Copy routines go
 * through AssignByteBuffer and AssignRecordList, so destinations get their own storage rather than
 * sharing the source's.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualByteCursor(ByteCursor* A, ByteCursor* A_1)
	{
		// Only the 32-bit address held in the first field is compared.
		return !(*(int*)A == *(int*)A_1);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEqualByteCursor(ByteCursor* A, ByteCursor* A_1)
	{
		return *(int*)A == *(int*)A_1;
	}

	internal unsafe static void AssignByteIfNotNull(byte* A, byte* A_1)
	{
		if (A != null)
		{
			*A = *A_1;
		}
	}

	internal unsafe static void NoOpByteRelease(byte* A)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsOutsideRange(uint A)
	{
		// Unsigned wraparound folds both bounds into one test: 3 - 7 wraps to a huge value, so 3
		// gives true; 7 gives 0 and 127 gives 120, both false; 128 gives 121, true.
		return A - 7u > 120u;
	}

	internal unsafe static Binding* InitBinding(Binding* A, Code A_1, uint A_2)
	{
		*(int*)A = (int)A_1;
		*(int*)((long)A + 4L) = (int)A_2;
		// The code is stored in the first four bytes and the unsigned value in the next four.
		return A;
	}

	internal static int SignExtendNibble(byte A)
	{
		// Treats the low four bits as a two's-complement value: 0 through 7 come back unchanged, 8
		// through 15 have 16 subtracted (12 gives -4, 15 gives -1), and anything above 15 gives 0.
		return (A <= 15u) ? ((A >= 8u) ? (A - 16) : ((int)A)) : 0;
	}

	internal unsafe static int ReadSigned(void* A, uint A_1)
	{
		// The byte count picks the read width: 3 or more reads an int, 2 a short and 1 an sbyte.
		// Narrow reads are sign-extended, so a single 0xFF byte gives -1; a count of 0 reads
		// nothing and returns 0.
		if (A_1 > 2u)
		{
			return *(int*)A;
		}
		if (A_1 > 1u)
		{
			return *(short*)A;
		}
		if (A_1 == 1u)
		{
			return *(sbyte*)A;
		}
		return 0;
	}

	internal unsafe static int ReadBufferSigned(ByteBuffer* A)
	{
		// The begin address at offset 4 doubles as the data pointer. A zero begin means an
		// unallocated buffer, whose length is taken as 0.
		uint num = (uint)(*(int*)((long)A + 4L));
		int num2;
		if (num == 0u)
		{
			num2 = 0;
		}
		else
		{
			num2 = *(int*)((long)A + 8L) - (int)num;
		}
		void* num3 = (void*)num;
		uint num4 = (uint)num2;
		int result;
		// This uses the same width selection as ReadSigned, with the buffer's used length (end
		// minus begin) as the byte count.
		if (num4 > 2u)
		{
			result = *(int*)num3;
		}
		else if (num4 > 1u)
		{
			result = *(short*)num3;
		}
		else if (num4 == 1u)
		{
			result = *(sbyte*)num3;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal unsafe static uint ReadUnsigned(void* A, uint A_1)
	{
		if (A_1 > 2u)
		{
			return (uint)(*(int*)A);
		}
		if (A_1 > 1u)
		{
			return *(ushort*)A;
		}
		if (A_1 == 1u)
		{
			return *(byte*)A;
		}
		return 0u;
	}

	internal unsafe static uint ReadBufferUnsigned(ByteBuffer* A)
	{
		// This mirrors ReadBufferSigned, but narrow reads are zero-extended: a single 0xFF byte
		// yields 255 here instead of -1.
		uint num = (uint)(*(int*)((long)A + 4L));
		int num2;
		if (num == 0u)
		{
			num2 = 0;
		}
		else
		{
			num2 = *(int*)((long)A + 8L) - (int)num;
		}
		void* num3 = (void*)num;
		uint num4 = (uint)num2;
		uint result;
		if (num4 > 2u)
		{
			result = (uint)(*(int*)num3);
		}
		else if (num4 > 1u)
		{
			result = *(ushort*)num3;
		}
		else if (num4 == 1u)
		{
			result = *(byte*)num3;
		}
		else
		{
			result = 0u;
		}
		return result;
	}

	internal unsafe static void ReleaseBomTable(BomTable* A)
	{
		// BomTable has the same layout as ItemQueue, so its storage is released through the queue
		// routine.
		FreeItemQueue((ItemQueue*)A);
	}

	/// <summary>
	/// The first 16 bytes are assigned as a Buffer3 through AssignRecordList, so the copy may
	/// reallocate the destination; only the trailing int is copied directly.
	/// </summary>
	internal unsafe static ChunkVector* CopyChunkVector(ChunkVector* A, ChunkVector* A_1)
	{
		AssignRecordList((Buffer3*)A, (Buffer3*)A_1);
		*(int*)((long)A + 16L) = *(int*)((long)A_1 + 16L);
		return A;
	}

	/// <summary>
	/// Copies a 48-byte record, matching the stride used by StateTable and the A57 and Cx4 cursors.
	/// Four ints are copied directly, and the two ByteBuffers at offsets 16 and 32 are copied with
	/// AssignByteBuffer, so each record keeps its own byte storage.
	/// </summary>
	internal unsafe static StateRecord* CopyStateRecord(StateRecord* A, StateRecord* A_1)
	{
		*(int*)A = *(int*)A_1;
		*(int*)((long)A + 4L) = *(int*)((long)A_1 + 4L);
		*(int*)((long)A + 8L) = *(int*)((long)A_1 + 8L);
		*(int*)((long)A + 12L) = *(int*)((long)A_1 + 12L);
		AssignByteBuffer((ByteBuffer*)((long)A + 16L), (ByteBuffer*)((long)A_1 + 16L));
		AssignByteBuffer((ByteBuffer*)((long)A + 32L), (ByteBuffer*)((long)A_1 + 32L));
		return A;
	}

	internal unsafe static StateList* InitStateList(StateList* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		return A;
	}

	internal unsafe static void AddStateRecord(StateList* A, StateRecord* A_1)
	{
		// StateList is treated as a StateTable of 48-byte records, so appending and releasing use
		// the table routines.
		AppendState((StateTable*)A, A_1);
	}

	internal unsafe static void ReleaseStateList(StateList* A)
	{
		ReleaseElements48((StateTable*)A);
	}

	/// <summary>
	/// The three cursors are 12 bytes apart inside the prefix, at offsets 84, 96 and 108.
	/// </summary>
	internal unsafe static AccCursor* GetFirstAccCursor(BlockPrefix* A)
	{
		return (AccCursor*)((long)A + 84L);
	}

	internal unsafe static AccCursor* GetSecondAccCursor(BlockPrefix* A)
	{
		return (AccCursor*)((long)A + 96L);
	}

	internal unsafe static AccCursor* GetThirdAccCursor(BlockPrefix* A)
	{
		return (AccCursor*)((long)A + 108L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsPrefixFlagSet(BlockPrefix* A)
	{
		// The flag is the single byte at offset 132; any nonzero value counts as set.
		return *(sbyte*)((long)A + 132L) != 0;
	}

	internal static void RunInitializers()
	{
		// The four holder initializers run in this fixed order on every call.
		InitGlobalHolders1();
		InitGlobalHolders2();
		InitGlobalHolders3();
		InitGlobalHolders4();
	}

	internal unsafe static PairVector* InitPairVector(PairVector* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		return A;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsPairVectorEmpty(PairVector* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		// Pair elements are 8 bytes, so the shift by 3 turns the byte span into an element count.
		// An unallocated vector (begin of zero) counts as empty.
		return num == 0u || ((*(int*)((long)A + 8L) - (int)num) >> 3 == 0);
	}

	internal unsafe static void PopPairVector(PairVector* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		if (num != 0u)
		{
			// The end is moved back one 8-byte element only when at least one element is present.
			// Popping an empty or unallocated vector leaves it unchanged.
			if ((*(int*)((long)A + 8L) - (int)num) >> 3 != 0)
			{
				*(int*)((long)A + 8L) = *(int*)((long)A + 8L) + -8;
			}
		}
	}

	internal unsafe static Anchor* InitAnchor(Anchor* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		return A;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsAnchorEmpty(Anchor* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		// Elements are 4-byte words, so the shift by 2 turns the byte span into a count.
		return num == 0u || ((*(int*)((long)A + 8L) - (int)num) >> 2 == 0);
	}

	internal unsafe static uint* GetAnchorElement(Anchor* A, uint A_1)
	{
		// The index is scaled by 4 and added to the begin address without any bounds test, so
		// callers must keep it below the element count.
		return (uint*)((int)(A_1 * 4u) + *(int*)((long)A + 4L));
	}

	internal unsafe static ByteBuffer* InitByteBuffer(ByteBuffer* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		return A;
	}

	internal unsafe static ByteBuffer* AssignByteBuffer(ByteBuffer* A, ByteBuffer* A_1)
	{
		// Guards self-assignment. Without it, the reallocating branch would free the storage it is
		// about to copy from.
		if (A != A_1)
		{
			uint num = (uint)(*(int*)((long)A_1 + 4L));
			int result = 0;
			// An unallocated or zero-length source clears the destination through ClearBytes instead of
			// copying.
			if (num == 0u || ((*(int*)((long)A_1 + 8L)) - (int)num == 0))
			{
				ClearBytes(A);
			}
			else
			{
				// result is the source length in bytes. num3 is the destination's current used
				// length, taken as 0 when the destination has no storage.
				result = (*(int*)((long)A_1 + 8L)) - (int)num;
				uint num2 = (uint)(*(int*)((long)A + 4L));
				int num3 = 0;
				if (num2 == 0u)
				{
					num3 = 0;
				}
				else
				{
					num3 = *(int*)((long)A + 8L) - (int)num2;
				}
				if ((uint)result <= (uint)num3)
				{
					// If the source fits within the bytes already in use, MoveBytesForward gets
					// the source begin, the source end and the destination begin. The destination
					// end is then set to begin plus the source length, which drops any surplus old
					// bytes.
					MoveBytesForward((byte*)num, (byte*)(*(int*)((long)A_1 + 8L)), (byte*)num2);
					uint num4 = (uint)(*(int*)((long)A_1 + 4L));
					int num5 = 0;
					if (num4 == 0u)
					{
						num5 = 0;
					}
					else
					{
						num5 = *(int*)((long)A_1 + 8L) - (int)num4;
					}
					*(int*)((long)A + 8L) = *(int*)((long)A + 4L) + num5;
				}
				else
				{
					uint num6 = (uint)(*(int*)((long)A + 4L));
					int num7 = 0;
					if (num6 == 0u)
					{
						num7 = 0;
					}
					else
					{
						num7 = *(int*)((long)A + 12L) - (int)num6;
					}
					if ((uint)result <= (uint)num7)
					{
						// If the source fits in capacity but not in the used length, dest is the
						// source start offset by CountBytes(A). The source bytes before that point
						// are copied over the existing bytes, and MoveBytesBackward copies the
						// rest from dest to the source end starting at the destination end. For
						// example, with a 4-byte destination, 16-byte capacity and 10-byte source,
						// the split falls 4 bytes into the source.
						byte* dest = (byte*)(CountBytes(A) + (int)num);
						MoveBytesForward((byte*)num, dest, (byte*)num6);
						*(int*)((long)A + 8L) = (int)MoveBytesBackward(A, dest, (byte*)(*(int*)((long)A_1 + 8L)), (byte*)(*(int*)((long)A + 8L)));
					}
					else
					{
						// If capacity is too small, the old block is freed and a new one sized by
						// CountBytes(A_1) is requested. The end is updated only when
						// AllocateBuffer returns true.
						uint num8 = (uint)(*(int*)((long)A + 4L));
						if (num8 != 0u)
						{
							FreeMemory((void*)((ulong)num8));
						}
						if (AllocateBuffer(A, (uint)CountBytes(A_1)))
						{
							*(int*)((long)A + 8L) = (int)MoveBytesBackward(A, (byte*)(*(int*)((long)A_1 + 4L)), (byte*)(*(int*)((long)A_1 + 8L)), (byte*)(*(int*)((long)A + 4L)));
						}
					}
				}
			}
		}
		return A;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsByteBufferEmpty(ByteBuffer* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		return num == 0u || ((*(int*)((long)A + 8L)) - (int)num == 0);
	}

	internal unsafe static byte* GetByteAt(ByteBuffer* A, uint A_1)
	{
		// The offset is added to the begin address without a bounds test.
		return (byte*)(*(int*)((long)A + 4L) + (int)A_1);
	}

	internal unsafe static StateTable* InitStateTable(StateTable* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		return A;
	}

	internal unsafe static void ReleaseStateTable(StateTable* A)
	{
		// State records are 48 bytes each; ReleaseElements48 releases the table's records.
		ReleaseElements48(A);
	}

	internal unsafe static TableVector* InitTableVector(TableVector* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		return A;
	}

	internal unsafe static void ClearTableVector(TableVector* A)
	{
		// Elements in the range from begin to end are destroyed before the block is freed. The
		// three fields are then zeroed, so a later clear, destroy or allocate sees an empty
		// vector.
		uint num = (uint)(*(int*)((long)A + 4L));
		if (num != 0u)
		{
			DefaultValue2 param = new DefaultValue2();
			DestroyTableRange((TableBlock*)num, (TableBlock*)(*(int*)((long)A + 8L)), (MapCopier*)A, param);
			FreeMemory((void*)((ulong)(*(int*)((long)A + 4L))));
		}
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
	}

	internal unsafe static BomTable* InitBomTable(BomTable* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		*(int*)((long)A + 16L) = 0;
		return A;
	}

	internal unsafe static uint GetBomCount(BomTable* A)
	{
		// The element count is stored at offset 16 rather than derived from addresses, unlike the
		// vector types.
		return (uint)(*(int*)((long)A + 16L));
	}

	internal unsafe static void AddBomItem(BomTable* A, TrackedItem* A_1)
	{
		PushItem((ItemQueue*)A, A_1);
	}

	internal unsafe static void ResetBomTable(BomTable* A)
	{
		ClearItemQueue((ItemQueue*)A);
	}

	internal unsafe static void DisposeItemQueue(ItemQueue* A)
	{
		FreeItemQueue(A);
	}

	internal unsafe static void ReleaseItemQueue(ItemQueue* A)
	{
		FreeItemQueue(A);
	}

	/// <summary>
	/// Writes the tree's head address (offset 4) into the cursor. The head node serves as the end
	/// position for both cursor kinds.
	/// </summary>
	internal unsafe static SpTree.SpANode* GetEndA(SpTree* A, SpTree.SpANode* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static SpTree.SpBNode* GetEndB(SpTree* A, SpTree.SpBNode* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static Header2* GetHeaderFromB(SpTree.SpBNode* A)
	{
		// A node's value region starts 12 bytes in, after the left, parent and right links.
		return (Header2*)((long)(*(int*)A + 12));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEqualSpB(SpTree.SpBNode* A, SpTree.SpBNode* A_1)
	{
		return *(int*)A == *(int*)A_1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualSpB(SpTree.SpBNode* A, SpTree.SpBNode* A_1)
	{
		return !(*(int*)A == *(int*)A_1);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsContext3Empty(Context3* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		// Context3 elements are 124 bytes each, the same stride that DestroyScratchRange and the
		// Cof and Axp cursors step by.
		return num == 0u || ((*(int*)((long)A + 8L) - (int)num) / 124 == 0);
	}

	internal unsafe static void DestroyHeader2(Header2* A)
	{
		// The ChunkVector starts 4 bytes into the header; clearing it releases the header's owned
		// storage.
		ClearVector((ChunkVector*)((long)A + 4L));
	}

	internal unsafe static Ak0Cursor* RetreatAk0Cursor(Ak0Cursor* A, int A_1)
	{
		*(int*)((long)A + 4L) = *(int*)((long)A + 4L) + A_1 * -2;
		return A;
	}

	internal unsafe static QueueCopier* IdentityQueueCopier(QueueCopier* A)
	{
		return A;
	}

	internal unsafe static uint* FillAnchorWords(Anchor* A, uint* A_1, uint A_2, uint* A_3)
	{
		uint num = A_2;
		uint* ptr = A_1;
		// Writes A_2 copies of the word at A_3 starting at A_1, and returns the address just past
		// the last write. For a count of 3 that is A_1 plus 12 bytes; a count of 0 writes nothing
		// and returns A_1.
		if (0 < A_2)
		{
			do
			{
				*(int*)ptr = *(int*)A_3;
				num--;
				ptr = (uint*)((long)ptr + (long)4);
			}
			while (num > 0u);
		}
		return (uint*)((int)(A_2 * 4u) + (long)A_1);
	}

	internal unsafe static SetCopier* IdentitySetCopier(SetCopier* A)
	{
		return A;
	}

	internal unsafe static uint GetByteBufferCapacity(ByteBuffer* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			// Capacity comes from the capacity-end field at offset 12, whereas the count uses the
			// used end at offset 8.
			result = *(int*)((long)A + 12L) - (int)num;
		}
		return (uint)result;
	}

	internal unsafe static AtqCursor* GetAtqEnd(ByteBuffer* A, AtqCursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 8L);
		return A_1;
	}

	internal unsafe static byte* FillBufferBytes(ByteBuffer* A, byte* A_1, uint A_2, byte* A_3)
	{
		uint num = A_2;
		byte* ptr = A_1;
		// Byte version of FillAnchorWords: it fills A_2 bytes with the value at A_3 and returns
		// A_1 plus A_2.
		if (0 < A_2)
		{
			do
			{
				*ptr = *A_3;
				num--;
				ptr = ptr + 1;
			}
			while (num > 0u);
		}
		return (byte*)((int)A_1 + (int)A_2);
	}

	internal unsafe static KeyCopier* IdentityKeyCopier(KeyCopier* A)
	{
		return A;
	}

	internal unsafe static uint GetStateTableCapacity(StateTable* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			// Dividing by 48 gives the capacity in records; a 192-byte reserved span holds 4.
			result = (*(int*)((long)A + 12L) - (int)num) / 48;
		}
		return (uint)result;
	}

	internal unsafe static A57Cursor* GetStateTableEnd(StateTable* A, A57Cursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 8L);
		return A_1;
	}

	internal unsafe static StringCopier* IdentityStringCopier(StringCopier* A)
	{
		return A;
	}

	internal unsafe static uint GetTableVectorCapacity(TableVector* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			// Table elements are 60 bytes, so a 180-byte reserved span gives a capacity of 3.
			result = (*(int*)((long)A + 12L) - (int)num) / 60;
		}
		return (uint)result;
	}

	internal unsafe static AsfCursor* GetTableVectorEndAsf(TableVector* A, AsfCursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 8L);
		return A_1;
	}

	internal unsafe static uint GetTableVectorCount(TableVector* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			// The used span divided by 60 gives the count; for example, end minus begin of 120
			// means 2 tables.
			result = (*(int*)((long)A + 8L) - (int)num) / 60;
		}
		return (uint)result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AllocateTableVector(TableVector* A, uint A_1)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		if (A_1 == 0u)
		{
			return false;
		}
		// 71582788 is 4294967295 / 60 rounded down, the largest count of 60-byte elements whose
		// byte size fits in 32 bits; larger requests go to ThrowLengthError().
		if (A_1 > 71582788u)
		{
			ThrowLengthError();
		}
		TableBlock* ptr = AllocateTables((MapCopier*)A, A_1);
		*(int*)((long)A + 4L) = (int)ptr;
		*(int*)((long)A + 8L) = (int)ptr;
		*(int*)((long)A + 12L) = (int)(A_1 * 60u) + (int)ptr;
		return true;
	}

	internal unsafe static void DestroyTableVector(TableVector* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		if (num != 0u)
		{
			DefaultValue2 param = new DefaultValue2();
			// This does the same work as ClearTableVector: destroy the used range, free the block,
			// then zero all three fields.
			DestroyTableRange((TableBlock*)num, (TableBlock*)(*(int*)((long)A + 8L)), (MapCopier*)A, param);
			FreeMemory((void*)((ulong)(*(int*)((long)A + 4L))));
		}
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
	}

	internal unsafe static CytRef* InitCytRef(CytRef* A, MapCopier* A_1)
	{
		return A;
	}

	internal unsafe static MapCopier* IdentityMapCopier(MapCopier* A)
	{
		return A;
	}

	internal unsafe static ItemQueue* InitItemQueue(ItemQueue* A)
	{
		*(int*)((long)A + 4L) = 0;
		*(int*)((long)A + 8L) = 0;
		*(int*)((long)A + 12L) = 0;
		*(int*)((long)A + 16L) = 0;
		return A;
	}

	internal unsafe static uint GetItemQueueCount(ItemQueue* A)
	{
		return (uint)(*(int*)((long)A + 16L));
	}

	internal unsafe static byte* GetNodeValue(TreeNodes.Node* A)
	{
		return (byte*)A + 12L;
	}

	internal unsafe static SpTree.SpANode* FindA(SpTree* A, SpTree.SpANode* A_1, byte* A_2)
	{
		*(int*)A_1 = (int)FindNode(A, A_2);
		return A_1;
	}

	internal unsafe static SpTree.SpBNode* FindB(SpTree* A, SpTree.SpBNode* A_1, byte* A_2)
	{
		*(int*)A_1 = (int)FindNode(A, A_2);
		return A_1;
	}

	internal unsafe static void EraseSubtree(SpTree* A, TreeNodes.Node* A_1)
	{
		TreeNodes.Node* ptr = A_1;
		// The byte at offset 37 marks a nil node, so the walk stops at sentinels. The right
		// subtree (offset 8) is erased by recursion and the left chain (offset 0) by this loop.
		// That keeps recursion depth to the number of right links followed rather than the whole
		// tree height.
		if (*(sbyte*)((long)A_1 + 37L) == 0)
		{
			do
			{
				EraseSubtree(A, (TreeNodes.Node*)(*(int*)((long)ptr + 8L)));
				// The left link is read before FreeMemory releases the node that holds it; reading
				// it afterwards would touch freed memory.
				ptr = (TreeNodes.Node*)(*(int*)ptr);
				Header2* address = (Header2*)((long)A_1 + 12L);
				ClearVector((ChunkVector*)((long)address + 4L));
				FreeMemory(A_1);
				A_1 = ptr;
			}
			while (*(sbyte*)((long)ptr + 37L) == 0);
		}
	}

	internal unsafe static TreeNodes.Node** GetLeftmostRef(SpTree* A)
	{
		// The head node's left link (offset 0) holds the leftmost node, its parent link (offset 4)
		// the root, and its right link (offset 8) the rightmost node.
		return (TreeNodes.Node**)(*(int*)((long)A + 4L));
	}

	internal unsafe static TreeNodes.Node** GetRightmostRef(SpTree* A)
	{
		return (TreeNodes.Node**)((long)(*(int*)((long)A + 4L)) + 8L);
	}

	internal unsafe static TreeNodes.Node** GetRootRef(SpTree* A)
	{
		return (TreeNodes.Node**)((long)(*(int*)((long)A + 4L)) + 4L);
	}

	internal unsafe static PairCopier* IdentityPairCopier(PairCopier* A)
	{
		return A;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareKeys(CgyKey* A, byte* A_1, byte* A_2)
	{
		// Only the first byte of each key is compared, as an unsigned value; the CgyKey argument
		// plays no part. It returns true when the first byte is smaller, so equal bytes give
		// false.
		return *A_1 < (uint)(*A_2);
	}

	internal unsafe static SpTree.SpBNode* SetSpBNode(SpTree.SpBNode* A, TreeNodes.Node* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static Header2* GetSpBHeader(SpTree.SpBNode* A)
	{
		return (Header2*)((long)(*(int*)A + 12));
	}

	internal unsafe static TreeNodes.Node* GetSpBNode(SpTree.SpBNode* A)
	{
		return (TreeNodes.Node*)(*(int*)A);
	}

	internal unsafe static SpTree.SpANode* SetSpANode(SpTree.SpANode* A, TreeNodes.Node* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static Header2* GetSpAHeader(SpTree.SpANode* A)
	{
		return (Header2*)((long)(*(int*)A + 12));
	}

	internal unsafe static uint GetContext3Capacity(Context3* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			result = (*(int*)((long)A + 12L) - (int)num) / 124;
		}
		return (uint)result;
	}

	internal unsafe static CofCursor* GetContext3Begin(Context3* A, CofCursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static CofCursor* GetContext3End(Context3* A, CofCursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 8L);
		return A_1;
	}

	internal unsafe static uint GetContext3Count(Context3* A)
	{
		uint num = (uint)(*(int*)((long)A + 4L));
		int result;
		if (num == 0u)
		{
			result = 0;
		}
		else
		{
			result = (*(int*)((long)A + 8L) - (int)num) / 124;
		}
		return (uint)result;
	}

	internal unsafe static uint GetContext3MaxCount(Context3* A)
	{
		// 34636833 is 4294967295 / 124 rounded down: the largest count of 124-byte elements whose
		// byte size fits in 32 bits.
		return 34636833u;
	}

	internal unsafe static void DestroyScratchRange(Context3* A, ScratchBlock* A_1, ScratchBlock* A_2)
	{
		ScratchBlock* ptr = A_1;
		// Steps 124 bytes at a time from A_1, clearing each block. Equal bounds clear nothing, and
		// A_2 must lie a whole number of strides past A_1, or the loop never meets it.
		if (A_1 != A_2)
		{
			do
			{
				ClearScratchBlock(ptr);
				ptr = (ScratchBlock*)((long)ptr + 124L);
			}
			while (ptr != A_2);
		}
	}

	internal unsafe static void DeallocateScratch(StackCopier* A, ScratchBlock* A_1, uint A_2)
	{
		FreeMemory(A_1);
	}

	internal unsafe static ScratchBlock* GetCofValue(CofCursor* A)
	{
		return (ScratchBlock*)(*(int*)A);
	}

	internal unsafe static Ak0Cursor* AdvanceAk0Cursor(Ak0Cursor* A, int A_1)
	{
		*(int*)((long)A + 4L) = *(int*)((long)A + 4L) + A_1 * 2;
		return A;
	}

	internal unsafe static AtqCursor* GetAtqBegin(ByteBuffer* A, AtqCursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static A57Cursor* GetStateTableBegin(StateTable* A, A57Cursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static AsfCursor* GetTableVectorBeginAsf(TableVector* A, AsfCursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static A96Cursor* GetTableVectorBeginA96(TableVector* A, A96Cursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static A96Cursor* GetTableVectorEndA96(TableVector* A, A96Cursor* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 8L);
		return A_1;
	}

	internal unsafe static uint GetTableVectorMaxCount(TableVector* A)
	{
		return 71582788u;
	}

	internal unsafe static void DestroyTableVectorRange(TableVector* A, TableBlock* A_1, TableBlock* A_2)
	{
		DefaultValue2 param = new DefaultValue2();
		DestroyTableRange(A_1, A_2, (MapCopier*)A, param);
	}

	internal unsafe static void DeallocateTables(MapCopier* A, TableBlock* A_1, uint A_2)
	{
		FreeMemory(A_1);
	}

	internal unsafe static AlvRange* GetItemQueueEndAlv(ItemQueue* A, AlvRange* A_1)
	{
		*(int*)A_1 = (int)A;
		*(int*)((long)A_1 + 4L) = *(int*)((long)A + 16L) + *(int*)((long)A + 12L);
		return A_1;
	}

	internal unsafe static DdxRange* GetItemQueueEndDdx(ItemQueue* A, DdxRange* A_1)
	{
		*(int*)A_1 = (int)A;
		*(int*)((long)A_1 + 4L) = *(int*)((long)A + 16L) + *(int*)((long)A + 12L);
		return A_1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsItemQueueEmpty(ItemQueue* A)
	{
		// Emptiness is read from the stored count alone; the storage fields are not consulted.
		return *(int*)((long)A + 16L) == 0;
	}

	internal unsafe static P1Ref* InitP1Ref(P1Ref* A, CursorCopier* A_1)
	{
		return A;
	}

	internal unsafe static CursorCopier* IdentityCursorCopier(CursorCopier* A)
	{
		return A;
	}

	[SpecialName]
	internal unsafe static CursorCopier* AssignCursorCopier(CursorCopier* A, CursorCopier* A_1)
	{
		return A;
	}

	internal unsafe static void DeallocateTrackedItem(CursorCopier* A, TrackedItem* A_1, uint A_2)
	{
		FreeMemory(A_1);
	}

	/// <summary>
	/// ptr is set to null only after construction returns, so the finally block reaches NoOp only
	/// if ConstructItem() throws. A null destination constructs nothing.
	/// </summary>
	internal unsafe static void ConstructTrackedItem(CursorCopier* A, TrackedItem* A_1, TrackedItem* A_2)
	{
		TrackedItem* ptr = A_1;
		void* ptr2 = A_1;
		try
		{
			if (A_1 != null)
			{
				ConstructItem(A_1, A_2);
				ptr = null;
			}
		}
		finally
		{
			if (ptr != null)
			{
				NoOp(ptr, ptr2);
			}
		}
	}

	internal unsafe static void DestroyTrackedItem(CursorCopier* A, TrackedItem* A_1)
	{
		DestroyItem(A_1);
	}

	internal unsafe static void DeallocateHandles(AhsBlockList* A, TrackedItem** A_1, uint A_2)
	{
		FreeMemory(A_1);
	}

	internal unsafe static void NoOpHandleDestroy(AhsBlockList* A, TrackedItem** A_1)
	{
	}

	internal unsafe static sbyte* GetIsNilRef(TreeNodes.Node* A)
	{
		// The node layout has the left link at 0, the parent at 4 and the right at 8. The value
		// starts at 12, the color byte is at 36 and the nil flag is at 37.
		return (sbyte*)A + 37L;
	}

	internal unsafe static TreeNodes.Node** GetLeftRef(TreeNodes.Node* A)
	{
		return (TreeNodes.Node**)A;
	}

	internal unsafe static TreeNodes.Node** GetParentRef(TreeNodes.Node* A)
	{
		return (TreeNodes.Node**)((long)A + 4L);
	}

	internal unsafe static TreeNodes.Node** GetRightRef(TreeNodes.Node* A)
	{
		return (TreeNodes.Node**)((long)A + 8L);
	}

	internal unsafe static Header2* GetNodeHeader(TreeNodes.Node* A)
	{
		return (Header2*)((long)A + 12L);
	}

	internal unsafe static uint GetSpTreeSize(SpTree* A)
	{
		// The element count is kept at offset 8 of the tree, next to the head address at offset 4.
		return (uint)(*(int*)((long)A + 8L));
	}

	internal unsafe static BasRef* InitBasRef(BasRef* A, CgyKey* A_1, PairCopier* A_2)
	{
		CgyKey key = *A_1;
		return A;
	}

	internal unsafe static byte* GetHeaderBytes(Header2* A)
	{
		return (byte*)A;
	}

	[SpecialName]
	internal unsafe static PairCopier* AssignPairCopier(PairCopier* A, PairCopier* A_1)
	{
		return A;
	}

	internal unsafe static void DeallocateNode(CrjNode* A, TreeNodes.Node* A_1, uint A_2)
	{
		FreeMemory(A_1);
	}

	internal unsafe static void DestroyNode(CrjNode* A, TreeNodes.Node* A_1)
	{
		// This releases only the node value's ChunkVector; the node's memory is freed separately
		// by DeallocateNode.
		Header2* address = (Header2*)((long)A_1 + 12L);
		ClearVector((ChunkVector*)((long)address + 4L));
	}

	internal unsafe static void NoOpNodeRefDestroy(C12Ref* A, TreeNodes.Node** A_1)
	{
	}

	internal unsafe static SpTree.SpANode* ClearSpANode(SpTree.SpANode* A)
	{
		*(int*)A = 0;
		return A;
	}

	internal unsafe static SpTree.SpANode* AdvanceSpANode(SpTree.SpANode* A)
	{
		// SpANode and SpBNode share the single-address layout, so the B-cursor step functions
		// serve both.
		NextNode((SpTree.SpBNode*)A);
		return A;
	}

	internal unsafe static SpTree.SpANode* RetreatSpANode(SpTree.SpANode* A)
	{
		PreviousNode((SpTree.SpBNode*)A);
		return A;
	}

	internal unsafe static uint GetStackCopierMaxCount(StackCopier* A)
	{
		return 34636833u;
	}

	internal unsafe static int DistancePairRange(Flags* A, PairCursor* A_1)
	{
		// The byte difference is shifted by 3 to count 8-byte pairs; two addresses 24 bytes apart
		// give 3.
		return (*(int*)A - *(int*)A_1) >> 3;
	}

	internal unsafe static int DistanceUintRange(DfcCursor* A, Cx5Cursor* A_1)
	{
		// The shift by 2 counts 4-byte words; addresses 20 bytes apart give 5.
		return (*(int*)A - *(int*)A_1) >> 2;
	}

	internal unsafe static AtqCursor* SetAtqCursor(AtqCursor* A, byte* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static int DistanceAtqCursor(AtqCursor* A, ByteCursor* A_1)
	{
		return *(int*)A - *(int*)A_1;
	}

	internal unsafe static A57Cursor* SetA57Cursor(A57Cursor* A, StateRecord* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static int DistanceA57Cursor(A57Cursor* A, Cx4Cursor* A_1)
	{
		// The byte gap is divided by the 48-byte record stride; a gap of 96 gives 2.
		return (*(int*)A - *(int*)A_1) / 48;
	}

	internal unsafe static AsfCursor* SetAsfCursor(AsfCursor* A, TableBlock* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static int DistanceAsfCursor(AsfCursor* A, A96Cursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) / 60;
	}

	internal unsafe static CofCursor* SetCofCursor(CofCursor* A, ScratchBlock* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static CofCursor* RetreatCofCursor(CofCursor* A, int A_1)
	{
		*(int*)A = *(int*)A + A_1 * -124;
		return A;
	}

	internal unsafe static int DistanceCofCursor(CofCursor* A, AxpCursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) / 124;
	}

	internal unsafe static ScratchBlock* GetAxpValue(AxpCursor* A)
	{
		return (ScratchBlock*)(*(int*)A);
	}

	[SpecialName]
	internal unsafe static AlvRange* AssignAlvRange(AlvRange* A, AlvRange* A_1)
	{
		*(int*)A = *(int*)A_1;
		*(int*)((long)A + 4L) = *(int*)((long)A_1 + 4L);
		return A;
	}

	internal unsafe static DfrCursor* AdvanceDfrCursor(DfrCursor* A, int A_1)
	{
		*(int*)((long)A + 4L) = *(int*)((long)A + 4L) + A_1 * 2;
		return A;
	}

	internal unsafe static RangeSource* GetBuffer3BeginSource(Buffer3* A, RangeSource* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 4L);
		return A_1;
	}

	internal unsafe static RangeSource* GetBuffer3EndSource(Buffer3* A, RangeSource* A_1)
	{
		*(int*)A_1 = *(int*)((long)A + 8L);
		return A_1;
	}

	internal unsafe static uint GetMapCopierMaxCount(MapCopier* A)
	{
		return 71582788u;
	}

	internal unsafe static uint GetItemQueueMaxCount(ItemQueue* A)
	{
		return 29826161u;
	}

	internal unsafe static CmrRef* InitCmrRef(CmrRef* A, CursorCopier* A_1)
	{
		return A;
	}

	internal unsafe static sbyte* GetColorRef(TreeNodes.Node* A)
	{
		return (sbyte*)A + 36L;
	}

	internal unsafe static uint GetSpTreeMaxSize(SpTree* A)
	{
		return 178956970u;
	}

	internal unsafe static A45Ref* InitA45Ref(A45Ref* A, CgyKey* A_1, PairCopier* A_2)
	{
		CgyKey key = *A_1;
		return A;
	}

	internal unsafe static SpTree.SpBNode* ClearSpBNode(SpTree.SpBNode* A)
	{
		*(int*)A = 0;
		return A;
	}

	internal unsafe static SpTree.SpBNode* AdvanceSpBNode(SpTree.SpBNode* A)
	{
		NextNode(A);
		return A;
	}

	internal unsafe static SpTree.SpBNode* RetreatSpBNode(SpTree.SpBNode* A)
	{
		PreviousNode(A);
		return A;
	}

	internal unsafe static int DistanceCx4Cursor(Cx4Cursor* A, Cx4Cursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) / 48;
	}

	internal unsafe static Flags* AdvanceFlags(Flags* A, int A_1)
	{
		*(int*)A = *(int*)A + (A_1 << 3);
		return A;
	}

	internal unsafe static int DistancePairCursor(PairCursor* A, PairCursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) >> 3;
	}

	internal unsafe static DfcCursor* AdvanceDfcCursor(DfcCursor* A, int A_1)
	{
		*(int*)A = *(int*)A + (A_1 << 2);
		return A;
	}

	internal unsafe static int DistanceCx5Cursor(Cx5Cursor* A, Cx5Cursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) >> 2;
	}

	internal unsafe static AtqCursor* AdvanceAtqCursor(AtqCursor* A, int A_1)
	{
		*(int*)A = *(int*)A + A_1;
		return A;
	}

	internal unsafe static int DistanceByteCursor(ByteCursor* A, ByteCursor* A_1)
	{
		return *(int*)A - *(int*)A_1;
	}

	internal unsafe static A57Cursor* AdvanceA57Cursor(A57Cursor* A, int A_1)
	{
		*(int*)A = *(int*)A + A_1 * 48;
		return A;
	}

	internal unsafe static AsfCursor* AdvanceAsfCursor(AsfCursor* A, int A_1)
	{
		*(int*)A = *(int*)A + A_1 * 60;
		return A;
	}

	internal unsafe static A96Cursor* SetA96Cursor(A96Cursor* A, TableBlock* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static int DistanceA96Cursor(A96Cursor* A, A96Cursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) / 60;
	}

	internal unsafe static CofCursor* AdvanceCofCursor(CofCursor* A, int A_1)
	{
		*(int*)A = *(int*)A + A_1 * 124;
		return A;
	}

	internal unsafe static AxpCursor* SetAxpCursor(AxpCursor* A, ScratchBlock* A_1)
	{
		*(int*)A = (int)A_1;
		return A;
	}

	internal unsafe static int DistanceAxpCursor(AxpCursor* A, AxpCursor* A_1)
	{
		return (*(int*)A - *(int*)A_1) / 124;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsNotEqualAxpCursor(AxpCursor* A, AxpCursor* A_1)
	{
		return !(*(int*)A == *(int*)A_1);
	}

	internal unsafe static AlvRange* InitAlvRange(AlvRange* A, uint A_1, Handle2* A_2)
	{
		*(int*)A = (int)A_2;
		*(int*)((long)A + 4L) = (int)A_1;
		return A;
	}
}
