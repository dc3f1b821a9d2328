/*
 * Helpers here work on native memory through raw pointers and fixed byte offsets. The release and
 * destroy routines walk fixed-stride records (8, 48, 60 or 124 bytes) or single nodes, passing
 * each embedded handle to DropUse, and some of them also free the node through Delete. Cursor and
 * position helpers hold a single pointer in their first word; they step it by the element stride
 * and compare cursors by address. A bit reader builds 16- and 32-bit values from chunks of at most
 * 8 bits. Range initializers write minimum, maximum and bit-count fields at the offsets that the
 * matching IsValueInRange overloads read later, so the two sets of offsets must stay in step.
 */
using System.Runtime.InteropServices ;
using Microsoft.VisualC ;

internal partial class Module1
{
	/// <summary>
	/// Steps through contiguous 124-byte records from first up to, but not including, last, calling
	/// Destroy on each one. The range must be a whole number of records, or the loop never meets last.
	/// </summary>
	internal unsafe static void DestroyElements ( NativeRecord124* first , NativeRecord124* last , NativeFillHandle* allocator )
	{
		NativeRecord124* current ;
		NativeRecord124* end ;
		end = last ;
		for ( current = first ; current != end ; current = ( NativeRecord124* ) ( ( byte* ) current + 124 ) )
		{
			Destroy ( current ) ;
		}
	}
	/// <summary>
	/// Swaps the two bytes through a temporary. Passing the same pointer twice leaves the byte
	/// unchanged.
	/// </summary>
	internal unsafe static void SwapBytes ( sbyte* first , sbyte* second )
	{
		sbyte temp ;
		temp = * first ;
		* first = * second ;
		* second = temp ;
	}
	/// <summary>
	/// Returns the cursor unchanged. The slice argument is not read.
	/// </summary>
	internal unsafe static Cursor* PassThrough ( Cursor* cursor , NativeSliceHandle* slice )
	{
		return cursor ;
	}
	/// <summary>
	/// Tears down the block's contents through Destroy but leaves its storage allocated. Only
	/// ReleaseBlockWithFlags with bit 0 set also frees the block.
	/// </summary>
	internal unsafe static void ReleaseBlock ( Block* block )
	{
		Destroy ( block ) ;
	}
	internal unsafe static Locator* PassThrough ( Locator* locator , NativeSliceHandle* slice )
	{
		return locator ;
	}
	/// <summary>
	/// Passes the handle stored inside the node to DropUse. The node itself is not freed here, so
	/// the caller still owns its memory.
	/// </summary>
	internal unsafe static void ReleaseHandle ( SharedMapNode* holder )
	{
		HandleCell* cell ;
		TextHandle* text ;
		HandlePart* part ;
		// The three steps add up to 12 + 16 + 4 = 32 bytes from holder to the cell that holds the
		// handle pointer. All three offsets must match the native layout of SharedMapNode.
		part = ( HandlePart* ) ( ( byte* ) holder + 12 ) ;
		text = ( TextHandle* ) ( ( byte* ) part + 16 ) ;
		cell = ( HandleCell* ) ( ( byte* ) text + 4 ) ;
		// A null handle pointer is skipped, so a node whose handle was never set can still be
		// released.
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	/// <summary>
	/// Copies the node pointer from source into target. A null target turns the call into a no-op,
	/// and in that case source is never dereferenced.
	/// </summary>
	internal unsafe static void AssignHandle ( SharedMapNode** target , SharedMapNode** source )
	{
		if ( target != null )
		{
			* target = * source ;
		}
	}
	/// <summary>
	/// The table handle lies 12 + 4 = 16 bytes into the node. Destroy runs on it in place, and the
	/// node memory is left for the caller.
	/// </summary>
	internal unsafe static void ReleaseTableMapNode ( TableMapNode* holder )
	{
		TableMapEntry* body ;
		body = ( TableMapEntry* ) ( ( byte* ) holder + 12 ) ;
		Destroy ( ( NativeTableHandle* ) ( ( byte* ) body + 4 ) ) ;
	}
	/// <summary>
	/// Bit 0 of flags decides whether the block memory itself is released through Delete after its
	/// contents are torn down. The pointer is returned either way, so callers must not use it once
	/// bit 0 was set.
	/// </summary>
	internal unsafe static void* ReleaseBlockWithFlags ( Block* block , uint flags )
	{
		Destroy ( block ) ;
		if ( ( flags & 1u ) != 0 )
		{
			Delete ( block ) ;
		}
		return block ;
	}
	/// <summary>
	/// Performs the same 32-byte-offset handle release as ReleaseHandle, then frees the node when
	/// bit 0 of flags is set. DropUse runs before Delete because the handle lives inside the node
	/// being freed.
	/// </summary>
	internal unsafe static void* ReleaseHandleWithFlags ( SharedMapNode* holder , uint flags )
	{
		HandleCell* cell ;
		TextHandle* text ;
		HandlePart* part ;
		part = ( HandlePart* ) ( ( byte* ) holder + 12 ) ;
		text = ( TextHandle* ) ( ( byte* ) part + 16 ) ;
		cell = ( HandleCell* ) ( ( byte* ) text + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
		if ( ( flags & 1u ) != 0 )
		{
			Delete ( holder ) ;
		}
		return holder ;
	}
	/// <summary>
	/// Destroys the table handle at offset 16 and frees the node when bit 0 is set. The returned
	/// pointer is dangling after a Delete.
	/// </summary>
	internal unsafe static void* ReleaseHandleWithFlags ( TableMapNode* holder , uint flags )
	{
		TableMapEntry* body ;
		body = ( TableMapEntry* ) ( ( byte* ) holder + 12 ) ;
		Destroy ( ( NativeTableHandle* ) ( ( byte* ) body + 4 ) ) ;
		if ( ( flags & 1u ) != 0 )
		{
			Delete ( holder ) ;
		}
		return holder ;
	}
	/// <summary>
	/// Has the same body as ReleaseHandle: the handle at offset 32 is dropped and the node stays
	/// allocated.
	/// </summary>
	internal unsafe static void ReleaseHandleContents ( SharedMapNode* holder )
	{
		HandleCell* cell ;
		TextHandle* text ;
		HandlePart* part ;
		part = ( HandlePart* ) ( ( byte* ) holder + 12 ) ;
		text = ( TextHandle* ) ( ( byte* ) part + 16 ) ;
		cell = ( HandleCell* ) ( ( byte* ) text + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	internal unsafe static void ReleaseTableMapNodeContents ( TableMapNode* holder )
	{
		TableMapEntry* body ;
		body = ( TableMapEntry* ) ( ( byte* ) holder + 12 ) ;
		Destroy ( ( NativeTableHandle* ) ( ( byte* ) body + 4 ) ) ;
	}
	/// <summary>
	/// Takes the entry directly rather than its node, so the table handle sits at offset 4 here
	/// instead of 16.
	/// </summary>
	internal unsafe static void ReleaseTableMapEntry ( TableMapEntry* body )
	{
		Destroy ( ( NativeTableHandle* ) ( ( byte* ) body + 4 ) ) ;
	}
	/// <summary>
	/// Returns a default DestroyResult without reading either pointer. That type is the tag
	/// parameter taken by the range-destroy overloads such as DestroyHandles.
	/// </summary>
	internal unsafe static DestroyResult EmptyResult ( TokenHandle** first , TokenHandle** last )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	/// <summary>
	/// Entries are 8 bytes each, with a handle pointer at offset 4. Null handles are skipped, and
	/// each non-null handle goes to DropUse but is not freed here.
	/// </summary>
	internal unsafe static void DestroyHandles ( TokenHandle* first , TokenHandle* last , NativeMoveHandle* allocator , DestroyResult tag )
	{
		// The loop advances 8 bytes per entry, so last must be a whole number of entries past
		// first. The allocator and tag are never read.
		for ( ; first != last ; first = ( TokenHandle* ) ( ( byte* ) first + 8 ) )
		{
			HandleCell* cell ;
			cell = ( HandleCell* ) ( ( byte* ) first + 4 ) ;
			if ( * ( Handle** ) cell != null )
			{
				DropUse ( * ( Handle** ) cell ) ;
			}
		}
	}
	internal unsafe static DestroyResult EmptyResult ( Item60** first , Item60** last )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	internal unsafe static DestroyResult EmptyResult ( Item8** first , Item8** last )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	/// <summary>
	/// Item8 entries need no teardown, so the loop body is empty. When first equals last the method
	/// returns at once.
	/// </summary>
	internal unsafe static void NoOpRange ( Item8* first , Item8* last , NativeResetHandle* allocator , DestroyResult tag )
	{
		for ( ; first != last ; first = ( Item8* ) ( ( byte* ) first + 8 ) )
		{
		}
	}
	internal unsafe static ByteResult EmptyResult ( byte** first , byte** last )
	{
		ByteResult result = default ( ByteResult ) ;
		return result ;
	}
	internal unsafe static void NoOpRange ( byte* first , byte* last , NativeSwapHandle* allocator , ByteResult tag )
	{
	}
	internal unsafe static DestroyResult EmptyResult ( Item48** first , Item48** last )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	/// <summary>
	/// Walks 48-byte items and calls Destroy on each. It does not free their storage.
	/// </summary>
	internal unsafe static void DestroyItems ( Item48* first , Item48* last , NativeCloneHandle* allocator , DestroyResult tag )
	{
		for ( ; first != last ; first = ( Item48* ) ( ( byte* ) first + 48 ) )
		{
			Destroy ( first ) ;
		}
	}
	/// <summary>
	/// Walks 60-byte items and calls Destroy on each.
	/// </summary>
	internal unsafe static void DestroyItems60 ( Item60* first , Item60* last , NativeAssignHandle* allocator , DestroyResult tag )
	{
		for ( ; first != last ; first = ( Item60* ) ( ( byte* ) first + 60 ) )
		{
			Destroy ( first ) ;
		}
	}
	internal unsafe static DestroyResult EmptyResult ( NativeRecord124** first , NativeRecord124** last )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	/// <summary>
	/// Performs the same 124-byte walk as the other DestroyElements overload but advances first
	/// itself. The allocator and tag are not read.
	/// </summary>
	internal unsafe static void DestroyElements ( NativeRecord124* first , NativeRecord124* last , NativeFillHandle* allocator , DestroyResult tag )
	{
		for ( ; first != last ; first = ( NativeRecord124* ) ( ( byte* ) first + 124 ) )
		{
			Destroy ( first ) ;
		}
	}
	/// <summary>
	/// Releases a single entry the same way one iteration of DestroyHandles does. The allocator is
	/// not used.
	/// </summary>
	internal unsafe static void ReleaseEntry ( NativeMoveHandle* allocator , TokenHandle* entry )
	{
		HandleCell* cell ;
		cell = ( HandleCell* ) ( ( byte* ) entry + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	internal unsafe static void NoOp ( NativeResetHandle* allocator , Item8* item )
	{
	}
	/// <summary>
	/// These single-element forms each forward to Destroy. The allocator argument is not read, and
	/// the element's storage is not freed.
	/// </summary>
	internal unsafe static void DestroyItem ( NativeCloneHandle* allocator , Item48* item )
	{
		Destroy ( item ) ;
	}
	internal unsafe static void DestroyEntry ( NativeAssignHandle* allocator , Item60* item )
	{
		Destroy ( item ) ;
	}
	internal unsafe static void DestroyElement ( NativeFillHandle* allocator , NativeRecord124* element )
	{
		Destroy ( element ) ;
	}
	/// <summary>
	/// Returns null on every call without reading context or key. Every NullLookup overload below
	/// does the same.
	/// </summary>
	internal unsafe static void* NullLookup ( PrimaryContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( SecondaryContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( TertiaryContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	/// <summary>
	/// The handle pointer at offset 12 goes to ReleaseIfNotNull, which both drops and frees it. The
	/// handle-cell releases elsewhere in this file only call DropUse.
	/// </summary>
	internal unsafe static void ReleaseNested ( NestedRecord* record )
	{
		ReleaseIfNotNull ( * ( Handle** ) ( ( byte* ) record + 12 ) ) ;
	}
	internal unsafe static void* NullLookup ( NestedRecord* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( FallbackContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( CacheContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( ScopeContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( SessionContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( LocalContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( RemoteContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( SharedContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	/// <summary>
	/// DropUse runs before Delete, so the handle's uses are released while its memory is still
	/// valid. A null handle does nothing.
	/// </summary>
	internal unsafe static void ReleaseIfNotNull ( Handle* handle )
	{
		if ( handle != null )
		{
			DropUse ( handle ) ;
			Delete ( handle ) ;
		}
	}
	/// <summary>
	/// These overloads return a default DestroyResult. The cursor and target arguments are not
	/// read.
	/// </summary>
	internal unsafe static DestroyResult EmptyResult ( RangeCursor* cursor , TokenHandle** target )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	internal unsafe static DestroyResult EmptyResult ( RangeCursor48* cursor , Item48** target )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	/// <summary>
	/// Has the same body as ReleaseEntry, without the allocator parameter.
	/// </summary>
	internal unsafe static void ReleaseEntryHandle ( TokenHandle* entry )
	{
		HandleCell* cell ;
		cell = ( HandleCell* ) ( ( byte* ) entry + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	internal unsafe static void NoOp ( Item8* item )
	{
	}
	internal unsafe static void DestroyElement ( NativeRecord124* element )
	{
		Destroy ( element ) ;
	}
	/// <summary>
	/// Calls DropUse without a null check, so handle must not be null. It is freed only when bit 0 of
	/// flags is set.
	/// </summary>
	internal unsafe static void* ReleaseWithFlags ( Handle* handle , uint flags )
	{
		DropUse ( handle ) ;
		if ( ( flags & 1u ) != 0 )
		{
			Delete ( handle ) ;
		}
		return handle ;
	}
	/// <summary>
	/// Drops the handle held at offset 4, and on bit 0 deletes the entry itself, not the handle. A
	/// null handle pointer skips DropUse but still permits the Delete.
	/// </summary>
	internal unsafe static void* ReleaseEntryWithFlags ( TokenHandle* entry , uint flags )
	{
		HandleCell* cell ;
		cell = ( HandleCell* ) ( ( byte* ) entry + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
		if ( ( flags & 1u ) != 0 )
		{
			Delete ( entry ) ;
		}
		return entry ;
	}
	/// <summary>
	/// Destroys the element's contents and, on bit 0, frees the 124-byte record. The pointer is
	/// returned either way.
	/// </summary>
	internal unsafe static void* DestroyElementWithFlags ( NativeRecord124* element , uint flags )
	{
		Destroy ( element ) ;
		if ( ( flags & 1u ) != 0 )
		{
			Delete ( element ) ;
		}
		return element ;
	}
	/// <summary>
	/// Drops the handle stored at offset 4 of owner when it is not null. The owner's storage is
	/// untouched. The bsv overload below has the same body.
	/// </summary>
	internal unsafe static void ReleaseOwnedHandle ( cso* owner )
	{
		HandleCell* cell ;
		cell = ( HandleCell* ) ( ( byte* ) owner + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	internal unsafe static void ReleaseOwnedHandle ( bsv* owner )
	{
		HandleCell* cell ;
		cell = ( HandleCell* ) ( ( byte* ) owner + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	/// <summary>
	/// Delegates to AssignShared. The allocator is not used.
	/// </summary>
	internal unsafe static void ReplaceEntry ( NativeMoveHandle* allocator , TokenHandle* target , TokenHandle* source )
	{
		AssignShared ( target , source ) ;
	}
	/// <summary>
	/// The cursor's first word points at the current entry, and this reads it without moving the
	/// cursor.
	/// </summary>
	internal unsafe static TokenHandle* GetCurrent ( RangeCursor* cursor )
	{
		TokenHandle* current ;
		current = * ( TokenHandle** ) cursor ;
		return current ;
	}
	/// <summary>
	/// Steps the stored pointer by 8 bytes, the same entry stride DestroyHandles uses. It returns
	/// the same cursor so calls can be chained.
	/// </summary>
	internal unsafe static RangeCursor* Advance ( RangeCursor* cursor )
	{
		* ( byte** ) cursor = * ( byte** ) cursor + 8 ;
		return cursor ;
	}
	internal unsafe static Item48* GetCurrent ( RangeCursor48* cursor )
	{
		Item48* current ;
		current = * ( Item48** ) cursor ;
		return current ;
	}
	/// <summary>
	/// Steps the stored pointer by 48 bytes, matching the stride used by DestroyItems.
	/// </summary>
	internal unsafe static RangeCursor48* AdvanceItem ( RangeCursor48* cursor )
	{
		* ( byte** ) cursor = * ( byte** ) cursor + 48 ;
		return cursor ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool NotEquals ( RangeCursor48* first , RangeCursor48* second )
	{
		int same ;
		if ( * ( byte** ) first == * ( byte** ) second )
		{
			same = 1 ;
		}
		else
		{
			same = 0 ;
		}
		int differs ;
		if ( same == 0 )
		{
			differs = 1 ;
		}
		else
		{
			differs = 0 ;
		}
		bool result ;
		result = differs != 0 ;
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool Equals ( RangeCursor48* first , RangeCursor48* second )
	{
		int same ;
		if ( * ( byte** ) first == * ( byte** ) second )
		{
			same = 1 ;
		}
		else
		{
			same = 0 ;
		}
		bool result ;
		result = same != 0 ;
		return result ;
	}
	/// <summary>
	/// Stores the span's pointer at offset 4 into position. CopyLastPointer reads offset 8, so
	/// together they give first and last for AllocateRange.
	/// </summary>
	internal unsafe static BytePosition* CopyFirstPointer ( NativeSpan* span , BytePosition* position )
	{
		byte* pointer ;
		pointer = * ( byte** ) ( ( byte* ) span + 4 ) ;
		* ( byte** ) position = pointer ;
		return position ;
	}
	internal unsafe static BytePosition* CopyLastPointer ( NativeSpan* span , BytePosition* position )
	{
		byte* pointer ;
		pointer = * ( byte** ) ( ( byte* ) span + 8 ) ;
		* ( byte** ) position = pointer ;
		return position ;
	}
	internal unsafe static BytePosition* SetPointer ( BytePosition* position , byte* pointer )
	{
		* ( byte** ) position = pointer ;
		return position ;
	}
	/// <summary>
	/// Reinterprets span as a NativeSwapHandle for UninitializedCopy and returns whatever pointer
	/// that call returns.
	/// </summary>
	internal unsafe static byte* AllocateRange ( NativeSpan* span , BytePosition first , BytePosition last , byte* destination )
	{
		byte* result ;
		result = UninitializedCopy ( first , last , destination , ( NativeSwapHandle* ) span ) ;
		return result ;
	}
	internal unsafe static DestroyResult EmptyResult ( BytePosition* position , byte** target )
	{
		DestroyResult result = default ( DestroyResult ) ;
		return result ;
	}
	/// <summary>
	/// A null target skips the store. value is dereferenced only when target is non-null, and it
	/// must then be valid.
	/// </summary>
	internal unsafe static void StoreByte ( NativeSwapHandle* allocator , byte* target , byte* value )
	{
		if ( target != null )
		{
			* target = * value ;
		}
	}
	internal unsafe static void NoOp ( NativeSwapHandle* allocator , byte* target )
	{
	}
	internal unsafe static byte* GetPointer ( BytePosition* position )
	{
		byte* pointer ;
		pointer = * ( byte** ) position ;
		return pointer ;
	}
	/// <summary>
	/// Moves the position forward by one byte, because BytePosition steps through plain bytes.
	/// </summary>
	internal unsafe static BytePosition* Increment ( BytePosition* position )
	{
		* ( byte** ) position = * ( byte** ) position + 1 ;
		return position ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool NotEquals ( BytePosition* first , BytePosition* second )
	{
		int same ;
		if ( * ( byte** ) first == * ( byte** ) second )
		{
			same = 1 ;
		}
		else
		{
			same = 0 ;
		}
		int differs ;
		if ( same == 0 )
		{
			differs = 1 ;
		}
		else
		{
			differs = 0 ;
		}
		bool result ;
		result = differs != 0 ;
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool Equals ( BytePosition* first , BytePosition* second )
	{
		int same ;
		if ( * ( byte** ) first == * ( byte** ) second )
		{
			same = 1 ;
		}
		else
		{
			same = 0 ;
		}
		bool result ;
		result = same != 0 ;
		return result ;
	}
	internal unsafe static void AssignByte ( byte* target , byte* value )
	{
		if ( target != null )
		{
			* target = * value ;
		}
	}
	internal unsafe static void NoOp ( byte* target )
	{
	}
	internal unsafe static void NoOp ( void* first , void* second )
	{
	}
	/// <summary>
	/// Ignores size and returns pointer unchanged.
	/// </summary>
	internal unsafe static void* PassPointer ( uint size , void* pointer )
	{
		void* result ;
		result = pointer ;
		return result ;
	}
	/// <summary>
	/// The text handle lies 12 bytes into the buffer, and GetText resolves it to a character
	/// pointer.
	/// </summary>
	internal unsafe static sbyte* GetBufferPointer ( TextBuffer* buffer )
	{
		sbyte* text ;
		text = GetText ( ( NativeRefHandle* ) ( ( byte* ) buffer + 12 ) ) ;
		return text ;
	}
	/// <summary>
	/// Overwrites all 32 bits of the code with value and returns the same pointer.
	/// </summary>
	internal unsafe static ErrorSink.ErrorCode* SetErrorCode ( ErrorSink.ErrorCode* code , uint value )
	{
		* ( uint* ) code = value ;
		return code ;
	}
	/// <summary>
	/// The reader keeps a byte base pointer at offset 0 and a bit position at offset 8. For a bit
	/// position of 19, 19 &gt;&gt; 3 = 2, so the result is base + 2; the 3 bits within that byte
	/// are dropped.
	/// </summary>
	internal unsafe static byte* GetCurrentBytePointer ( BitReader* reader )
	{
		byte* pointer ;
		pointer = * ( byte** ) reader + ( * ( uint* ) ( ( byte* ) reader + 8 ) >> 3 ) ;
		return pointer ;
	}
	/// <summary>
	/// Returns the same byte offset GetCurrentBytePointer adds, without the base pointer.
	/// </summary>
	internal unsafe static uint GetByteOffset ( BitReader* reader )
	{
		uint offset ;
		offset = * ( uint* ) ( ( byte* ) reader + 8 ) >> 3 ;
		return offset ;
	}
	/// <summary>
	/// ReadByte, ReadUInt16 and ReadUInt32 forward to ReadBits8, ReadBits16 and ReadBits32 in turn.
	/// </summary>
	internal unsafe static byte ReadByte ( BitReader* reader )
	{
		byte value ;
		value = ReadBits8 ( reader ) ;
		return value ;
	}
	internal unsafe static ushort ReadUInt16 ( BitReader* reader )
	{
		ushort value ;
		value = ReadBits16 ( reader ) ;
		return value ;
	}
	internal unsafe static uint ReadUInt32 ( BitReader* reader )
	{
		uint value ;
		value = ReadBits32 ( reader ) ;
		return value ;
	}
	/// <summary>
	/// Sets the start value, zeroes the 64-bit field at offset 8 and stores the mode at offset 16.
	/// InitRangeStart does the same with mode 0.
	/// </summary>
	internal unsafe static ValueRange* InitRangeStartWithKind ( ValueRange* range , ulong start , RangeKind mode )
	{
		* ( ulong* ) range = start ;
		* ( ulong* ) ( ( byte* ) range + 8 ) = 0 ;
		* ( RangeKind* ) ( ( byte* ) range + 16 ) = mode ;
		return range ;
	}
	/// <summary>
	/// 0xFF passes through unchanged, and any other value keeps only its low 4 bits. For example,
	/// 0x3A maps to 0x0A and 0xF0 maps to 0x00.
	/// </summary>
	internal static byte MapNibble ( byte value )
	{
		byte result ;
		if ( value == 0xFF )
		{
			result = 0xFF ;
		}
		else
		{
			result = ( byte ) ( value & 0xF ) ;
		}
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal static bool IsHighBitSet ( byte value )
	{
		bool result ;
		int set ;
		if ( ( value & 0x80 ) != 0 )
		{
			set = 1 ;
		}
		else
		{
			set = 0 ;
		}
		result = set != 0 ;
		return result ;
	}
	/// <summary>
	/// Drops the handle at offset 4 of the slot when it is set. The slot is not freed.
	/// </summary>
	internal unsafe static void ReleaseSlot ( Slot* slot )
	{
		HandleCell* cell ;
		cell = ( HandleCell* ) ( ( byte* ) slot + 4 ) ;
		if ( * ( Handle** ) cell != null )
		{
			DropUse ( * ( Handle** ) cell ) ;
		}
	}
	/// <summary>
	/// Reads the count at offset 0 and the byte pointer at offset 4, then passes them to AreAllBitsSet.
	/// </summary>
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsBitRangeSet ( BitSpan* span )
	{
		bool result ;
		uint count ;
		count = * ( uint* ) span ;
		result = AreAllBitsSet ( * ( byte** ) ( ( byte* ) span + 4 ) , count ) ;
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsBitRangeSet ( byte* bytes , uint count )
	{
		bool result ;
		result = true ;
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsBitRangeClear ( BitSpan* span )
	{
		bool result ;
		uint count ;
		count = * ( uint* ) span ;
		result = IsBitRangeSet ( * ( byte** ) ( ( byte* ) span + 4 ) , count ) ;
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsBitRangeClear ( byte* bytes , uint count )
	{
		bool result ;
		result = true ;
		return result ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsBitRangeMixed ( BitSpan* span )
	{
		bool result ;
		uint count ;
		count = * ( uint* ) span ;
		result = IsBitRangeClear ( * ( byte** ) ( ( byte* ) span + 4 ) , count ) ;
		return result ;
	}
	/// <summary>
	/// Adds index bytes to the byte pointer stored at offset 4. The index is not compared with the
	/// count at offset 0, so callers keep it in range. GetOffsetPointer computes the same address.
	/// </summary>
	internal unsafe static byte* GetBytePointerAt ( BitSpan* span , uint index )
	{
		byte* pointer ;
		pointer = * ( byte** ) ( ( byte* ) span + 4 ) + index ;
		return pointer ;
	}
	/// <summary>
	/// Reads the count from offset 0, the same field InitializeSpan writes.
	/// </summary>
	internal unsafe static uint GetCount ( BitSpan* span )
	{
		uint count ;
		count = * ( uint* ) span ;
		return count ;
	}
	/// <summary>
	/// Reads the pointer stored in the slot's first word. GetHeadPointer and GetTailPointer further
	/// down do the same for their handles.
	/// </summary>
	internal unsafe static FieldNode* GetFieldPointer ( Slot* slot )
	{
		FieldNode* field ;
		field = * ( FieldNode** ) slot ;
		return field ;
	}
	internal unsafe static byte* GetOffsetPointer ( BitSpan* span , uint index )
	{
		byte* pointer ;
		pointer = * ( byte** ) ( ( byte* ) span + 4 ) + index ;
		return pointer ;
	}
	/// <summary>
	/// Builds a value from up to 16 bits, taking the width from offset 4 of the reader and capping
	/// it at 16. Bits are fetched through ReadBitmapRange in chunks of at most 8, and each chunk is
	/// ORed in above the bits already gathered.
	/// </summary>
	internal unsafe static ushort ReadBits16 ( BitReader* reader )
	{
		uint width ;
		if ( 16u < * ( uint* ) ( ( byte* ) reader + 4 ) )
		{
			width = 16 ;
		}
		else
		{
			width = * ( uint* ) ( ( byte* ) reader + 4 ) ;
		}
		uint total = width ;
		uint remaining = total ;
		ushort value = 0 ;
		// For a width of 12 in mode 0, the chunks are bits [0,8) shifted by 0, then [8,12) shifted
		// by 8. In mode 1 they are [4,12) shifted by 0, then [0,4) shifted by 8, so the high
		// source bits land in the low result bits.
		while ( remaining != 0 )
		{
			uint chunk ;
			if ( remaining < 8 )
			{
				chunk = remaining ;
			}
			else
			{
				chunk = 8 ;
			}
			uint start = 0 ;
			uint end = 0 ;
			// The int at offset 16 picks the chunk order. Any value other than 0 or 1 leaves start
			// and end at 0 for every chunk.
			switch ( * ( int* ) ( ( byte* ) reader + 16 ) )
			{
				case 0 :
					start = total - remaining ;
					end = total - remaining + chunk ;
					break ;
				case 1 :
					start = remaining - chunk ;
					end = remaining ;
					break ;
			}
			// The shift is the number of bits already consumed, so each chunk lands just above the
			// previous one whichever mode was chosen.
			value = ( ushort ) ( value | ( uint ) ReadBitmapRange ( reader , start , end ) << ( int ) ( total - remaining ) ) ;
			remaining = remaining - chunk ;
		}
		return value ;
	}
	/// <summary>
	/// Follows the same chunked scheme as ReadBits16, but with the width capped at 32 and the
	/// result held in a uint.
	/// </summary>
	internal unsafe static uint ReadBits32 ( BitReader* reader )
	{
		uint width ;
		if ( 32u < * ( uint* ) ( ( byte* ) reader + 4 ) )
		{
			width = 32 ;
		}
		else
		{
			width = * ( uint* ) ( ( byte* ) reader + 4 ) ;
		}
		uint total = width ;
		uint remaining = total ;
		uint value = 0 ;
		while ( remaining != 0 )
		{
			uint chunk ;
			if ( remaining < 8 )
			{
				chunk = remaining ;
			}
			else
			{
				chunk = 8 ;
			}
			uint start = 0 ;
			uint end = 0 ;
			switch ( * ( int* ) ( ( byte* ) reader + 16 ) )
			{
				case 0 :
					start = total - remaining ;
					end = total - remaining + chunk ;
					break ;
				case 1 :
					start = remaining - chunk ;
					end = remaining ;
					break ;
			}
			value = value | ( uint ) ReadBitmapRange ( reader , start , end ) << ( int ) ( total - remaining ) ;
			remaining = remaining - chunk ;
		}
		return value ;
	}
	internal unsafe static HeadNode* GetHeadPointer ( BufferHandle* handle )
	{
		HeadNode* head ;
		head = * ( HeadNode** ) handle ;
		return head ;
	}
	internal unsafe static TailNode* GetTailPointer ( SetHandle* handle )
	{
		TailNode* tail ;
		tail = * ( TailNode** ) handle ;
		return tail ;
	}
	internal unsafe static void* NullLookup ( ReaderContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( WriterContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( BufferContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( StreamContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	internal unsafe static void* NullLookup ( PipeContext* context , LookupKey* key )
	{
		void* result ;
		result = null ;
		return result ;
	}
	/// <summary>
	/// Writes the ConfigValue at offset 4 of the record.
	/// </summary>
	internal unsafe static void SetFlags ( NativeRecord92* record , ConfigValue value )
	{
		* ( ConfigValue* ) ( ( byte* ) record + 4 ) = value ;
	}
	/// <summary>
	/// Copies errors into the sink embedded at offset 8. InitializeSecondRange fills the second
	/// sink at offset 64.
	/// </summary>
	internal unsafe static void InitializeFirstRange ( NativeRecord92* record , ErrorSink* errors )
	{
		Copy ( ( ErrorSink* ) ( ( byte* ) record + 8 ) , errors ) ;
	}
	internal unsafe static void InitializeSecondRange ( NativeRecord92* record , ErrorSink* errors )
	{
		Copy ( ( ErrorSink* ) ( ( byte* ) record + 64 ) , errors ) ;
	}
	/// <summary>
	/// Returns the uint at offset 4.
	/// </summary>
	internal unsafe static uint GetLength ( Sized* sized )
	{
		uint length ;
		length = * ( uint* ) ( ( byte* ) sized + 4 ) ;
		return length ;
	}
	/// <summary>
	/// Reads a byte count at offset 4 and multiplies it by 8 to give bits; for example, 6 bytes
	/// gives 48.
	/// </summary>
	internal unsafe static uint GetBitLength ( SizedBits* sized )
	{
		uint length ;
		length = ( uint ) ( * ( int* ) ( ( byte* ) sized + 4 ) * 8 ) ;
		return length ;
	}
	/// <summary>
	/// The subtraction is unsigned, so inputs below 3 wrap: 2 gives 4294967295. SubtractTwo wraps
	/// the same way for inputs below 2.
	/// </summary>
	internal static uint SubtractThree ( uint value )
	{
		uint result ;
		result = value - 3 ;
		return result ;
	}
	internal static uint SubtractTwo ( uint value )
	{
		uint result ;
		result = value - 2 ;
		return result ;
	}
	/// <summary>
	/// Writes the count at offset 0 and the byte pointer at offset 4, the layout that GetCount,
	/// GetBytePointerAt and IsBitRangeSet read.
	/// </summary>
	internal unsafe static BitSpan* InitializeSpan ( BitSpan* span , uint count , byte* bytes )
	{
		* ( uint* ) span = count ;
		* ( byte** ) ( ( byte* ) span + 4 ) = bytes ;
		return span ;
	}
	/// <summary>
	/// Writes minimum at offset 0, maximum at 4 and the bit count at 8. IsValueInRange and
	/// GetMaskBits read those same offsets.
	/// </summary>
	internal unsafe static RangeSpan32* InitializeRange32 ( RangeSpan32* range , uint minimum , uint maximum , uint bits )
	{
		* ( uint* ) range = minimum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 8 ) = bits ;
		return range ;
	}
	/// <summary>
	/// The byte ranges keep minimum at 0, maximum at 1 and bits at 4. The ushort ranges use 0, 2
	/// and 4, and the ulong ranges use 0, 8 and 16, each matching its IsValueInRange overload.
	/// </summary>
	internal unsafe static ByteRange* InitializeByteRange ( ByteRange* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static UShortRange* InitializeUShortRange ( UShortRange* range , ushort minimum , ushort maximum , uint bits )
	{
		* ( ushort* ) range = minimum ;
		* ( ushort* ) ( ( byte* ) range + 2 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static UShortRange2* InitializeUShortRange ( UShortRange2* range , ushort minimum , ushort maximum , uint bits )
	{
		* ( ushort* ) range = minimum ;
		* ( ushort* ) ( ( byte* ) range + 2 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ByteRange2* InitializeByteRange ( ByteRange2* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static UShortRange3* InitializeUShortRange ( UShortRange3* range , ushort minimum , ushort maximum , uint bits )
	{
		* ( ushort* ) range = minimum ;
		* ( ushort* ) ( ( byte* ) range + 2 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ByteRange3* InitializeByteRange ( ByteRange3* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ULongRange* InitializeULongRange ( ULongRange* range , ulong minimum , ulong maximum , uint bits )
	{
		* ( ulong* ) range = minimum ;
		* ( ulong* ) ( ( byte* ) range + 8 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 16 ) = bits ;
		return range ;
	}
	internal unsafe static ByteRange4* InitializeByteRange ( ByteRange4* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ByteRange5* InitializeByteRange ( ByteRange5* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ByteRange6* InitializeByteRange ( ByteRange6* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ULongRange2* InitializeULongRange ( ULongRange2* range , ulong minimum , ulong maximum , uint bits )
	{
		* ( ulong* ) range = minimum ;
		* ( ulong* ) ( ( byte* ) range + 8 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 16 ) = bits ;
		return range ;
	}
	internal unsafe static ByteRange7* InitializeByteRange ( ByteRange7* range , byte minimum , byte maximum , uint bits )
	{
		* ( byte* ) range = minimum ;
		* ( ( byte* ) range + 1 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 4 ) = bits ;
		return range ;
	}
	internal unsafe static ULongRange3* InitializeULongRange ( ULongRange3* range , ulong minimum , ulong maximum , uint bits )
	{
		* ( ulong* ) range = minimum ;
		* ( ulong* ) ( ( byte* ) range + 8 ) = maximum ;
		* ( uint* ) ( ( byte* ) range + 16 ) = bits ;
		return range ;
	}
	/// <summary>
	/// Keeps only the low `bits` bits of the value, then checks min &lt;= value &lt;= max with both
	/// bounds inclusive. Returns false and reports through ReportInvalid when the value is out of range.
	/// </summary>
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( RangeSpan32* range , uint value , ErrorSink* errors )
	{
		uint bit ;
		uint mask = 0 ;
		// Sets one mask bit for each counted bit, so a count of 4 yields 0xF.
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 8 ) ; bit = bit + 1 )
		{
			mask = mask | 1u << ( int ) bit ;
		}
		value = value & mask ;
		bool valid ;
		// Both bounds are inclusive. With bits 4, minimum 2 and maximum 9, value 0x25 is masked to
		// 5 and passes, while 0x2C becomes 12 and is reported.
		if ( value < * ( uint* ) range || value > * ( uint* ) ( ( byte* ) range + 4 ) )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( ByteRange* range , byte value , ErrorSink* errors )
	{
		uint bit ;
		byte mask = 0 ;
		// The bit count sits at offset 4 for byte ranges. A count of 8 gives mask 0xFF, so the
		// whole byte is compared.
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 4 ) ; bit = bit + 1 )
		{
			mask = ( byte ) ( mask | 1u << ( int ) bit ) ;
		}
		value = ( byte ) ( value & mask ) ;
		bool valid ;
		if ( value < * ( byte* ) range || value > * ( ( byte* ) range + 1 ) )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( UShortRange* range , ushort value , ErrorSink* errors )
	{
		uint bit ;
		ushort mask = 0 ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 4 ) ; bit = bit + 1 )
		{
			mask = ( ushort ) ( mask | 1u << ( int ) bit ) ;
		}
		value = ( ushort ) ( value & mask ) ;
		bool valid ;
		if ( value < * ( ushort* ) range || value > * ( ushort* ) ( ( byte* ) range + 2 ) )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( UShortRange2* range , ushort value , ErrorSink* errors )
	{
		// This overload does not compare value against bounds. Bits set in the minimum field are
		// ignored, and each other bit below the count must equal the same bit of the maximum
		// field.
		uint bit ;
		bool valid ;
		bool mismatch = false ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 4 ) ; bit = bit + 1 )
		{
			// With minimum 0x0F, maximum 0x50 and 8 bits, bits 0 to 3 are ignored and bits 4 to 7
			// must read 0101. So 0x53 passes, while 0x63 fails at bit 4, where the loop stops.
			if ( ( * ( ushort* ) range >> ( int ) bit & 1 ) == 0 && ( value >> ( int ) bit & 1 ) != ( * ( ushort* ) ( ( byte* ) range + 2 ) >> ( int ) bit & 1 ) )
			{
				mismatch = true ;
				break ;
			}
		}
		if ( mismatch )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( ULongRange* range , ulong value , ErrorSink* errors )
	{
		uint bit ;
		bool valid ;
		bool mismatch = false ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 16 ) ; bit = bit + 1 )
		{
			if ( ( * ( ulong* ) range >> ( int ) bit & 1 ) == 0 && ( value >> ( int ) bit & 1 ) != ( * ( ulong* ) ( ( byte* ) range + 8 ) >> ( int ) bit & 1 ) )
			{
				mismatch = true ;
				break ;
			}
		}
		if ( mismatch )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( ByteRange5* range , byte value , ErrorSink* errors )
	{
		uint bit ;
		byte mask = 0 ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 4 ) ; bit = bit + 1 )
		{
			mask = ( byte ) ( mask | 1u << ( int ) bit ) ;
		}
		value = ( byte ) ( value & mask ) ;
		bool valid ;
		if ( value < * ( byte* ) range || value > * ( ( byte* ) range + 1 ) )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( ByteRange6* range , byte value , ErrorSink* errors )
	{
		uint bit ;
		bool valid ;
		bool mismatch = false ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 4 ) ; bit = bit + 1 )
		{
			if ( ( * ( byte* ) range >> ( int ) bit & 1 ) == 0 && ( value >> ( int ) bit & 1 ) != ( * ( ( byte* ) range + 1 ) >> ( int ) bit & 1 ) )
			{
				mismatch = true ;
				break ;
			}
		}
		if ( mismatch )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	[ return : MarshalAs(UnmanagedType.U1) ]
	internal unsafe static bool IsValueInRange ( ULongRange3* range , ulong value , ErrorSink* errors )
	{
		uint bit ;
		ulong mask = 0 ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 16 ) ; bit = bit + 1 )
		{
			mask = mask | 1ul << ( int ) bit ;
		}
		value = value & mask ;
		bool valid ;
		if ( value < * ( ulong* ) range || value > * ( ulong* ) ( ( byte* ) range + 8 ) )
		{
			ReportInvalid ( range , value , errors ) ;
			valid = false ;
		}
		else
		{
			valid = true ;
		}
		return valid ;
	}
	/// <summary>
	/// Returns the same mask IsValueInRange builds from the count at offset 8: 5 gives 0x1F, and 0
	/// gives 0.
	/// </summary>
	internal unsafe static uint GetMaskBits ( RangeSpan32* range )
	{
		uint bit ;
		uint mask = 0 ;
		for ( bit = 0 ; bit < * ( uint* ) ( ( byte* ) range + 8 ) ; bit = bit + 1 )
		{
			mask = mask | 1u << ( int ) bit ;
		}
		uint result = mask ;
		return result ;
	}
}
