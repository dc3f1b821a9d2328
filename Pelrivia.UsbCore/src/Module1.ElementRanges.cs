/*
 * Range helpers over raw memory for several fixed-size layouts: 244-byte bucket entries, 28-byte
 * buffer records, 92-byte transform states, 44-byte items, 64-byte slots, 4-byte link pointers and
 * 88-byte chunk records. Element ranges are walked as [first, last) by adding the element size to
 * a byte pointer, and each element goes through a per-element assign, copy, construct or destroy
 * helper, while link ranges are moved in bulk with MoveMemoryChecked. Many methods ignore their
 * policy, tag, flag or copier arguments, and several return only the policy pointer or a default
 * tag. Buffer3 keeps 32-bit begin, end and capacity-end pointers at offsets 4, 8 and 12;
 * AllocateBuffer sets them, and FreeBuffer destroys the used records, frees the block and zeroes
 * all three.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	// Methods
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SameToken(Bounds* left, Bounds* right)
	{
		// The first 32-bit word of a Bounds is the record address that TokenToRecord returns, so
		// two tokens are equal when they refer to the same record.
		return *(int*)left == *(int*)right;
	}

	/// <summary>
	/// Moves the stored address forward in place by count 92-byte TransformState elements. For
	/// example, count 3 adds 276 bytes and a negative count moves backward. The same pointer is
	/// returned so calls can be chained.
	/// </summary>
	internal static unsafe Position* AdvancePosition(Position* position, int count)
	{
		*(int*)position += count * 92;
		return position;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SamePosition(Position* left, Position* right)
	{
		// Compares the stored 32-bit addresses, the same way SameToken does for Bounds.
		return *(int*)left == *(int*)right;
	}

	/// <summary>
	/// Reinterprets the context pointer as the NodeCopier that UninitializedCopyBuckets expects and
	/// returns that call's result unchanged.
	/// </summary>
	internal static unsafe Bucket2.BucketEntry* MoveBucketRange(Context* context, Proxy first, Proxy last, Bucket2.BucketEntry* destination)
	{
		return UninitializedCopyBuckets(first, last, destination, (NodeCopier*)context);
	}

	/// <summary>
	/// Destroys each entry in place without freeing memory, and does nothing when first equals
	/// last. last must be a whole number of 244-byte steps from first, or the loop never meets it.
	/// The copier argument is not read.
	/// </summary>
	internal static unsafe void DestroyBucketRange(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, NodeCopier* copier)
	{
		Bucket2.BucketEntry* current = first;
		while (current != last)
		{
			DestroyBucketEntry(current);
			current = (Bucket2.BucketEntry*)((byte*)current + 244);
		}
	}

	internal static unsafe Link2** CopyLinkRange(Link2** first, Link2** last, Link2** destination)
	{
		// The byte distance shifted right by 2 gives the number of 4-byte pointers. For example, a
		// 12-byte span is 3 links, byteCount is 12 and end is destination plus 12.
		int count = (int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		// For an empty range MoveMemoryChecked is never called, and the returned end equals
		// destination.
		if (count > 0)
		{
			// The same byteCount is passed as both the destination size and the source size, so
			// the caller must make sure destination has room for the whole range.
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Writes the one pointer held in value into count consecutive slots; count 0 writes nothing.
	/// The copier is not read.
	/// </summary>
	internal static unsafe void CopyLinkCount(Link2** destination, uint count, Link2** value, LinkCopier* copier)
	{
		Link2** cursor = destination;
		uint remaining = count;
		while (remaining > 0)
		{
			*(int*)cursor = *(int*)value;
			remaining--;
			cursor = (Link2**)((byte*)cursor + 4);
		}
	}

	/// <summary>
	/// Assigns value to every entry through CopyBucket, so each target must already hold
	/// constructed buffers that can be overwritten.
	/// </summary>
	internal static unsafe void CopyBucketRange(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, Bucket2.BucketEntry* value)
	{
		Bucket2.BucketEntry* current = first;
		while (current != last)
		{
			CopyBucket(current, value);
			current = (Bucket2.BucketEntry*)((byte*)current + 244);
		}
	}

	/// <summary>
	/// Both pointers step back one 244-byte entry before each copy. destination is therefore the
	/// end of the target range, and the value returned is its start. Copying last to first keeps
	/// source elements intact when the target overlaps the source at higher addresses.
	/// </summary>
	internal static unsafe Bucket2.BucketEntry* MoveBucketRangeBackward(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, Bucket2.BucketEntry* destination)
	{
		Bucket2.BucketEntry* source = last;
		Bucket2.BucketEntry* target = destination;
		while (source != first)
		{
			source = (Bucket2.BucketEntry*)((byte*)source - 244);
			target = (Bucket2.BucketEntry*)((byte*)target - 244);
			CopyBucket(target, source);
		}
		return target;
	}

	/// <summary>
	/// Assigns records one by one in forward order and returns the target position just past the
	/// last record written.
	/// </summary>
	internal static unsafe ManagedBuffer* CopyRecordRange(ManagedBuffer* first, ManagedBuffer* last, ManagedBuffer* destination)
	{
		ManagedBuffer* source = first;
		ManagedBuffer* target = destination;
		while (source != last)
		{
			AssignManagedBuffer(target, source);
			target = (ManagedBuffer*)((byte*)target + 28);
			source = (ManagedBuffer*)((byte*)source + 28);
		}
		return target;
	}

	/// <summary>
	/// Destroys each 28-byte record in place and frees nothing; the copier is not read.
	/// </summary>
	internal static unsafe void DestroyRecordRange(ManagedBuffer* first, ManagedBuffer* last, TokenCopier* copier)
	{
		ManagedBuffer* current = first;
		while (current != last)
		{
			DestroyManagedBuffer(current);
			current = (ManagedBuffer*)((byte*)current + 28);
		}
	}

	/// <summary>
	/// Fills every record in the range with value through AssignManagedBuffer.
	/// </summary>
	internal static unsafe void CopyRecordsForward(ManagedBuffer* first, ManagedBuffer* last, ManagedBuffer* value)
	{
		ManagedBuffer* current = first;
		while (current != last)
		{
			AssignManagedBuffer(current, value);
			current = (ManagedBuffer*)((byte*)current + 28);
		}
	}

	/// <summary>
	/// Runs from the back like MoveRecordRangeBackward for buckets, but uses CopyManagedBuffer
	/// rather than AssignManagedBuffer, and returns the start of the written target range.
	/// </summary>
	internal static unsafe ManagedBuffer* MoveRecordsBackward(ManagedBuffer* first, ManagedBuffer* last, ManagedBuffer* destination)
	{
		ManagedBuffer* source = last;
		ManagedBuffer* target = destination;
		while (source != first)
		{
			source = (ManagedBuffer*)((byte*)source - 28);
			target = (ManagedBuffer*)((byte*)target - 28);
			CopyManagedBuffer(target, source);
		}
		return target;
	}

	/// <summary>
	/// Forwards unchanged to AssignBundles, which fills the range with value.
	/// </summary>
	internal static unsafe void MoveBundles(TransformState* first, TransformState* last, TransformState* value)
	{
		AssignBundles(first, last, value);
	}

	/// <summary>
	/// The default DefaultValue2 tag only selects the ConstructItemsTagged overload; its contents
	/// are never used.
	/// </summary>
	internal static unsafe void ConstructItems(Collection.Item* first, Collection.Item* last, FlagCopier* copier)
	{
		DefaultValue2 tag = default(DefaultValue2);
		ConstructItemsTagged(first, last, copier, tag);
	}

	/// <summary>
	/// This overload takes item pointers and fills the range with value through AssignItems.
	/// </summary>
	internal static unsafe void CopyBucketRange(Collection.Item* first, Collection.Item* last, Collection.Item* value)
	{
		AssignItems(first, last, value);
	}

	/// <summary>
	/// The body is empty, so link elements, which are plain pointers, get no per-element cleanup.
	/// </summary>
	internal static unsafe void ReleaseLinks(Link2** first, Link2** last, LinkCopier* copier)
	{
	}

	/// <summary>
	/// Does the same bulk move as CopyLinkRange, but computes the count as unsigned; the allocation
	/// argument is not read.
	/// </summary>
	internal static unsafe Link2** CopyLinkBlock(Allocation* allocation, Link2** first, Link2** last, Link2** destination)
	{
		uint count = (uint)(int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = (int)count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Writes the pointer held in value into each 4-byte slot of [first, last).
	/// </summary>
	internal static unsafe void AssignLinks(Link2** first, Link2** last, Link2** value)
	{
		Link2** current = first;
		while (current != last)
		{
			*(int*)current = *(int*)value;
			current = (Link2**)((byte*)current + 4);
		}
	}

	/// <summary>
	/// Places the moved block so that it ends at destinationEnd. For example, 2 links with
	/// destinationEnd at byte 64 gives start at byte 56, which is also the value returned.
	/// </summary>
	internal static unsafe Link2** ShiftLinks(Link2** first, Link2** last, Link2** destinationEnd)
	{
		int count = (int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = count * 4;
		Link2** start = (Link2**)((byte*)destinationEnd - byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(start, (uint)byteCount, first, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Returns the policy pointer unchanged; the range arguments are not read.
	/// </summary>
	internal static unsafe Policy* BeginSink(Policy* policy, Collection.Slot** first, Collection.Slot** last)
	{
		return policy;
	}

	/// <summary>
	/// Returns an empty tag without reading either pointer.
	/// </summary>
	internal static unsafe DefaultValue2 EmptyUnit(Collection.Slot** first, Collection.Slot** last)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Each 64-byte slot holds a 28-byte buffer at offset 0 followed by a flag byte at 28, and a
	/// second buffer at 32 followed by a flag byte at 60. Bytes 29–31 and 61–63 are not copied.
	/// Returns the destination position after the last slot written; policy, tag and flag are not
	/// read.
	/// </summary>
	internal static unsafe Collection.Slot* CopySlots(Collection.Slot* first, Collection.Slot* last, Collection.Slot* destination, Policy policy, DefaultValue2 tag, Flag flag)
	{
		while (first != last)
		{
			AssignManagedBuffer((ManagedBuffer*)destination, (ManagedBuffer*)first);
			*((byte*)destination + 28) = *((byte*)first + 28);
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 32), (ManagedBuffer*)((byte*)first + 32));
			*((byte*)destination + 60) = *((byte*)first + 60);
			destination = (Collection.Slot*)((byte*)destination + 64);
			first = (Collection.Slot*)((byte*)first + 64);
		}
		return destination;
	}

	/// <summary>
	/// Returns a default DefaultValue2 without reading either pointer.
	/// </summary>
	internal static unsafe DefaultValue2 CopyIfNotNull(Bucket2.BucketEntry** first, Bucket2.BucketEntry** last)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Works like DestroyBucketRange; the extra tag argument is not read.
	/// </summary>
	internal static unsafe void DestroyBuckets(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, NodeCopier* copier, DefaultValue2 tag)
	{
		while (first != last)
		{
			DestroyBucketEntry(first);
			first = (Bucket2.BucketEntry*)((byte*)first + 244);
		}
	}

	/// <summary>
	/// This overload for item pointers also returns only a default value.
	/// </summary>
	internal static unsafe DefaultValue2 CopyIfNotNull(Collection.Item** first, Collection.Item** last)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Returns the policy pointer unchanged; the range arguments are not read.
	/// </summary>
	internal static unsafe Policy* BeginLinkSink(Policy* policy, Link2*** first, Link2*** last)
	{
		return policy;
	}

	/// <summary>
	/// Returns a default ByteTag without reading either pointer.
	/// </summary>
	internal static unsafe ByteTag EmptyTag(Link2*** first, Link2*** last)
	{
		return default(ByteTag);
	}

	/// <summary>
	/// Does the same bulk 4-byte-pointer move as CopyLinkRange and returns destination plus the
	/// byte count; policy, tag and flag are not read.
	/// </summary>
	internal static unsafe Link2** CopyLinksTagged(Link2** first, Link2** last, Link2** destination, Policy policy, ByteTag tag, Flag flag)
	{
		int count = (int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Writes the pointer held in value into count slots, the same as CopyLinkCount; the extra
	/// arguments are not read.
	/// </summary>
	internal static unsafe void FillLinksTagged(Link2** destination, uint count, Link2** value, LinkCopier* copier, ByteTag tag, Flag flag)
	{
		Link2** cursor = destination;
		uint remaining = count;
		while (remaining > 0)
		{
			*(int*)cursor = *(int*)value;
			remaining--;
			cursor = (Link2**)((byte*)cursor + 4);
		}
	}

	/// <summary>
	/// Assigns value to every entry through CopyBucket, walking the first parameter itself forward.
	/// </summary>
	internal static unsafe void CopyBucketsForward(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, Bucket2.BucketEntry* value)
	{
		while (first != last)
		{
			CopyBucket(first, value);
			first = (Bucket2.BucketEntry*)((byte*)first + 244);
		}
	}

	/// <summary>
	/// Returns the policy pointer unchanged.
	/// </summary>
	internal static unsafe Policy* BeginBucketSink(Policy* policy, Bucket2.BucketEntry** first, Bucket2.BucketEntry** last)
	{
		return policy;
	}

	/// <summary>
	/// Returns a default DefaultValue without reading the pointer.
	/// </summary>
	internal static unsafe DefaultValue EmptyItemHolder(Bucket2.BucketEntry** first)
	{
		return default(DefaultValue);
	}

	/// <summary>
	/// Copies backward like MoveBucketRangeBackward, so destination is the end of the target and
	/// the start of the written range is returned.
	/// </summary>
	internal static unsafe Bucket2.BucketEntry* MoveBucketsBackwardTagged(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, Bucket2.BucketEntry* destination, Policy policy, DefaultValue tag, Flag flag)
	{
		Bucket2.BucketEntry* source = last;
		Bucket2.BucketEntry* target = destination;
		while (source != first)
		{
			source = (Bucket2.BucketEntry*)((byte*)source - 244);
			target = (Bucket2.BucketEntry*)((byte*)target - 244);
			CopyBucket(target, source);
		}
		return target;
	}

	/// <summary>
	/// Returns the policy pointer unchanged.
	/// </summary>
	internal static unsafe Policy* BeginRecordSink(Policy* policy, ManagedBuffer** first, ManagedBuffer** last)
	{
		return policy;
	}

	/// <summary>
	/// Returns a default tag without reading either pointer.
	/// </summary>
	internal static unsafe DefaultValue2 EmptyRecordUnit(ManagedBuffer** first, ManagedBuffer** last)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Forward record assignment that advances the parameters themselves, and returns the
	/// destination position after the last record written.
	/// </summary>
	internal static unsafe ManagedBuffer* MoveRecordsTagged(ManagedBuffer* first, ManagedBuffer* last, ManagedBuffer* destination, Policy policy, DefaultValue2 tag, Flag flag)
	{
		while (first != last)
		{
			AssignManagedBuffer(destination, first);
			destination = (ManagedBuffer*)((byte*)destination + 28);
			first = (ManagedBuffer*)((byte*)first + 28);
		}
		return destination;
	}

	/// <summary>
	/// Destroys each record without freeing storage; copier and tag are not read.
	/// </summary>
	internal static unsafe void DestroyRecordsTagged(ManagedBuffer* first, ManagedBuffer* last, TokenCopier* copier, DefaultValue2 tag)
	{
		while (first != last)
		{
			DestroyManagedBuffer(first);
			first = (ManagedBuffer*)((byte*)first + 28);
		}
	}

	/// <summary>
	/// Fills each record with value through AssignManagedBuffer.
	/// </summary>
	internal static unsafe void AssignRecords(ManagedBuffer* first, ManagedBuffer* last, ManagedBuffer* value)
	{
		while (first != last)
		{
			AssignManagedBuffer(first, value);
			first = (ManagedBuffer*)((byte*)first + 28);
		}
	}

	/// <summary>
	/// Returns a default Filler without reading the pointer.
	/// </summary>
	internal static unsafe Filler EmptyFiller(ManagedBuffer** first)
	{
		return default(Filler);
	}

	/// <summary>
	/// Walks last and destination downward in step, copying each record with CopyManagedBuffer. The
	/// returned pointer is the start of the written target range.
	/// </summary>
	internal static unsafe ManagedBuffer* MoveRecordsBackwardTagged(ManagedBuffer* first, ManagedBuffer* last, ManagedBuffer* destination, Policy policy, Filler tag, Flag flag)
	{
		while (last != first)
		{
			last = (ManagedBuffer*)((byte*)last - 28);
			destination = (ManagedBuffer*)((byte*)destination - 28);
			CopyManagedBuffer(destination, last);
		}
		return destination;
	}

	/// <summary>
	/// Returns the policy pointer unchanged.
	/// </summary>
	internal static unsafe Policy* BeginBundleSink(Policy* policy, TransformState** first, TransformState** last)
	{
		return policy;
	}

	/// <summary>
	/// Returns a default tag without reading either pointer.
	/// </summary>
	internal static unsafe DefaultValue2 EmptyBundleUnit(TransformState** first, TransformState** last)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// A 92-byte TransformState holds an int at offset 4 followed by three 28-byte buffers at 8, 36
	/// and 64, which end exactly at 92. The first 4 bytes are not copied.
	/// </summary>
	internal static unsafe TransformState* CopyBundles(TransformState* first, TransformState* last, TransformState* destination, Policy policy, DefaultValue2 tag, Flag flag)
	{
		while (first != last)
		{
			*(int*)((byte*)destination + 4) = *(int*)((byte*)first + 4);
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 8), (ManagedBuffer*)((byte*)first + 8));
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 36), (ManagedBuffer*)((byte*)first + 36));
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 64), (ManagedBuffer*)((byte*)first + 64));
			destination = (TransformState*)((byte*)destination + 92);
			first = (TransformState*)((byte*)first + 92);
		}
		return destination;
	}

	/// <summary>
	/// value is never read when the range is empty. Otherwise the field addresses inside value are
	/// computed once, before the loop, and reused for every element.
	/// </summary>
	internal static unsafe void AssignBundles(TransformState* first, TransformState* last, TransformState* value)
	{
		if (first != last)
		{
			int* kind = (int*)((byte*)value + 4);
			ManagedBuffer* firstBuffer = (ManagedBuffer*)((byte*)value + 8);
			ManagedBuffer* secondBuffer = (ManagedBuffer*)((byte*)value + 36);
			ManagedBuffer* thirdBuffer = (ManagedBuffer*)((byte*)value + 64);
			while (first != last)
			{
				*(int*)((byte*)first + 4) = *kind;
				AssignManagedBuffer((ManagedBuffer*)((byte*)first + 8), firstBuffer);
				AssignManagedBuffer((ManagedBuffer*)((byte*)first + 36), secondBuffer);
				AssignManagedBuffer((ManagedBuffer*)((byte*)first + 64), thirdBuffer);
				first = (TransformState*)((byte*)first + 92);
			}
		}
	}

	/// <summary>
	/// Returns a default DefaultValue without reading the pointer.
	/// </summary>
	internal static unsafe DefaultValue EmptyBundleHolder(TransformState** first)
	{
		return default(DefaultValue);
	}

	/// <summary>
	/// A 44-byte item holds a Cell at offset 0, a Reference at 16, ints at 32 and 36, and a byte at
	/// 40. Bytes 41–43 are not written. The source field addresses are taken once, before the loop.
	/// </summary>
	internal static unsafe void AssignItems(Collection.Item* first, Collection.Item* last, Collection.Item* value)
	{
		if (first != last)
		{
			Reference* reference = (Reference*)((byte*)value + 16);
			int* firstValue = (int*)((byte*)value + 32);
			int* secondValue = (int*)((byte*)value + 36);
			byte* flagValue = (byte*)value + 40;
			while (first != last)
			{
				AssignCell((Cell*)first, (Cell*)value);
				AssignReference((Reference*)((byte*)first + 16), reference);
				*(int*)((byte*)first + 32) = *firstValue;
				*(int*)((byte*)first + 36) = *secondValue;
				*((byte*)first + 40) = *flagValue;
				first = (Collection.Item*)((byte*)first + 44);
			}
		}
	}

	/// <summary>
	/// This overload for item pointers returns the policy pointer unchanged.
	/// </summary>
	internal static unsafe Policy* BeginBucketSink(Policy* policy, Collection.Item** first, Collection.Item** last)
	{
		return policy;
	}

	/// <summary>
	/// Returns a default DefaultValue without reading the pointer.
	/// </summary>
	internal static unsafe DefaultValue EmptyItemHolder(Collection.Item** first)
	{
		return default(DefaultValue);
	}

	/// <summary>
	/// The body is empty, so there is no cleanup for pointer elements, just as in ReleaseLinks.
	/// </summary>
	internal static unsafe void ReleaseLinksTagged(Link2** first, Link2** last, LinkCopier* copier, ByteTag tag)
	{
	}

	/// <summary>
	/// Does the same bulk pointer move as CopyLinkRange; the copier is not read.
	/// </summary>
	internal static unsafe Link2** CopyLinksWithMarker(Link2** first, Link2** last, Link2** destination, LinkCopier* copier)
	{
		uint count = (uint)(int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = (int)count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Fills the range with the pointer held in value by advancing first itself.
	/// </summary>
	internal static unsafe void AssignLinksForward(Link2** first, Link2** last, Link2** value)
	{
		while (first != last)
		{
			*(int*)first = *(int*)value;
			first = (Link2**)((byte*)first + 4);
		}
	}

	/// <summary>
	/// Returns a default DefaultValue without reading the pointer.
	/// </summary>
	internal static unsafe DefaultValue EmptyLinkHolder(Link2*** first)
	{
		return default(DefaultValue);
	}

	/// <summary>
	/// Places the block so it ends at destinationEnd and returns its start, the same as ShiftLinks.
	/// </summary>
	internal static unsafe Link2** ShiftLinksTagged(Link2** first, Link2** last, Link2** destinationEnd, Policy policy, DefaultValue tag, Flag flag)
	{
		int count = (int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = count * 4;
		Link2** start = (Link2**)((byte*)destinationEnd - byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(start, (uint)byteCount, first, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Copies one slot with the same layout CopySlots uses: two buffers, each followed by a flag
	/// byte.
	/// </summary>
	internal static unsafe Collection.Slot* CopySlot(Collection.Slot* target, Collection.Slot* source)
	{
		AssignManagedBuffer((ManagedBuffer*)target, (ManagedBuffer*)source);
		*((byte*)target + 28) = *((byte*)source + 28);
		AssignManagedBuffer((ManagedBuffer*)((byte*)target + 32), (ManagedBuffer*)((byte*)source + 32));
		*((byte*)target + 60) = *((byte*)source + 60);
		return target;
	}

	/// <summary>
	/// A 244-byte entry holds five 28-byte buffers at 0, 28, 56, 84 and 112, ints at 140 and 144,
	/// and a byte at 148. An embedded 92-byte TransformState at 152 (152 + 92 = 244) follows and is
	/// copied the same way CopyBundles copies one, skipping its first 4 bytes.
	/// </summary>
	internal static unsafe Bucket2.BucketEntry* CopyBucket(Bucket2.BucketEntry* target, Bucket2.BucketEntry* source)
	{
		AssignManagedBuffer((ManagedBuffer*)target, (ManagedBuffer*)source);
		AssignManagedBuffer((ManagedBuffer*)((byte*)target + 28), (ManagedBuffer*)((byte*)source + 28));
		AssignManagedBuffer((ManagedBuffer*)((byte*)target + 56), (ManagedBuffer*)((byte*)source + 56));
		AssignManagedBuffer((ManagedBuffer*)((byte*)target + 84), (ManagedBuffer*)((byte*)source + 84));
		AssignManagedBuffer((ManagedBuffer*)((byte*)target + 112), (ManagedBuffer*)((byte*)source + 112));
		*(int*)((byte*)target + 140) = *(int*)((byte*)source + 140);
		*(int*)((byte*)target + 144) = *(int*)((byte*)source + 144);
		*((byte*)target + 148) = *((byte*)source + 148);
		byte* targetState = (byte*)target + 152;
		byte* sourceState = (byte*)source + 152;
		*(int*)(targetState + 4) = *(int*)(sourceState + 4);
		AssignManagedBuffer((ManagedBuffer*)(targetState + 8), (ManagedBuffer*)(sourceState + 8));
		AssignManagedBuffer((ManagedBuffer*)(targetState + 36), (ManagedBuffer*)(sourceState + 36));
		AssignManagedBuffer((ManagedBuffer*)(targetState + 64), (ManagedBuffer*)(sourceState + 64));
		return target;
	}

	/// <summary>
	/// Copies one item field by field, with the same layout AssignItems uses.
	/// </summary>
	internal static unsafe Collection.Item* CopyItem(Collection.Item* target, Collection.Item* source)
	{
		AssignCell((Cell*)target, (Cell*)source);
		AssignReference((Reference*)((byte*)target + 16), (Reference*)((byte*)source + 16));
		*(int*)((byte*)target + 32) = *(int*)((byte*)source + 32);
		*(int*)((byte*)target + 36) = *(int*)((byte*)source + 36);
		*((byte*)target + 40) = *((byte*)source + 40);
		return target;
	}

	/// <summary>
	/// A null target is skipped but still counts as constructed. If CopyConstruct throws,
	/// constructed is still false, so the finally block calls NoOp on target before the exception
	/// continues outward. The copier is not read.
	/// </summary>
	internal static unsafe void ConstructBuckets(NodeCopier* copier, Bucket2.BucketEntry* target, Bucket2.BucketEntry* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Destroys one entry without freeing it; the copier is not read.
	/// </summary>
	internal static unsafe void DestroyBucket(NodeCopier* copier, Bucket2.BucketEntry* entry)
	{
		DestroyBucketEntry(entry);
	}

	/// <summary>
	/// Follows the same guarded pattern as ConstructBuckets, but builds a record through
	/// ConstructManagedBuffer.
	/// </summary>
	internal static unsafe void ConstructRecords(TokenCopier* copier, ManagedBuffer* target, ManagedBuffer* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				ConstructManagedBuffer(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Destroys one record without freeing it.
	/// </summary>
	internal static unsafe void DestroyRecord(TokenCopier* copier, ManagedBuffer* record)
	{
		DestroyManagedBuffer(record);
	}

	/// <summary>
	/// Follows the same guarded construct pattern for a TransformState.
	/// </summary>
	internal static unsafe void ConstructBundles(ValueCopier* copier, TransformState* target, TransformState* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Follows the same guarded construct pattern for an item; the copier is not read.
	/// </summary>
	internal static unsafe void ConstructItemsGuarded(FlagCopier* copier, Collection.Item* target, Collection.Item* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Returns a default tag; neither argument is read.
	/// </summary>
	internal static unsafe DefaultValue2 EmptyTokenUnit(Bounds* bounds, ManagedBuffer** record)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Returns a default tag; neither argument is read.
	/// </summary>
	internal static unsafe DefaultValue2 EmptyPositionUnit(Position* position, TransformState** state)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Writes the pointer held in value into count consecutive 4-byte slots.
	/// </summary>
	internal static unsafe void FillLinksSimple(Link2** destination, uint count, Link2** value)
	{
		Link2** cursor = destination;
		uint remaining = count;
		while (remaining > 0)
		{
			*(int*)cursor = *(int*)value;
			remaining--;
			cursor = (Link2**)((byte*)cursor + 4);
		}
	}

	/// <summary>
	/// Steps last and destination back by 244 bytes each time, then copies through CopyBucket.
	/// Returns the start of the written target range.
	/// </summary>
	internal static unsafe Bucket2.BucketEntry* MoveBucketsBackward(Bucket2.BucketEntry* first, Bucket2.BucketEntry* last, Bucket2.BucketEntry* destination, Policy policy, DefaultValue2 tag, Flag flag)
	{
		while (last != first)
		{
			last = (Bucket2.BucketEntry*)((byte*)last - 244);
			destination = (Bucket2.BucketEntry*)((byte*)destination - 244);
			CopyBucket(destination, last);
		}
		return destination;
	}

	/// <summary>
	/// Copies a single record with CopyManagedBuffer and does not return the target.
	/// </summary>
	internal static unsafe void AssignRecordsSimple(ManagedBuffer* target, ManagedBuffer* source)
	{
		CopyManagedBuffer(target, source);
	}

	/// <summary>
	/// Copies backward one 92-byte element at a time, field by field as CopyBundles does, and
	/// returns the start of the written target range.
	/// </summary>
	internal static unsafe TransformState* MoveBundlesBackward(TransformState* first, TransformState* last, TransformState* destination, Policy policy, DefaultValue2 tag, Flag flag)
	{
		while (last != first)
		{
			last = (TransformState*)((byte*)last - 92);
			destination = (TransformState*)((byte*)destination - 92);
			*(int*)((byte*)destination + 4) = *(int*)((byte*)last + 4);
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 8), (ManagedBuffer*)((byte*)last + 8));
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 36), (ManagedBuffer*)((byte*)last + 36));
			AssignManagedBuffer((ManagedBuffer*)((byte*)destination + 64), (ManagedBuffer*)((byte*)last + 64));
		}
		return destination;
	}

	/// <summary>
	/// This item overload steps by 44 bytes and copies each field the way CopyItem does.
	/// </summary>
	internal static unsafe Collection.Item* MoveBucketsBackward(Collection.Item* first, Collection.Item* last, Collection.Item* destination, Policy policy, DefaultValue2 tag, Flag flag)
	{
		while (last != first)
		{
			last = (Collection.Item*)((byte*)last - 44);
			destination = (Collection.Item*)((byte*)destination - 44);
			AssignCell((Cell*)destination, (Cell*)last);
			AssignReference((Reference*)((byte*)destination + 16), (Reference*)((byte*)last + 16));
			*(int*)((byte*)destination + 32) = *(int*)((byte*)last + 32);
			*(int*)((byte*)destination + 36) = *(int*)((byte*)last + 36);
			*((byte*)destination + 40) = *((byte*)last + 40);
		}
		return destination;
	}

	/// <summary>
	/// Does the bulk pointer move and returns destination plus the byte count; copier, tag and flag
	/// are not read.
	/// </summary>
	internal static unsafe Link2** CopyLinksHolder(Link2** first, Link2** last, Link2** destination, LinkCopier* copier, DefaultValue tag, Flag flag)
	{
		uint count = (uint)(int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = (int)count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Moves the block so it ends at destinationEnd and returns its start, the same as ShiftLinks.
	/// </summary>
	internal static unsafe Link2** ShiftLinksBackward(Link2** first, Link2** last, Link2** destinationEnd, Policy policy, ByteTag tag, Flag flag)
	{
		int count = (int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = count * 4;
		Link2** start = (Link2**)((byte*)destinationEnd - byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(start, (uint)byteCount, first, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Follows the same guarded construct pattern as ConstructBuckets, without a copier argument.
	/// </summary>
	internal static unsafe void ConstructBucketsGuarded(Bucket2.BucketEntry* target, Bucket2.BucketEntry* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Destroys one entry in place.
	/// </summary>
	internal static unsafe void DestroyBucketSingle(Bucket2.BucketEntry* entry)
	{
		DestroyBucketEntry(entry);
	}

	/// <summary>
	/// Follows the guarded construct pattern for a single record.
	/// </summary>
	internal static unsafe void ConstructRecordsGuarded(ManagedBuffer* target, ManagedBuffer* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				ConstructManagedBuffer(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Destroys one record in place.
	/// </summary>
	internal static unsafe void DestroyRecordSingle(ManagedBuffer* record)
	{
		DestroyManagedBuffer(record);
	}

	/// <summary>
	/// Follows the guarded construct pattern for a single TransformState.
	/// </summary>
	internal static unsafe void ConstructBundlesGuarded(TransformState* target, TransformState* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Follows the guarded construct pattern for a single item.
	/// </summary>
	internal static unsafe void ConstructItemsSafe(Collection.Item* target, Collection.Item* source)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyConstruct(target, source);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				NoOp(target, target);
			}
		}
	}

	/// <summary>
	/// Always destroys the entry, and frees its memory only when bit 0 of flags is set. For
	/// example, flags 1 or 3 destroy and free, while flags 0 or 2 only destroy. The pointer is
	/// returned either way, so after a free the caller must not dereference it.
	/// </summary>
	internal static unsafe void* FreeSlot(Bucket2.BucketEntry* entry, uint flags)
	{
		DestroyBucketEntry(entry);
		if ((flags & 1) != 0)
		{
			FreeMemory(entry);
		}
		return entry;
	}

	/// <summary>
	/// Works like FreeSlot for one record: destroy, then free only when bit 0 of flags is set.
	/// </summary>
	internal static unsafe void* ReleaseRecords(ManagedBuffer* record, uint flags)
	{
		DestroyManagedBuffer(record);
		if ((flags & 1) != 0)
		{
			FreeMemory(record);
		}
		return record;
	}

	/// <summary>
	/// Builds target from source through ConstructSlot; the copier is not read.
	/// </summary>
	internal static unsafe void AssignSlots(GuidCopier* copier, Collection.Slot* target, Collection.Slot* source)
	{
		ConstructSlot(target, source);
	}

	/// <summary>
	/// Reads the Bounds' first 32-bit word as the record address.
	/// </summary>
	internal static unsafe ManagedBuffer* TokenToRecord(Bounds* bounds)
	{
		return (ManagedBuffer*)(*(int*)bounds);
	}

	/// <summary>
	/// Moves the stored address forward by one 28-byte record.
	/// </summary>
	internal static unsafe Bounds* AdvanceToken(Bounds* bounds)
	{
		*(int*)bounds += 28;
		return bounds;
	}

	/// <summary>
	/// Reads the position's first 32-bit word as a TransformState address.
	/// </summary>
	internal static unsafe TransformState* PositionToBundle(Position* position)
	{
		return (TransformState*)(*(int*)position);
	}

	/// <summary>
	/// Moves the stored address forward by one 92-byte element; AdvancePosition does the same with
	/// count 1.
	/// </summary>
	internal static unsafe Position* StepPosition(Position* position)
	{
		*(int*)position += 92;
		return position;
	}

	/// <summary>
	/// Returns the policy pointer unchanged.
	/// </summary>
	internal static unsafe Policy* BeginLinkSinkSimple(Policy* policy, Link2*** first)
	{
		return policy;
	}

	/// <summary>
	/// Writes the pointer held in value into count slots; policy and flag are not read.
	/// </summary>
	internal static unsafe void FillLinksWithSink(Link2** destination, uint count, Link2** value, Policy policy, Flag flag)
	{
		Link2** cursor = destination;
		uint remaining = count;
		while (remaining > 0)
		{
			*(int*)cursor = *(int*)value;
			remaining--;
			cursor = (Link2**)((byte*)cursor + 4);
		}
	}

	/// <summary>
	/// Does the bulk pointer move and returns destination plus the byte count.
	/// </summary>
	internal static unsafe Link2** CopyLinksPlain(Link2** first, Link2** last, Link2** destination, LinkCopier* copier)
	{
		uint count = (uint)(int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = (int)count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Returns a default tag; neither argument is read.
	/// </summary>
	internal static unsafe DefaultValue2 EmptyProxyUnit(Proxy* proxy, Bucket2.BucketEntry** entry)
	{
		return default(DefaultValue2);
	}

	/// <summary>
	/// Decrements count and advances destination itself, writing the pointer held in value count
	/// times.
	/// </summary>
	internal static unsafe void FillLinksFlagged(Link2** destination, uint count, Link2** value, Flag flag)
	{
		while (count > 0)
		{
			*(int*)destination = *(int*)value;
			count--;
			destination = (Link2**)((byte*)destination + 4);
		}
	}

	/// <summary>
	/// Does the bulk pointer move and returns destination plus the byte count; the extra arguments
	/// are not read.
	/// </summary>
	internal static unsafe Link2** CopyLinksFlaggedTag(Link2** first, Link2** last, Link2** destination, LinkCopier* copier, ByteTag tag, Flag flag)
	{
		uint count = (uint)(int)(((byte*)last - (byte*)first) >> 2);
		int byteCount = (int)count * 4;
		Link2** end = (Link2**)((byte*)destination + byteCount);
		if (count > 0)
		{
			MoveMemoryChecked(destination, (uint)byteCount, first, (uint)byteCount);
		}
		return end;
	}

	/// <summary>
	/// Reads the proxy's first 32-bit word as the address of a bucket entry.
	/// </summary>
	internal static unsafe Bucket2.BucketEntry* ProxyToBucket(Proxy* proxy)
	{
		return (Bucket2.BucketEntry*)(*(int*)proxy);
	}

	/// <summary>
	/// Moves the stored address forward by one 244-byte entry.
	/// </summary>
	internal static unsafe Proxy* StepProxy(Proxy* proxy)
	{
		*(int*)proxy += 244;
		return proxy;
	}

	/// <summary>
	/// Reads the signed int at offset 4 as unsigned, so a negative stored value comes back as a
	/// large count.
	/// </summary>
	internal static unsafe uint Count(Limits* limits)
	{
		return (uint)(*(int*)((byte*)limits + 4));
	}

	/// <summary>
	/// Returns uint.MaxValue without reading limits.
	/// </summary>
	internal static unsafe uint MaxCapacity(Limits* limits)
	{
		return uint.MaxValue;
	}

	/// <summary>
	/// Returns uint.MaxValue without reading limits.
	/// </summary>
	internal static unsafe uint MaxLength(Limits* limits)
	{
		return uint.MaxValue;
	}

	/// <summary>
	/// Treats the wrapper as a ManagedBuffer and builds it from source through
	/// ConstructManagedBuffer.
	/// </summary>
	internal static unsafe Wrapper* AssignWrapper(Wrapper* wrapper, ManagedBuffer* source)
	{
		ConstructManagedBuffer((ManagedBuffer*)wrapper, source);
		return wrapper;
	}

	/// <summary>
	/// Destroys the wrapper's ManagedBuffer storage without freeing the wrapper itself.
	/// </summary>
	internal static unsafe void ReleaseWrapper(Wrapper* wrapper)
	{
		DestroyManagedBuffer((ManagedBuffer*)wrapper);
	}

	/// <summary>
	/// Copy construction: target is built from source through ConstructManagedBuffer.
	/// </summary>
	[SpecialName]
	internal static unsafe Wrapper* CopyWrapper(Wrapper* target, Wrapper* source)
	{
		ConstructManagedBuffer((ManagedBuffer*)target, (ManagedBuffer*)source);
		return target;
	}

	/// <summary>
	/// A ChunkVector begins with its Buffer3, so FreeBuffer releases its records. The running bit
	/// total at offset 16 is left unchanged.
	/// </summary>
	internal static unsafe void ClearVector(ChunkVector* record)
	{
		FreeBuffer((Buffer3*)record);
	}

	/// <summary>
	/// The chunk's offset is set from the current bit total before the total grows. For example, a
	/// total of 12 and a chunk length of 20 give the chunk offset 12 and a new total of 32.
	/// Reversing these two steps would give every chunk the offset of the chunk after it.
	/// </summary>
	internal static unsafe void AppendChunks(ChunkVector* record, Record88* chunk)
	{
		SetRecordOffset(chunk, (uint)(*(int*)((byte*)record + 16)));
		*(int*)((byte*)record + 16) += (int)GetRecordBitLength(chunk);
		PushRecord((Buffer3*)record, chunk);
	}

	/// <summary>
	/// Returns the same address, since the vector begins with its Buffer3.
	/// </summary>
	internal static unsafe Buffer3* VectorBuffer(ChunkVector* record)
	{
		return (Buffer3*)record;
	}

	/// <summary>
	/// Converts the bit total at offset 16 into whole bytes, rounded up. For example, 17 bits gives
	/// 2 full bytes plus 1 for the remainder, so 3.
	/// </summary>
	internal static unsafe uint VectorChunkCount(ChunkVector* record)
	{
		uint bitCount = (uint)(*(int*)((byte*)record + 16));
		int remainder;
		if ((bitCount & 7) == 0)
		{
			remainder = 0;
		}
		else
		{
			remainder = 1;
		}
		return (bitCount >> 3) + (uint)remainder;
	}

	/// <summary>
	/// Zeroes begin, end and capacity end without destroying any records or freeing storage;
	/// FreeBuffer is the routine that does both.
	/// </summary>
	internal static unsafe Buffer3* ResetBuffer(Buffer3* buffer)
	{
		*(int*)((byte*)buffer + 4) = 0;
		*(int*)((byte*)buffer + 8) = 0;
		*(int*)((byte*)buffer + 12) = 0;
		return buffer;
	}

	/// <summary>
	/// Destroys the used records, frees the block and zeroes the pointers, all through FreeBuffer.
	/// </summary>
	internal static unsafe void ReleaseBuffer(Buffer3* buffer)
	{
		FreeBuffer(buffer);
	}

	/// <summary>
	/// Frees the storage block when begin is non-zero, but does not destroy elements one by one,
	/// then zeroes all three pointers.
	/// </summary>
	internal static unsafe void ResetStorage(ByteBuffer* buffer)
	{
		uint first = (uint)(*(int*)((byte*)buffer + 4));
		if (first != 0)
		{
			FreeMemory((void*)first);
		}
		*(int*)((byte*)buffer + 4) = 0;
		*(int*)((byte*)buffer + 8) = 0;
		*(int*)((byte*)buffer + 12) = 0;
	}

	/// <summary>
	/// Returns the number of used 88-byte records. For example, end 264 bytes past begin gives 3. A
	/// zero begin gives 0.
	/// </summary>
	internal static unsafe uint BufferCount(Buffer3* buffer)
	{
		uint first = (uint)(*(int*)((byte*)buffer + 4));
		int count;
		if (first == 0)
		{
			count = 0;
		}
		else
		{
			count = (*(int*)((byte*)buffer + 8) - (int)first) / 88;
		}
		return (uint)count;
	}

	/// <summary>
	/// Stores the begin pointer into the cursor and returns the cursor.
	/// </summary>
	internal static unsafe Cursor* BufferBegin(Buffer3* buffer, Cursor* cursor)
	{
		*(int*)cursor = *(int*)((byte*)buffer + 4);
		return cursor;
	}

	/// <summary>
	/// Stores the end pointer into the cursor, marking one past the last used record.
	/// </summary>
	internal static unsafe Cursor* BufferEnd(Buffer3* buffer, Cursor* cursor)
	{
		*(int*)cursor = *(int*)((byte*)buffer + 8);
		return cursor;
	}

	/// <summary>
	/// Returns the number of allocated record slots, measured to capacity end instead of end.
	/// </summary>
	internal static unsafe uint BufferCapacity(Buffer3* buffer)
	{
		uint first = (uint)(*(int*)((byte*)buffer + 4));
		int count;
		if (first == 0)
		{
			count = 0;
		}
		else
		{
			count = (*(int*)((byte*)buffer + 12) - (int)first) / 88;
		}
		return (uint)count;
	}

	/// <summary>
	/// Returns the same limit that AllocateBuffer checks before allocating.
	/// </summary>
	internal static unsafe uint BufferMaxSize(Buffer3* buffer)
	{
		return 48806446u;
	}

	/// <summary>
	/// The pointers are zeroed first, so a zero count or a thrown length error leaves the buffer
	/// empty. A count of 0 returns false without allocating. On success end equals begin, meaning
	/// no records are used yet, and capacity end is count * 88 bytes past begin; for example, count
	/// 4 puts it 352 bytes past begin.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AllocateBuffer(Buffer3* buffer, uint count)
	{
		*(int*)((byte*)buffer + 4) = 0;
		*(int*)((byte*)buffer + 8) = 0;
		*(int*)((byte*)buffer + 12) = 0;
		if (count == 0)
		{
			return false;
		}
		if (count > 48806446u)
		{
			ThrowLengthError();
		}
		Record88* records = AllocateRecords((BufferCopier*)buffer, count);
		*(int*)((byte*)buffer + 4) = (int)records;
		*(int*)((byte*)buffer + 8) = (int)records;
		*(int*)((byte*)buffer + 12) = ((int)count * 88) + (int)records;
		return true;
	}

	/// <summary>
	/// Destroys each 88-byte record in [first, last) without freeing memory; the buffer argument is
	/// not read.
	/// </summary>
	internal static unsafe void DestroyChunks(Buffer3* buffer, Record88* first, Record88* last)
	{
		Record88* current = first;
		while (current != last)
		{
			DestroyRecord88(current);
			current = (Record88*)((byte*)current + 88);
		}
	}

	/// <summary>
	/// Destroys only the records in [begin, end), the ones in use, before freeing the whole block.
	/// The pointers are then zeroed, so a second call finds begin zero and only writes the zeros
	/// again.
	/// </summary>
	internal static unsafe void FreeBuffer(Buffer3* buffer)
	{
		uint first = (uint)(*(int*)((byte*)buffer + 4));
		if (first != 0)
		{
			Record88* last = (Record88*)(*(int*)((byte*)buffer + 8));
			Record88* current = (Record88*)first;
			while (current != last)
			{
				DestroyRecord88(current);
				current = (Record88*)((byte*)current + 88);
			}
			FreeMemory((void*)(*(int*)((byte*)buffer + 4)));
		}
		*(int*)((byte*)buffer + 4) = 0;
		*(int*)((byte*)buffer + 8) = 0;
		*(int*)((byte*)buffer + 12) = 0;
	}

	/// <summary>
	/// Returns identity unchanged; the copier is not read.
	/// </summary>
	internal static unsafe Identity* IdentityHeap(Identity* identity, BufferCopier* copier)
	{
		return identity;
	}

	/// <summary>
	/// Returns the copier pointer it was given.
	/// </summary>
	internal static unsafe BufferCopier* HeapPassthrough(BufferCopier* copier)
	{
		return copier;
	}
}
