/*
 * Checks values against bit-width range and pattern records, and gives a few small helpers for key
 * tables, node lists and a bit stream. Each validator reads a bit count stored after the record's
 * bounds or pattern, builds a mask of that many low bits, and tests the value. On a failed test it
 * passes the record, the value and the errors buffer to ReportRangeError or ReportPatternError,
 * then returns false. The key lookups scan 16-byte entries until an entry whose word at offset 4
 * is zero. The list helpers read and write pointers as 32-bit words at fixed offsets. ReadValue
 * builds an int from a BitStream in chunks of up to eight bits, in the order set by SetDirection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Writes the layout that ValidateRange(LongRangeRecord*) and GetMask(LongRangeRecord*) read. Minimum and maximum are
	/// stored as raw 64-bit words and read back unsigned, so values above long.MaxValue are kept
	/// exactly.
	/// </summary>
	internal unsafe static LongRangeRecord* InitLongRangeRecord(LongRangeRecord* record, ulong minimum, ulong maximum, uint bitCount)
	{
		*(long*)record = (long)minimum;
		*(long*)((IntPtr)record + 8) = (long)maximum;
		*(int*)((IntPtr)record + 16) = (int)bitCount;
		// The same pointer comes back, so a caller can set up the record and use it in one
		// expression. The bit count at offset 16 is the value that both ValidateRange and GetMask
		// turn into a mask.
		return (LongRangeRecord*)record;
	}

	/// <summary>
	/// Masks the value to its low bitCount bits, then checks it against the inclusive range held in
	/// the 32-bit words at offsets 0 and 4, compared as unsigned. The bool is marshalled as one
	/// byte. Example: a bitCount of 3 gives mask 7, so a value of 13 becomes 5 and passes for a
	/// range of 2 to 6. The same range rejects 15, because 15 masks to 7.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateRange(TripleRecord* record, uint value, ManagedBuffer* errors)
	{
		uint mask = 0u;
		uint bit = 0u;
		bit = 0u;
		// The bit count sits at offset 8. A count of 0 leaves the mask at 0, so every value is
		// tested as 0 and passes only when the minimum is 0. The shift count is taken modulo 32,
		// so any count of 32 or more gives all 32 bits set.
		uint bitCount = (uint)(*(int*)((IntPtr)record + 8));
		if (bit < bitCount)
		{
			do
			{
				mask |= (uint)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		// Bits above the count are dropped before the comparison, so a value with high bits set
		// can still pass.
		value &= mask;
		if (value >= (uint)(*(int*)record) && value <= (uint)(*(int*)((IntPtr)record + 4)))
		{
			return true;
		}
		// ReportRangeError receives the masked value, not the value the caller passed in.
		ReportRangeError(record, value, errors);
		return false;
	}

	/// <summary>
	/// Same check for a byte record: a one-byte minimum at offset 0, a one-byte maximum at offset
	/// 1, and the bit count as a 32-bit word at offset 4. Casting 1 &lt;&lt; bit to byte drops bits
	/// 8 and up, so any count of 8 or more yields mask 0xFF.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateRange(ByteRecord* record, byte value, ManagedBuffer* errors)
	{
		byte mask = 0;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			do
			{
				mask |= (byte)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		value = (byte)((uint)mask & (uint)value);
		// Both sides are widened to uint, so this is a plain unsigned byte comparison.
		if ((uint)value >= (uint)(*(byte*)record) && (uint)value <= (uint)(*(byte*)((IntPtr)record + 1)))
		{
			return true;
		}
		ReportRangeError(record, value, errors);
		return false;
	}

	/// <summary>
	/// 16-bit form: the ushort minimum is at offset 0, the maximum at offset 2 and the bit count at
	/// offset 4. Any count of 16 or more gives mask 0xFFFF.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateRange(ShortRecord* record, ushort value, ManagedBuffer* errors)
	{
		ushort mask = 0;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			do
			{
				mask |= (ushort)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		value = (ushort)((uint)mask & (uint)value);
		if ((uint)value >= (uint)(*(ushort*)record) && (uint)value <= (uint)(*(ushort*)((IntPtr)record + 2)))
		{
			return true;
		}
		ReportRangeError(record, value, errors);
		return false;
	}

	/// <summary>
	/// The word at offset 0 marks don't-care bits and the word at offset 2 holds the expected
	/// pattern. Only the low bitCount bits are examined. A bit fails when its don't-care bit is 0
	/// and the value differs from the expected pattern there. Example: with don't-care 0x0F,
	/// expected 0x30 and a count of 8, value 0x3A passes. Value 0x7A fails at bit 6.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidatePattern(ShortRecord2* record, ushort value, ManagedBuffer* errors)
	{
		uint bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			// The don't-care word is read once before the loop, because nothing in the loop writes
			// to the record.
			ushort dontCareBits = *(ushort*)record;
			do
			{
				ushort shift = (ushort)bit;
				// XOR of the expected pattern and the value has a 1 exactly where they differ. A
				// set don't-care bit skips that position. For counts up to 31, positions at or
				// above 16 shift out to 0, so they never fail.
				if (((dontCareBits >> shift) & 1) == 0 && (((ushort)(*(ushort*)((IntPtr)record + 2) ^ value) >> shift) & 1) != 0)
				{
					// The loop stops at the first mismatching bit. Unlike the range checks, the
					// report gets the original, unmasked value.
					ReportPatternError(record, value, errors);
					return false;
				}
				bit++;
			}
			while (bit < bitCount);
		}
		// A count of 0 examines no bits, so any value passes.
		return true;
	}

	/// <summary>
	/// 64-bit pattern form: don't-care bits at offset 0, expected pattern at offset 8, bit count at
	/// offset 16. The ulong shift keeps 64 distinct positions, so a count of 64 examines every bit.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidatePattern(LongRecord* record, ulong value, ManagedBuffer* errors)
	{
		uint bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 16));
		if (bit < bitCount)
		{
			ulong dontCareBits = (ulong)(*(long*)record);
			do
			{
				if (((dontCareBits >> (int)bit) & 1) == 0 && ((((ulong)(*(long*)((IntPtr)record + 8)) ^ value) >> (int)bit) & 1) != 0)
				{
					ReportPatternError(record, value, errors);
					return false;
				}
				bit++;
			}
			while (bit < bitCount);
		}
		return true;
	}

	/// <summary>
	/// Same layout and logic as the ByteRecord overload. Editing one does not change the other, so
	/// the two must be kept in step by hand.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateRange(ByteRecord5* record, byte value, ManagedBuffer* errors)
	{
		byte mask = 0;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			do
			{
				mask |= (byte)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		value = (byte)((uint)mask & (uint)value);
		if ((uint)value >= (uint)(*(byte*)record) && (uint)value <= (uint)(*(byte*)((IntPtr)record + 1)))
		{
			return true;
		}
		ReportRangeError(record, value, errors);
		return false;
	}

	/// <summary>
	/// Byte pattern form: the don't-care byte is at offset 0, the expected byte at offset 1 and the
	/// bit count at offset 4. Positions at 8 and above always compare as equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidatePattern(ByteRecord6* record, byte value, ManagedBuffer* errors)
	{
		uint bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			byte dontCareBits = *(byte*)record;
			do
			{
				byte shift = (byte)bit;
				if (((dontCareBits >> shift) & 1) == 0 && (((byte)(*(byte*)((IntPtr)record + 1) ^ value) >> shift) & 1) != 0)
				{
					ReportPatternError(record, value, errors);
					return false;
				}
				bit++;
			}
			while (bit < bitCount);
		}
		return true;
	}

	/// <summary>
	/// Range check on the layout that InitLongRangeRecord writes. The bounds and the masked value
	/// are compared as ulong, so bounds above long.MaxValue order correctly. Example: a count of 12
	/// gives mask 0xFFF, and a count of 64 gives all ones.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateRange(LongRangeRecord* record, ulong value, ManagedBuffer* errors)
	{
		ulong mask = 0uL;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 16));
		if (bit < bitCount)
		{
			do
			{
				mask |= (ulong)(1L << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		value &= mask;
		if (value >= (ulong)(*(long*)record) && value <= (ulong)(*(long*)((IntPtr)record + 8)))
		{
			return true;
		}
		ReportRangeError(record, value, errors);
		return false;
	}

	/// <summary>
	/// Returns the same mask that ValidateRange(TripleRecord*) applies inline, so a caller can
	/// pre-mask a value exactly as validation would. Example: a count of 5 gives 0x1F, which is 31.
	/// </summary>
	internal unsafe static uint GetMask(TripleRecord* record)
	{
		uint bit;
		uint mask = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 8));
		if (bit < bitCount)
		{
			do
			{
				mask |= (uint)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		return mask;
	}

	/// <summary>
	/// Byte mask from the count at offset 4. Any count of 8 or more returns 0xFF.
	/// </summary>
	internal unsafe static byte GetMask(ByteRecord* record)
	{
		byte mask = 0;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			do
			{
				mask |= (byte)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		return mask;
	}

	/// <summary>
	/// 16-bit mask from the count at offset 4. Any count of 16 or more returns 0xFFFF.
	/// </summary>
	internal unsafe static ushort GetMask(ShortRecord* record)
	{
		ushort mask = 0;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			do
			{
				mask |= (ushort)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		return mask;
	}

	/// <summary>
	/// Same result as GetMask(ByteRecord*), for ByteRecord5.
	/// </summary>
	internal unsafe static byte GetMask(ByteRecord5* record)
	{
		byte mask = 0;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 4));
		if (bit < bitCount)
		{
			do
			{
				mask |= (byte)(1 << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		return mask;
	}

	/// <summary>
	/// 64-bit mask from the count at offset 16. A count of 64 returns ulong.MaxValue.
	/// </summary>
	internal unsafe static ulong GetMask(LongRangeRecord* record)
	{
		ulong mask = 0uL;
		uint bit = 0u;
		bit = 0u;
		uint bitCount = (uint)(*(int*)((IntPtr)record + 16));
		if (bit < bitCount)
		{
			do
			{
				mask |= (ulong)(1L << (int)bit);
				bit++;
			}
			while (bit < bitCount);
		}
		return mask;
	}

	/// <summary>
	/// Stores the value as the first 32-bit word of the target and returns the same pointer. The
	/// other InitWord overloads below do exactly this for their own types.
	/// </summary>
	internal unsafe static bdy* InitWord(bdy* target, uint value)
	{
		*(int*)target = (int)value;
		return (bdy*)target;
	}

	internal unsafe static aam* InitWord(aam* target, uint value)
	{
		*(int*)target = (int)value;
		return (aam*)target;
	}

	internal unsafe static a2q* InitWord(a2q* target, uint value)
	{
		*(int*)target = (int)value;
		return (a2q*)target;
	}

	internal unsafe static c4s* InitWord(c4s* target, uint value)
	{
		*(int*)target = (int)value;
		return (c4s*)target;
	}

	internal unsafe static bms* InitWord(bms* target, uint value)
	{
		*(int*)target = (int)value;
		return (bms*)target;
	}

	/// <summary>
	/// Accepts every value without reading the record, the value or the errors buffer. Nothing is
	/// ever reported. The other ValidateAlways overloads behave the same way.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateAlways(xr* record, ushort* value, ManagedBuffer* errors)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateAlways(b17* record, byte* value, ManagedBuffer* errors)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateAlways(bsg* record, ulong* value, ManagedBuffer* errors)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ValidateAlways(ccx* record, uint* value, ManagedBuffer* errors)
	{
		return true;
	}

	/// <summary>
	/// Returns a null pointer whatever the target and flag are. Neither argument is read.
	/// </summary>
	internal unsafe static void* GetNull(xz* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dmb* target, NullFlag* flag)
	{
		return (void*)0;
	}

	/// <summary>
	/// Same single-word store as the InitWord overloads above, for a ListBuffer2 nested type.
	/// </summary>
	internal unsafe static ListBuffer2.bia* InitWord(ListBuffer2.bia* target, uint value)
	{
		*(int*)target = (int)value;
		return (ListBuffer2.bia*)target;
	}

	internal unsafe static ManagedBuffer.aux* InitWord(ManagedBuffer.aux* target, uint value)
	{
		*(int*)target = (int)value;
		return (ManagedBuffer.aux*)target;
	}

	/// <summary>
	/// The direction lives at offset 16 of a BitStream. ReadValue reads that same offset to choose
	/// its chunk order, so the two offsets must stay equal.
	/// </summary>
	internal unsafe static void SetDirection(BitStream* stream, BitStream.Direction direction)
	{
		*(int*)((IntPtr)stream + 16) = (int)direction;
	}

	/// <summary>
	/// chu keeps its direction four bytes further on, at offset 20.
	/// </summary>
	internal unsafe static void SetDirection(chu* stream, BitStream.Direction direction)
	{
		*(int*)((IntPtr)stream + 20) = (int)direction;
	}

	internal unsafe static uint ReadContextField(EncoderContext* context)
	{
		// Returns the second 32-bit word of the context, read as unsigned.
		return (uint)(*(int*)((IntPtr)context + 4));
	}

	/// <summary>
	/// Scans a table of 16-byte entries. The first byte of an entry is its key, and a non-zero
	/// 32-bit word at offset 4 marks a live entry. The first entry whose word is zero ends the
	/// table. The first matching entry wins, so if keys repeat, later duplicates are never
	/// returned. Null comes back when no live entry matches.
	/// </summary>
	internal unsafe static a9c* LookupEntryByKey(byte key, a9c* table)
	{
		int index = 0;
		// If the very first entry is already the terminator, the loop is skipped and null is
		// returned. The key of a terminator entry is never compared.
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			a9c* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					// The address is rebuilt from the index, so it equals the current entry
					// pointer.
					return (a9c*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (a9c*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Passes the address of Cleanup1 to RegisterProcessExit, and the function is called through that pointer.
	/// </summary>
	internal unsafe static void RegisterCleanup1()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup1));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder1* holder)
	{
		// Hands the cell at offset 4 of the holder to ReleaseSlot8. The holder's first word is
		// left untouched.
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	/// <summary>
	/// Same scan as LookupEntryByKey(byte, a9c*), step for step, so both return the same entry for
	/// the same key and table.
	/// </summary>
	internal unsafe static a9c* FindEntryByKey(byte key, a9c* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			a9c* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (a9c*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (a9c*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same 16-byte scan for br2 tables, ending at the first entry whose offset-4 word is zero.
	/// </summary>
	internal unsafe static br2* LookupEntryByKey(byte key, br2* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			br2* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (br2*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (br2*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same as RegisterCleanup1, with Cleanup2. RegisterCleanup3 through RegisterCleanup7 follow
	/// the same pattern.
	/// </summary>
	internal unsafe static void RegisterCleanup2()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup2));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder2* holder)
	{
		// As with the first holder, only the cell at offset 4 is released.
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	internal unsafe static br2* FindEntryByKey(byte key, br2* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			br2* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (br2*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (br2*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same 16-byte scan for a4t tables. FindEntryByKey for a4t matches it exactly.
	/// </summary>
	internal unsafe static a4t* LookupEntryByKey(byte key, a4t* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			a4t* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (a4t*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (a4t*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	internal unsafe static void RegisterCleanup3()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup3));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder3* holder)
	{
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	internal unsafe static a4t* FindEntryByKey(byte key, a4t* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			a4t* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (a4t*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (a4t*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same 16-byte scan for bqd tables.
	/// </summary>
	internal unsafe static bqd* LookupEntryByKey(byte key, bqd* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			bqd* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (bqd*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (bqd*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	internal unsafe static void RegisterCleanup4()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup4));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder4* holder)
	{
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	internal unsafe static bqd* FindEntryByKey(byte key, bqd* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			bqd* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (bqd*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (bqd*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same 16-byte scan for dau tables.
	/// </summary>
	internal unsafe static dau* LookupEntryByKey(byte key, dau* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			dau* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (dau*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (dau*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	internal unsafe static void RegisterCleanup5()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup5));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder5* holder)
	{
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	internal unsafe static dau* FindEntryByKey(byte key, dau* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			dau* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (dau*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (dau*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same 16-byte scan for boj tables.
	/// </summary>
	internal unsafe static boj* LookupEntryByKey(byte key, boj* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			boj* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (boj*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (boj*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	internal unsafe static void RegisterCleanup6()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup6));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder6* holder)
	{
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	internal unsafe static boj* FindEntryByKey(byte key, boj* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			boj* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (boj*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (boj*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Same 16-byte scan for c03 tables.
	/// </summary>
	internal unsafe static c03* LookupEntryByKey(byte key, c03* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			c03* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (c03*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (c03*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	internal unsafe static void RegisterCleanup7()
	{
		RegisterProcessExit((delegate*<void>)(&Cleanup7));
	}

	internal unsafe static void ReleaseHolder(GlobalHolder7* holder)
	{
		ReleaseSlot8((SlotCell*)((IntPtr)holder + 4));
	}

	internal unsafe static c03* FindEntryByKey(byte key, c03* table)
	{
		int index = 0;
		if (*(int*)((IntPtr)table + 4) != 0)
		{
			c03* entry = table;
			do
			{
				if (*(byte*)entry == key)
				{
					return (c03*)((IntPtr)table + index * 16);
				}
				index++;
				entry = (c03*)((IntPtr)table + index * 16);
			}
			while (*(int*)((IntPtr)entry + 4) != 0);
		}
		return null;
	}

	/// <summary>
	/// Has no body. It reads and writes nothing.
	/// </summary>
	internal static void DoNothing()
	{
	}

	internal unsafe static z2* Dereference(ao5* holder)
	{
		// Reads the holder's first 32-bit word as an address. Pointers here are held in 32-bit
		// words, and every Dereference overload below reads them the same way.
		return (z2*)(*(int*)holder);
	}

	internal unsafe static be2* Dereference(DelegateCell* holder)
	{
		return (be2*)(*(int*)holder);
	}

	internal unsafe static EncoderContext* Dereference(TokenCell* holder)
	{
		return (EncoderContext*)(*(int*)holder);
	}

	/// <summary>
	/// Zeroes both 32-bit words of the cell and returns it. The SlotCell and YieldCell forms below
	/// do the same.
	/// </summary>
	internal unsafe static NodeCell* ResetCell(NodeCell* cell)
	{
		*(int*)cell = 0;
		*(int*)((IntPtr)cell + 4) = 0;
		return cell;
	}

	internal unsafe static YieldCell* ResetCell(YieldCell* cell)
	{
		*(int*)cell = 0;
		*(int*)((IntPtr)cell + 4) = 0;
		return cell;
	}

	internal unsafe static ax2* Dereference(aes* holder)
	{
		return (ax2*)(*(int*)holder);
	}

	internal unsafe static SlotCell* ResetCell(SlotCell* cell)
	{
		*(int*)cell = 0;
		*(int*)((IntPtr)cell + 4) = 0;
		return cell;
	}

	internal unsafe static chu* Dereference(HandleCell* holder)
	{
		return (chu*)(*(int*)holder);
	}

	/// <summary>
	/// The head from NewListHead goes at offset 4 and the count at offset 8 starts at 0. GetHeadIterator
	/// and DestroyList rely on these offsets.
	/// </summary>
	internal unsafe static NodeList* InitList(NodeList* list)
	{
		*(int*)((IntPtr)list + 4) = (int)NewListHead(list);
		*(int*)((IntPtr)list + 8) = 0;
		return list;
	}

	/// <summary>
	/// ClearList must run before the head storage is freed. Zeroing offset 4 afterwards stops a second
	/// destroy from freeing the same block again.
	/// </summary>
	internal unsafe static void DestroyList(NodeList* list)
	{
		ClearList(list);
		FreeMemory((void*)(*(int*)((IntPtr)list + 4)));
		*(int*)((IntPtr)list + 4) = 0;
	}

	internal unsafe static NodeList.a* GetHeadIterator(NodeList* list, NodeList.a* iterator)
	{
		*(int*)iterator = *(int*)((IntPtr)list + 4);
		return iterator;
	}

	/// <summary>
	/// Same three steps, in the same order, as DestroyList.
	/// </summary>
	internal unsafe static void DisposeList(NodeList* list)
	{
		ClearList(list);
		FreeMemory((void*)(*(int*)((IntPtr)list + 4)));
		*(int*)((IntPtr)list + 4) = 0;
	}

	internal unsafe static cnn* BindCopier(cnn* target, SpanCopier* source)
	{
		// Returns the target unchanged. The source is never read, so nothing is copied. The other
		// BindCopier overloads and Assign behave the same way.
		return target;
	}

	internal unsafe static SpanCopier* IdentityCopier(SpanCopier* copier)
	{
		// Returns its argument as it is.
		return copier;
	}

	[SpecialName]
	internal unsafe static SpanCopier* Assign(SpanCopier* target, SpanCopier* source)
	{
		return target;
	}

	internal unsafe static ListNodes.Node** GetNextRef(ListNodes.Node* node)
	{
		// Node layout: the next link is at offset 0, the previous link at offset 4 and the value
		// at offset 8, as used by GetNodeValue.
		return (ListNodes.Node**)node;
	}

	internal unsafe static ListNodes.Node** GetPrevRef(ListNodes.Node* node)
	{
		return (ListNodes.Node**)((IntPtr)node + 4);
	}

	internal unsafe static bnl* BindCopier(bnl* target, SpanCopier* source)
	{
		return target;
	}

	internal unsafe static void DeallocateNode(rb* allocator, ListNodes.Node* node, uint count)
	{
		// Frees the node with FreeMemory. The allocator and the count are not used, so the count
		// has no effect on what is released.
		FreeMemory((void*)node);
	}

	internal unsafe static void ConstructLink(dpk* allocator, ListNodes.Node** slot, ListNodes.Node** source)
	{
		// Copies one 32-bit link word from the source into the slot. A null slot skips the copy,
		// and the source is then not read.
		if (slot != null)
		{
			*(int*)slot = *(int*)source;
		}
	}

	/// <summary>
	/// Does nothing. Destroying a link releases nothing, and DestroyLink(Node**) below is the same.
	/// </summary>
	internal unsafe static void DestroyLink(dpk* allocator, ListNodes.Node** slot)
	{
	}

	internal unsafe static NodeList.a* SetIteratorNode(NodeList.a* iterator, ListNodes.Node* node)
	{
		*(int*)iterator = (int)node;
		return iterator;
	}

	internal unsafe static ListNodes.Node* GetIteratorNode(NodeList.b* iterator)
	{
		// Reads back the single word that SetIteratorNode stores.
		return (ListNodes.Node*)(*(int*)iterator);
	}

	internal unsafe static NodeCell* GetNodeValue(ListNodes.Node* node)
	{
		return (NodeCell*)((IntPtr)node + 8);
	}

	internal unsafe static uint MaxListSize(NodeList* list)
	{
		// Returns a fixed limit whatever the list holds. MaxCopierSize returns the same number.
		return 536870911u;
	}

	internal unsafe static ListNodes* BindCopier(ListNodes* target, SpanCopier* source)
	{
		return target;
	}

	internal unsafe static void DestroyNodeValue(rb* allocator, ListNodes.Node* node)
	{
		// Releases only the value at offset 8 through ReleaseNode. The node's own memory stays
		// allocated.
		ReleaseNode((NodeCell*)((IntPtr)node + 8));
	}

	internal unsafe static NodeList.b* SetIteratorNode(NodeList.b* iterator, ListNodes.Node* node)
	{
		*(int*)iterator = (int)node;
		return iterator;
	}

	internal unsafe static uint MaxCopierSize(SpanCopier* copier)
	{
		return 536870911u;
	}

	internal unsafe static int ReadValue(BitStream* stream)
	{
		// Builds up to 32 bits into an int, reading at most eight bits per ReadBits call. The
		// available count at offset 4 is clamped to 32. When it is 0, the method returns 0 without
		// calling ReadBits.
		uint available = (uint)(*(int*)((IntPtr)stream + 4));
		uint total;
		if (32u < available)
		{
			total = 32u;
		}
		else
		{
			total = available;
		}
		uint remaining = total;
		int result = 0;
		if (total != 0)
		{
			// The direction is read once and used for every chunk. SetDirection writes it at this
			// offset.
			int direction = *(int*)((IntPtr)stream + 16);
			while (true)
			{
				uint chunk;
				if (remaining < 8)
				{
					chunk = remaining;
				}
				else
				{
					chunk = 8u;
				}
				uint start = 0u;
				uint end = 0u;
				// Any direction other than 0 or 1 leaves start and end at 0 for each chunk.
				switch (direction)
				{
				// Direction 0 reads forward: start is the number of bits already consumed, and end
				// is start plus the chunk size. For 12 available bits, the reads are 0..8 and then
				// 8..12.
				case 0:
					start = total - remaining;
					end = chunk - remaining + total;
					break;
				// Direction 1 reads chunks from the top of the window downward. For 12 bits, the
				// reads are 4..12 and then 0..4, so stream bits 4..12 land in the low byte of the
				// result.
				case 1:
					start = remaining - chunk;
					end = remaining;
					break;
				}
				// Each chunk goes above those already placed. The shift equals the bits consumed
				// so far: 0, 8, 16, then 24.
				result |= (int)(ReadBits(stream, start, end) << (int)(total - remaining));
				remaining -= chunk;
				if (remaining == 0)
				{
					break;
				}
			}
		}
		return result;
	}

	internal unsafe static dpk* BindCopier(dpk* target, SpanCopier* source)
	{
		return target;
	}

	/// <summary>
	/// Copies the link the same way as the allocator form above: a null slot skips the copy.
	/// </summary>
	internal unsafe static void ConstructLink(ListNodes.Node** slot, ListNodes.Node** source)
	{
		if (slot != null)
		{
			*(int*)slot = *(int*)source;
		}
	}

	internal unsafe static void DestroyLink(ListNodes.Node** slot)
	{
	}

	internal unsafe static rb* BindCopier(rb* target, SpanCopier* source)
	{
		return target;
	}

	/// <summary>
	/// Same release of the value at offset 8 as the allocator form, without freeing the node.
	/// </summary>
	internal unsafe static void DestroyNodeValue(ListNodes.Node* node)
	{
		ReleaseNode((NodeCell*)((IntPtr)node + 8));
	}

	internal unsafe static void* DeleteListNode(ListNodes.Node* node, uint flags)
	{
		// The value is released before any free, because its cell lies inside the node's own
		// memory.
		ReleaseNode((NodeCell*)((IntPtr)node + 8));
		// Only bit 0 of flags frees the node. The same address is returned either way, so once
		// freed it must not be read through.
		if ((flags & 1) != 0)
		{
			FreeMemory((void*)node);
		}
		return (void*)node;
	}

	internal unsafe static void DestroyListNode(ListNodes.Node* node)
	{
		// Same single release of the value at offset 8. The node memory is not freed.
		ReleaseNode((NodeCell*)((IntPtr)node + 8));
	}

	/// <summary>
	/// These GetNull overloads, down to the last, each return a null pointer and ignore both the
	/// target and the flag.
	/// </summary>
	internal unsafe static void* GetNull(b09* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c0f* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(xc* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c07* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cno* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cir* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(ddt* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cox* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bn1* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(ad2* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(adx* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a8l* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(et* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dt* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cwv* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(azo* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(p9* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cc9* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bku* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(ble* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(al* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(de6* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(ak9* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b92* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bf2* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dgl* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b5j* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(rh* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cyz* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bm0* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bhc* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(zm* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b5d* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b5u* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(y4* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(ax3* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cpx* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c8u* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cau* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dav* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(adv* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(al1* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(aej* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bgg* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dqc* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c7v* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b0m* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bdm* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b0f* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cqh* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(yq* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c0o* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bw* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dqd* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(u1* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a9v* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bo6* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b0n* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(azw* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a8g* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(coz* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a5q* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bu7* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b2p* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cq2* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cv9* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(al8* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c9d* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(au0* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dk4* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cvy* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(clw* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(o2* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(caf* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(css* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bdz* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bx4* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cvp* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bzj* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cp9* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a8u* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c3g* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(cbh* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(abs* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(b7q* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(dlb* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(gk* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bcu* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(c35* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a5g* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(bmq* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(a61* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(ad8* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(chw* target, NullFlag* flag)
	{
		return (void*)0;
	}

	internal unsafe static void* GetNull(aeq* target, NullFlag* flag)
	{
		return (void*)0;
	}
}
