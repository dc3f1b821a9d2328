/*
 * Holds small helpers for Module1's unmanaged records; most take a raw pointer and read, zero,
 * copy or fill 32-bit words at fixed byte offsets. Handle wrappers are zeroed two words at a time,
 * then read back as a typed pointer whose word ReadHandleWord returns. A TransformState (kind at
 * +4, buffers at +8, +36 and +64) is copied into bucket, collection, zh and dpd records at each
 * one's own offset, and its kind sets a Priority rank. Vector-like records count elements by
 * dividing the end-minus-begin span by the element size. InitDpdState resets the static
 * nextBucketId that InitBucketWithFlags hands out and advances.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

internal static partial class Module1
{
	/// <summary>
	/// Returns null whatever is passed, and neither argument is read; every ZeroPointerFor helper
	/// in this partial class has this same body.
	/// </summary>
	internal static unsafe void* ZeroPointerForSi(si* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCku(cku* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCej(cej* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCop(cop* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForDll(dll* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForB1k(b1k* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCyx(cyx* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCg4(cg4* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAg(ag* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForB78(b78* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAa7(aa7* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBus(bus* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForC1y(c1y* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAne(ane* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForOq(oq* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBwo(bwo* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBra(bra* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForB93(b93* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCoj(coj* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBwb(bwb* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForDnm(dnm* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBs1(bs1* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCji(cji* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForB59(b59* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForG8(g8* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForSf(sf* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForP0(p0* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCz7(cz7* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForC7b(c7b* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAo6(ao6* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBqy(bqy* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForC25(c25* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForF6(f6* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForUc(uc* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForCa2(ca2* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe uint ToNativeString(BitStream* _this)
	{
		// Passes the stream straight to ReadUInt32, so the value and any stream state change come
		// from that call.
		return Module1.ReadUInt32(_this);
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool ReturnFalseAndTouch(bne* _this, NodeCell* node, FlagCell* flag, int count)
	{
		// The node is released before the fixed result is returned; flag and count are not read
		// here or in the three sibling helpers below.
		NodeCell.ReleaseNode(node);
		return false;
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool ReturnTrueAndTouch(bne* _this, NodeCell* node, FlagCell* flag, int count)
	{
		NodeCell.ReleaseNode(node);
		return true;
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool ReturnTrueAndTouchAlt(bne* _this, NodeCell* node, FlagCell* flag, int count)
	{
		NodeCell.ReleaseNode(node);
		return true;
	}

	/// <summary>
	/// Same release step as the boolean helpers, but the result is the c3h value 1 instead of a
	/// bool.
	/// </summary>
	internal static unsafe c3h ReturnStatusOne(bne* _this, NodeCell* node, FlagCell* flag, int count)
	{
		NodeCell.ReleaseNode(node);
		return (c3h)1;
	}

	internal static unsafe void ResetDgv(dgv* _this)
	{
		// The dgv record is treated as a ManagedBuffer, so it must begin with that layout for
		// DestroyManagedBuffer to act on the right fields.
		Module1.DestroyManagedBuffer((ManagedBuffer*)_this);
	}

	internal static unsafe ushort ReadCb0Handle(cb0* _this)
	{
		// cb0, b2i, azk and bif are all read through the same HandleRecord cast, so each must
		// start with the word ReadHandleWord expects.
		return Module1.ReadHandleWord((HandleRecord*)_this);
	}

	internal static unsafe ushort ReadB2iHandle(b2i* _this)
	{
		return Module1.ReadHandleWord((HandleRecord*)_this);
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsB2iEightThousandOneNinetyThree(b2i* _this)
	{
		// Compares the same handle word ReadB2iHandle returns against the single constant 8193;
		// any other value gives false.
		return Module1.ReadHandleWord((HandleRecord*)_this) == 8193;
	}

	internal static unsafe ushort ReadAzkHandle(azk* _this)
	{
		return Module1.ReadHandleWord((HandleRecord*)_this);
	}

	internal static unsafe ushort ReadBifHandle(bif* _this)
	{
		return Module1.ReadHandleWord((HandleRecord*)_this);
	}

	/// <summary>
	/// The length comes from the first word and is passed together with the second word to
	/// Module1.IsUsableRange.
	/// </summary>
	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsBufferRangeValid(Buffer2* _this)
	{
		// The length word is read as unsigned before being passed on.
		uint length = (uint)(*(int*)_this);
		return Module1.IsUsableRange(*(int*)((byte*)_this + 4), length);
	}

	internal static void InvokeAj()
	{
		// Both InvokeAj and InvokeAjAlt only forward to RunInitializersOnce, so repeated calls
		// rely on that method to skip work already done.
		Module1.RunInitializersOnce();
	}

	internal static void InvokeAjAlt()
	{
		Module1.RunInitializersOnce();
	}

	/// <summary>
	/// Zeroes both 32-bit words and returns the same pointer, so a caller can zero and use the
	/// record in one expression; the same two-word pattern is used for ObjectHandle,
	/// ResourceHandle, rd, bi1 and CountedHandle.
	/// </summary>
	internal static unsafe SlotRef* ZeroSlotRef(SlotRef* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		return _this;
	}

	internal static unsafe void ResetRangeSource(RangeSource2* _this)
	{
		Module1.Clear(_this);
	}

	internal static unsafe ObjectHandle* ZeroObjectHandle(ObjectHandle* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		return _this;
	}

	internal static unsafe ResourceHandle* ZeroResourceHandle(ResourceHandle* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		return _this;
	}

	internal static unsafe cb0* ReadResourceHandle(ResourceHandle* _this)
	{
		// The first word of a ResourceHandle is the cb0 pointer; after ZeroResourceHandle it reads
		// back as null, and ReadCb0Handle must not be called on that result.
		return *(cb0**)_this;
	}

	internal static unsafe rd* ZeroRd(rd* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		return _this;
	}

	internal static unsafe b2i* ReadRdHandle(rd* _this)
	{
		// Reads the first word as a b2i pointer, which can then go to ReadB2iHandle or
		// IsB2iEightThousandOneNinetyThree; a zeroed rd gives null.
		return *(b2i**)_this;
	}

	internal static unsafe bi1* ZeroBi1(bi1* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		return _this;
	}

	internal static unsafe azk* ReadBi1Handle(bi1* _this)
	{
		// Same pattern for bi1: the first word is an azk pointer for ReadAzkHandle, null after
		// ZeroBi1.
		return *(azk**)_this;
	}

	internal static unsafe CountedHandle* ZeroCountedHandle(CountedHandle* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		return _this;
	}

	internal static unsafe bif* ReadCountedHandle(CountedHandle* _this)
	{
		// Same pattern for CountedHandle: the first word is a bif pointer for ReadBifHandle, null
		// after ZeroCountedHandle.
		return *(bif**)_this;
	}

	internal static unsafe byo* ReadRangeCellHandle(RangeCell* _this)
	{
		// Reads the first word of a RangeCell as a byo pointer; no zeroing helper for RangeCell
		// appears here.
		return *(byo**)_this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe ListCopier* CopyListCopier(ListCopier* _this, ListCopier* source)
	{
		// Returns the destination unchanged; nothing is read from source.
		return _this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe KeyCopier* CopyKeyCopier(KeyCopier* _this, KeyCopier* source)
	{
		return _this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe bbz* CopyBbz(bbz* _this, bbz* source)
	{
		*((Int32*)_this) = *((Int32*)source);
		*((Int32*)_this + 4 / 4) = *((Int32*)source + 4 / 4);
		return _this;
	}

	/// <summary>
	/// Returns null whatever is passed, like the first group of ZeroPointerFor helpers.
	/// </summary>
	internal static unsafe void* ZeroPointerForCkf(ckf* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForQh(qh* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAfq(afq* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForA31(a31* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForC4k(c4k* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForA09(a09* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForDnk(dnk* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAst(ast* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForAkw(akw* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBce(bce* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForSu(su* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe uint BoundedStringLength(sbyte* psz, uint maxLength)
	{
		// A null pointer returns uint.MaxValue, which callers can tell apart from every real
		// length because a real result is at most maxLength.
		if (psz == null)
		{
			return uint.MaxValue;
		}
		// Only indexes below maxLength are read. Example: "ab" then a zero byte with maxLength 5
		// returns 2; with maxLength 0 the loop never runs and 0 is returned.
		for (uint index = 0u; index < maxLength; index++)
		{
			if (psz[index] == 0)
			{
				return index;
			}
		}
		// No zero byte within the limit, so the limit itself is returned; four nonzero bytes with
		// maxLength 4 give 4.
		return maxLength;
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsBufferZero(Buffer2* _this)
	{
		// Tests the same first word that IsBufferRangeValid reads as the length, so a zero here
		// means a zero length.
		return *((Int32*)_this) == 0;
	}

	internal static unsafe void* ZeroPointerForCgl(cgl* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBn6(bn6* _this, NullFlag* what)
	{
		return (void*)null;
	}

	internal static unsafe void* ZeroPointerForBx0(bx0* _this, NullFlag* what)
	{
		return (void*)null;
	}

	/// <summary>
	/// The first 32-bit word holds the length, and the pointer passed on is shortened by two
	/// through SubtractTwo. A zero length stores a null pointer without error. A nonzero length
	/// that still yields null raises through Module1.ThrowForHResult with that fixed code.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe WideString* CopyWideString(WideString* _this, WideString* source)
	{
		uint length = (uint)(*((Int32*)source));
		// A zero length skips AllocateStringBytes entirely, so an empty source never reaches
		// SubtractTwo with a zero value.
		char* chars = length != 0 ? Module1.AllocateStringBytes(*(char**)source, Module1.SubtractTwo(length)) : null;
		*(char**)_this = chars;
		if (*((Int32*)source) == 0 || chars != null)
		{
			return _this;
		}
		// Reached only when the source length is nonzero and allocation returned null.
		Module1.ThrowForHResult(-2147024882);
		return _this;
	}

	/// <summary>
	/// Same lookup as CopyWideString but with no error check: an empty record gives null.
	/// </summary>
	internal static unsafe char* GetWideStringChars(WideString* _this)
	{
		uint length = (uint)(*((Int32*)_this));
		// A zero length returns null at once without calling SubtractTwo or AllocateStringBytes.
		if (length == 0)
		{
			return null;
		}
		return Module1.AllocateStringBytes(*(char**)_this, Module1.SubtractTwo(length));
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsWideStringEmpty(WideString* _this)
	{
		// Reads the same length word that CopyWideString and GetWideStringChars test, so true here
		// means both would produce null.
		return *((Int32*)_this) == 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe VariantHolder* CopyVariantHolder(VariantHolder* _this, VariantHolder* source)
	{
		*((Int16*)_this) = 0;
		int result = Module1.CopyVariant((VariantValue*)_this, (VariantValue*)source);
		// A negative result marks failure: the tag becomes 10 and the result code is kept in the
		// word at offset 8 before ThrowForHResult is called, so the holder records the failure
		// code even if the exception is caught.
		if (result < 0)
		{
			*((Int16*)_this) = 10;
			*((Int32*)_this + 8 / 4) = result;
			Module1.ThrowForHResult(result);
		}
		return _this;
	}

	internal static unsafe int TryAssignVariant(VariantHolder* _this, VariantValue* source)
	{
		// Same copy as AssignVariant but returns the result code instead of raising, and a failure
		// leaves the tag and offset 8 untouched.
		return Module1.CopyVariant((VariantValue*)_this, source);
	}

	/// <summary>
	/// Unlike CopyVariantHolder, the tag is not cleared beforehand, so a successful assignment
	/// keeps the previous tag.
	/// </summary>
	internal static unsafe void AssignVariant(VariantHolder* _this, VariantValue* source)
	{
		int result = Module1.CopyVariant((VariantValue*)_this, source);
		if (result < 0)
		{
			*((Int16*)_this) = 10;
			*((Int32*)_this + 8 / 4) = result;
			Module1.ThrowForHResult(result);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe c06* CopyC06(c06* _this, c06* source)
	{
		*((Int64*)_this) = *((Int64*)source);
		return _this;
	}

	internal static int ReturnZero()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe a37* CopyA37(a37* _this, a37* source)
	{
		// Only the member at offset 20 is cleared through ClearMember; nothing is read from
		// source.
		Module1.ClearMember((ckl*)((byte*)_this + 20));
		return _this;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal static unsafe ctf* CopyCtf(ctf* _this, ctf* source)
	{
		return _this;
	}

	internal static unsafe BitStream* InitCipRange(BitStream* _this, BitStream* target, uint offset, uint count)
	{
		*(int*)target = *(int*)_this;
		*(int*)((byte*)target + 4) = (int)count;
		*(int*)((byte*)target + 8) = *(int*)((byte*)_this + 8) + (int)offset;
		*(int*)((byte*)target + 12) = *(int*)((byte*)_this + 12);
		*(int*)((byte*)target + 16) = *(int*)((byte*)_this + 16);
		*(int*)((byte*)target + 20) = *(int*)((byte*)_this + 20);
		return target;
	}

	internal static unsafe BitStream* InitCipRangeWithFlags(BitStream* _this, BitStream* target, uint offset, uint count, BitStream.CodingMode mode, BitStream.Direction direction, BitStream.BitPolarity polarity)
	{
		*(int*)target = *(int*)_this;
		*(int*)((byte*)target + 4) = (int)count;
		*(int*)((byte*)target + 8) = *(int*)((byte*)_this + 8) + (int)offset;
		*(int*)((byte*)target + 12) = (int)mode;
		*(int*)((byte*)target + 16) = (int)direction;
		*(int*)((byte*)target + 20) = (int)polarity;
		return target;
	}

	internal static unsafe ulong ToNativeUlong(BitStream* _this)
	{
		// Passes the stream straight to ReadUInt64, the 64-bit form of ToNativeString.
		return Module1.ReadUInt64(_this);
	}

	internal static int GetAnwSize(anw _this)
	{
		// Values come in pairs, and each pair repeats 16384 higher: 1, 2, 16385 and 16386 all give
		// 8, and each next pair doubles the result, up to 128 for 9, 10, 16393 and 16394.
		switch (_this)
		{
			case (anw)1:
			case (anw)2:
			case (anw)16385:
			case (anw)16386:
			{
				return 8;
			}
			case (anw)3:
			case (anw)4:
			case (anw)16387:
			case (anw)16388:
			{
				return 16;
			}
			case (anw)5:
			case (anw)6:
			case (anw)16389:
			case (anw)16390:
			{
				return 32;
			}
			case (anw)7:
			case (anw)8:
			case (anw)16391:
			case (anw)16392:
			{
				return 64;
			}
			case (anw)9:
			case (anw)10:
			case (anw)16393:
			case (anw)16394:
			{
				return 128;
			}
			default:
			{
				break;
			}
		}

		// Any other value, including 0 and 65535 from ClassifyUshortChar, returns -1, so callers
		// need to check for a negative result before using it as a size.
		return -1;
	}

	internal static anw ClassifyUshortChar(ushort _this)
	{
		// Maps each listed code to an anw value that GetAnwSize can size. Example: 56324 gives 8,
		// which GetAnwSize turns into 64; 56454 gives 16386, which turns into 8.
		switch (_this)
		{
			case 55553:
			case 56322:
			case 56323:
			case 56325:
			case 56449:
			case 56458:
			case 56459:
			case 56469:
			case 56471:
			case 56477:
			case 56529:
			case 56530:
			case 56978:
			case 56980:
			case 56983:
			{
				return (anw)4;
			}
			case 56321:
			case 56326:
			case 56331:
			case 56450:
			case 56451:
			case 56452:
			case 56453:
			case 56455:
			case 56456:
			case 56457:
			case 56465:
			case 56466:
			case 56977:
			case 56979:
			case 56981:
			case 56985:
			case 56986:
			case 56987:
			case 56988:
			case 56989:
			case 56990:
			case 56991:
			case 56992:
			{
				return (anw)6;
			}
			case 56324:
			{
				return (anw)8;
			}
			case 56385:
			{
				return (anw)10;
			}
			case 56399:
			case 56400:
			{
				return (anw)2;
			}
			case 56454:
			{
				return (anw)16386;
			}
			case 56387:
			case 56392:
			case 56395:
			case 56461:
			case 56462:
			case 56478:
			{
				return (anw)16388;
			}
			case 56327:
			case 56328:
			case 56329:
			case 56330:
			case 56386:
			case 56388:
			case 56389:
			case 56390:
			case 56391:
			case 56393:
			case 56394:
			case 56396:
			case 56397:
			case 56398:
			case 56460:
			case 56463:
			case 56464:
			case 56467:
			case 56468:
			case 56470:
			case 56472:
			case 56473:
			case 56474:
			case 56475:
			case 56476:
			{
				// These codes map to 65535, which GetAnwSize does not list, so their size comes
				// out as -1.
				return (anw)65535;
			}
			default:
			{
				break;
			}
		}

		// Unlisted codes return 0, which GetAnwSize also reports as -1.
		return (anw)0;
	}

	internal static unsafe di8* ReadObjectHandle(ObjectHandle* _this)
	{
		// Reads the first word as a di8 pointer; after ZeroObjectHandle this is null.
		return *(di8**)_this;
	}

	internal static unsafe RangeCellCursor* ReadRangeSourceSecond(RangeSource2* _this, RangeCellCursor* result)
	{
		*(Int32*)result = *(int*)((byte*)_this + 4);
		return result;
	}

	internal static unsafe RangeCellCursor* ReadRangeSourceThird(RangeSource2* _this, RangeCellCursor* result)
	{
		*(Int32*)result = *(int*)((byte*)_this + 8);
		return result;
	}

	internal static unsafe RangeCellCursor* SetRangeCellCursor(RangeCellCursor* _this, RangeCell* value)
	{
		*(RangeCell**)_this = value;
		return _this;
	}

	internal static unsafe void MaxPriority(Priority* _this, Priority value)
	{
		// Keeps the larger of the stored and given ranks. Example: stored 2 and value 3 gives 3,
		// while value 1 leaves 2.
		if ((int)value > *((Int32*)_this))
		{
			*((Int32*)_this) = (Int32)value;
		}
	}

	internal static unsafe TypeKind GetTransformStateKindZero(TransformState* _this)
	{
		// The record kinds are fixed per type: TransformState 0, Bucket2 1, Collection 2, zh 3 and
		// StringList 4, none of them read from the record.
		return (TypeKind)0;
	}

	internal static unsafe RecordKind2 ReadTransformStateKind(TransformState* _this)
	{
		// This is the same word at +4 that GetTransformStatePriority switches on and the copy and
		// init helpers fill.
		return (RecordKind2)(*(int*)((byte*)_this + 4));
	}

	internal static unsafe TypeKind GetBucketKindOne(Bucket2* _this)
	{
		return (TypeKind)1;
	}

	internal static unsafe TypeKind GetCollectionKindTwo(Collection* _this)
	{
		return (TypeKind)2;
	}

	internal static unsafe TypeKind GetZhKindThree(zh* _this)
	{
		return (TypeKind)3;
	}

	internal static unsafe void AddToStringList(StringList* _this, ManagedBuffer* range)
	{
		Module1.AppendString(_this, range);
	}

	internal static unsafe Priority GetStringListValue(StringList* _this)
	{
		// The string count is returned as a Priority, so a list with more strings ranks higher
		// when MaxPriority compares it.
		return Module1.CountStrings(_this);
	}

	internal static unsafe TypeKind GetStringListKindFour(StringList* _this)
	{
		return (TypeKind)4;
	}

	internal static unsafe TransformState* CopyTransformState(TransformState* _this, TransformState* source)
	{
		*(int*)((byte*)_this + 4) = *(int*)((byte*)source + 4);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 8), (ManagedBuffer*)((byte*)source + 8));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 36), (ManagedBuffer*)((byte*)source + 36));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 64), (ManagedBuffer*)((byte*)source + 64));
		return _this;
	}

	internal static unsafe void InitTransformState(TransformState* _this, RecordKind2 kind, ManagedBuffer* first, ManagedBuffer* second, ManagedBuffer* third)
	{
		*(int*)((byte*)_this + 4) = (int)kind;
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 8), first);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 36), second);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 64), third);
	}

	internal static unsafe Priority GetTransformStatePriority(TransformState* _this)
	{
		int kind = *((Int32*)_this + 4 / 4);
		Priority priority;
		// Kinds rank in pairs: 0 and 1 give 1, 2 and 3 give 2, 4 and 5 give 3, then 6 and 7
		// restart at 1, 8 gives 2 and 9 gives 3. Example: kind 5 gives 3.
		switch (kind)
		{
			case 0:
			case 1:
			{
				priority = (Priority)1;
				return priority;
			}
			case 2:
			case 3:
			{
				priority = (Priority)2;
				return priority;
			}
			case 4:
			case 5:
			{
				priority = (Priority)3;
				return priority;
			}
			case 6:
			case 7:
			{
				priority = (Priority)1;
				return priority;
			}
			case 8:
			{
				priority = (Priority)2;
				return priority;
			}
			case 9:
			{
				priority = (Priority)3;
				return priority;
			}
			default:
			{
				break;
			}
		}

		// Any other kind ranks 0, including the -1 that SetDpdFlag writes.
		priority = (Priority)0;
		return priority;
	}

	internal static unsafe void InitBucketWithFlags(Bucket2* _this, ManagedBuffer* name, [MarshalAs(UnmanagedType.I1)] bool optionA, [MarshalAs(UnmanagedType.I1)] bool optionB, TransformState* state, [MarshalAs(UnmanagedType.I1)] bool optionC)
	{
		*((byte*)_this + 4) = Module1.nextBucketId;
		Module1.nextBucketId = (byte)(Module1.nextBucketId + 1u);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 8), name);
		*(bool*)((byte*)_this + 36) = optionA;
		*(bool*)((byte*)_this + 37) = optionB;
		*(bool*)((byte*)_this + 38) = optionC;
		*(sbyte*)((byte*)_this + 39) = 1;
		// The embedded state at offset 40 is filled in the same layout CopyTransformState uses: the kind at
		// +4 and three buffers at +8, +36 and +64.
		TransformState* target = (TransformState*)((byte*)_this + 40);
		*(int*)((byte*)target + 4) = *(int*)((byte*)state + 4);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 8), (ManagedBuffer*)((byte*)state + 8));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 36), (ManagedBuffer*)((byte*)state + 36));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 64), (ManagedBuffer*)((byte*)state + 64));
		// The Context at offset 132 reserves room for 8 entries after the state copy; ZeroContext
		// and IsContextEmpty read the same record layout.
		Module1.ReserveBucketEntries((Context*)((byte*)_this + 132), 8u);
	}

	internal static void SetOqmFlag([MarshalAs(UnmanagedType.I1)] bool value)
	{
		// Sets the shared oqm flag, which every later reader of Module1.oqm sees.
		Module1.oqm = value;
	}

	internal static void SetOqlFlag([MarshalAs(UnmanagedType.I1)] bool value)
	{
		// Sets the shared oql flag in the same way.
		Module1.oql = value;
	}

	internal static unsafe void InitCollectionState(Collection* _this, ManagedBuffer* first, ManagedBuffer* second, SlotList* items, TransformState* state)
	{
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 4), first);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 32), second);
		// The slot list at offset 152 is the one CheckCollectionCapacity counts in 64-byte steps.
		Module1.CopySlotList((SlotList*)((byte*)_this + 152), items);
		// The state at offset 60 is filled field by field in the same layout CopyTransformState
		// uses.
		TransformState* target = (TransformState*)((byte*)_this + 60);
		*(int*)((byte*)target + 4) = *(int*)((byte*)state + 4);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 8), (ManagedBuffer*)((byte*)state + 8));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 36), (ManagedBuffer*)((byte*)state + 36));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 64), (ManagedBuffer*)((byte*)state + 64));
	}

	internal static unsafe void CheckCollectionCapacity(Collection* _this, Collection.Item* item)
	{
		// A zero begin word means no storage, so the count is 0 without reading the end word.
		uint itemsBegin = (uint)(*(int*)((byte*)item + 4));
		// Items are 28 bytes each: begin 1000 and end 1056 give 2 items.
		int itemCount = itemsBegin == 0u ? 0 : (*(int*)((byte*)item + 8) - (int)itemsBegin) / 28;
		uint slotsBegin = (uint)(*(int*)((byte*)_this + 152 + 4));
		// Slots are 64 bytes each, counted by a shift of 6: begin 2000 and end 2128 give 2 slots.
		int slotCount = slotsBegin == 0u ? 0 : (*(int*)((byte*)_this + 152 + 8) - (int)slotsBegin) >> 6;
		// The item goes to AppendItemCopy for the lists at offset 168 only when both counts match,
		// as in the 2 and 2 example; otherwise nothing changes.
		if (itemCount == slotCount)
		{
			Module1.AppendItemCopy((ItemLists*)((byte*)_this + 168), item);
		}
	}

	internal static unsafe Priority GetCollectionPriority(Collection* _this)
	{
		// A Collection always ranks 0, whatever its embedded state holds.
		return (Priority)0;
	}

	internal static unsafe void InitZhState(zh* _this, ManagedBuffer* name, TransformState* state)
	{
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 4), name);
		// The zh record embeds its state at offset 32 in the same layout CopyTransformState uses.
		TransformState* target = (TransformState*)((byte*)_this + 32);
		*(int*)((byte*)target + 4) = *(int*)((byte*)state + 4);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 8), (ManagedBuffer*)((byte*)state + 8));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 36), (ManagedBuffer*)((byte*)state + 36));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 64), (ManagedBuffer*)((byte*)state + 64));
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsStringListEmpty(StringList* _this)
	{
		uint begin = (uint)(*(int*)((byte*)_this + 4 + 4));
		// Entries are 4 bytes, with begin at +8 and end at +12; a null begin or a span under 4
		// bytes counts as empty.
		return begin == 0u || ((*(int*)((byte*)_this + 4 + 8) - (int)begin) >> 2) == 0;
	}

	internal static unsafe Allocation* GetStringListVector(StringList* _this)
	{
		// Returns the address of the vector that starts at offset 4, whose begin and end
		// IsStringListEmpty reads; both vector helpers return the same address.
		return (Allocation*)((byte*)_this + 4);
	}

	internal static unsafe Allocation* GetStringListVectorAlt(StringList* _this)
	{
		return (Allocation*)((byte*)_this + 4);
	}

	internal static unsafe void InitDpdState(dpd* _this, ManagedBuffer* name, TransformState* state)
	{
		// The shared counters, including nextBucketId, are reset before the record is filled, so
		// buckets created afterward are numbered from 0 again.
		Module1.oqr = 0;
		Module1.nextBucketId = 0;
		Module1.oqp = 0;
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)_this + 20), name);
		// The dpd embeds its state at offset 48, which makes offset 52 its kind word.
		TransformState* target = (TransformState*)((byte*)_this + 48);
		*(int*)((byte*)target + 4) = *(int*)((byte*)state + 4);
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 8), (ManagedBuffer*)((byte*)state + 8));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 36), (ManagedBuffer*)((byte*)state + 36));
		Module1.AssignManagedBuffer((ManagedBuffer*)((byte*)target + 64), (ManagedBuffer*)((byte*)state + 64));
	}

	internal static unsafe void ResetDpd(dpd* _this)
	{
	}

	internal static unsafe Priority GetDpdPriority(dpd* _this)
	{
		// The dpd is cast to StringList, so it must begin with that layout, the same one
		// IsDpdEmpty reads.
		return Module1.CountStrings((StringList*)_this);
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsDpdEmpty(dpd* _this)
	{
		// The record counts as empty only when the 4-byte list is empty and the buffer at offset
		// 20 is also reported empty by IsStringEmpty.
		uint begin = (uint)(*(int*)((byte*)_this + 4 + 4));
		bool listEmpty = begin == 0u || ((*(int*)((byte*)_this + 4 + 8) - (int)begin) >> 2) == 0;
		return listEmpty && Module1.IsStringEmpty((ManagedBuffer*)((byte*)_this + 20));
	}

	/// <summary>
	/// Offset 52 is the kind word of the embedded state at 48. Setting it to -1 makes that state
	/// rank 0 in GetTransformStatePriority.
	/// </summary>
	internal static unsafe void SetDpdFlag(dpd* _this, [MarshalAs(UnmanagedType.I1)] bool value)
	{
		// The flag is passed on to ClearStrings; the buffer at 20 is cleared afterward, so after
		// the call IsDpdEmpty depends on what those two calls leave.
		Module1.ClearStrings((StringList*)_this, value);
		Module1.ClearString((ManagedBuffer*)((byte*)_this + 20));
		*(int*)((byte*)_this + 52) = -1;
	}

	internal static unsafe Context* ZeroContext(Context* _this)
	{
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		*(int*)((byte*)_this + 12) = 0;
		return _this;
	}

	internal static unsafe void ClearContext(Context* _this)
	{
		// Entry cleanup is left entirely to DestroyBucketEntries.
		Module1.DestroyBucketEntries(_this);
	}

	internal static unsafe BucketEntryCursor* ReadContextFirst(Context* _this, BucketEntryCursor* begin)
	{
		*(Int32*)begin = *(int*)((byte*)_this + 4);
		return begin;
	}

	internal static unsafe BucketEntryCursor* ReadContextSecond(Context* _this, BucketEntryCursor* end)
	{
		*(Int32*)end = *(int*)((byte*)_this + 8);
		return end;
	}

	[return: MarshalAs(UnmanagedType.I1)]
	internal static unsafe bool IsContextEmpty(Context* _this)
	{
		uint begin = (uint)(*(int*)((byte*)_this + 4));
		// Entries are 244 bytes, so a span under 244 bytes also counts as empty. Example: begin
		// 4000 and end 4244 give one entry, so the result is false.
		return begin == 0u || (*(int*)((byte*)_this + 8) - (int)begin) / 244 == 0;
	}

	internal static unsafe Cell* ZeroCell(Cell* _this)
	{
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		*(int*)((byte*)_this + 12) = 0;
		return _this;
	}

	internal static unsafe void ClearCell(Cell* _this)
	{
		// Cleanup is left entirely to FreeCell.
		Module1.FreeCell(_this);
	}
}
