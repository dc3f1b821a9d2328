/*
 * Tracks module startup and shutdown state in statics, and provides small helpers over raw native
 * memory layouts. InitializeModule bumps moduleReferences inside a constrained region and then
 * starts the module. Each stage stores a failure message in a GCHandle kept in the module record,
 * so a failure can be reported as a type load error naming the stage that was running.
 * OnProcessExit and HandleFailure both drop that reference and free the process exit table on the
 * last drop. The remaining helpers read or write fixed offsets in native structures. These include
 * two-word handles whose shared cell sits at +4, vectors with begin at +4 and end at +8, inclusive
 * value ranges, bit readers and zero-terminated lookup tables.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;

internal partial class Module1
{
	/// <summary>
	/// uint.MaxValue is the "unset" sentinel for primaryState; any other value, including 0 and 1,
	/// counts as set.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsPrimarySet()
	{
		if (primaryState != uint.MaxValue)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsPrimaryOne()
	{
		if (primaryState == 1u)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsPrimaryZero()
	{
		if (primaryState == 0u)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the same uint.MaxValue sentinel as IsPrimarySet, applied to secondaryState.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSecondarySet()
	{
		if (secondaryState != uint.MaxValue)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Example: primaryState = 1 with secondaryState = uint.MaxValue gives false; primaryState = 2,
	/// or secondaryState = 5, gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsSetup()
	{
		// True unless primaryState is exactly 0 or 1 and secondaryState is still unset (uint.MaxValue).
		if (primaryState == uint.MaxValue || secondaryState != uint.MaxValue || (primaryState != 1u && primaryState != 0u))
		{
			return true;
		}
		return false;
	}

	internal unsafe static int KeepObjectAlive(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// Example: if the module is started and defaultDomainInitialized is false, the result is true
	/// whatever the default-domain half says.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ShouldSkipUnload()
	{
		// && binds tighter than ||, so this is (IsModuleStarted() && !defaultDomainInitialized) ||
		// (IsDefaultDomain() && !amu && nau == default).
		if (IsModuleStarted() && !defaultDomainInitialized || IsDefaultDomain() && !amu && nau == default(StateFlagEnum))
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsShuttingDown()
	{
		return shuttingDown;
	}

	/// <summary>
	/// These reset helpers each write one static back to zero or its default with a plain store.
	/// OnProcessExit, by contrast, changes exitHandled through Interlocked.
	/// </summary>
	internal static void ResetModuleStarted()
	{
		moduleStarted = 0;
	}

	internal static void ResetExitHandled()
	{
		exitHandled = 0;
	}

	internal static void ClearInitialized()
	{
		initialized = false;
	}

	internal static void ResetAmm()
	{
		amm = default(AegStateHolder.AegStateValue);
	}

	internal static void ResetAmg()
	{
		amg = default(AegStateHolder.AegStateValue);
	}

	internal static void ResetAmp()
	{
		amp = default(AegStateHolder.AegStateValue);
	}

	internal static void ResetAmb()
	{
		amb = default(AegStateHolder.AegStateValue);
	}

	/// <summary>
	/// The message is stored in the module's GCHandle before InitializeDefaultDomain runs. If that
	/// call throws, InitializeModule's catch reads this text and reports the default-domain stage.
	/// The handle must already exist through AllocGcHandle.
	/// </summary>
	internal unsafe static void ReportInitFailure(ModuleHandleNative* module)
	{
		SetHandleTarget((NativeHandle*)module, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultDomain();
	}

	[DebuggerStepThrough]
	internal unsafe static void ReportUnloadRegistrationFailure(ModuleHandleNative* module)
	{
		// Same pattern as ReportInitFailure: record which stage is running, then register
		// OnProcessExit for the process exit event.
		SetHandleTarget((NativeHandle*)module, "The C++ module failed to load during registration for the unload events.\n");
		AddProcessExitHandler(new EventHandler(OnProcessExit));
	}

	internal static void RunCleanup()
	{
		RunProcessExitFunctions();
	}

	/// <summary>
	/// Runs the domain exit functions before clearing any flags. The table is freed only while anf
	/// is set, and anf is cleared afterwards, so a second call does not free it again. amu is
	/// cleared on every call.
	/// </summary>
	internal unsafe static int OnDomainUnload(void* cookie)
	{
		RunDomainExitFunctions();
		defaultDomainInitialized = false;
		if (anf)
		{
			FreeDomainExitTable();
			nau = default(StateFlagEnum);
			anf = false;
		}
		amu = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnProcessExit(object sender, EventArgs e)
	{
		// The exchange on exitHandled lets only the first caller get through after init, so the
		// moduleReferences count drops once per run even if exit is raised again.
		if (moduleStarted != 0 && Interlocked.Exchange(ref exitHandled, 1) == 0)
		{
			// Whether this was the last reference is read before cleanup runs, so FreeProcessExitTable()
			// runs only for the caller that took moduleReferences to zero.
			bool isLast = Interlocked.Decrement(ref moduleReferences) == 0;
			// The exit functions run for whichever caller passed the exchange, not only the one
			// that dropped the count to zero.
			RunProcessExitFunctions();
			if (isLast)
			{
				FreeProcessExitTable();
			}
		}
	}

	/// <summary>
	/// Undoes the reference that InitializeModule took, using the same last-reference test as
	/// OnProcessExit. If cleanup throws, ThrowWithCleanupFailure gets both the original failure and
	/// the cleanup exception. Throws that are not Exception objects pass null instead.
	/// </summary>
	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void HandleFailure(ModuleHandleNative* module, Exception failure)
	{
		try
		{
			bool isLast = Interlocked.Decrement(ref moduleReferences) == 0;
			RunCleanup();
			if (isLast)
			{
				FreeProcessExitTable();
			}
		}
		catch (Exception ex)
		{
			ThrowWithCleanupFailure(failure, ex);
		}
		catch
		{
			ThrowWithCleanupFailure(failure, null);
		}
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void InitializeModule(ModuleHandleNative* module)
	{
		// flag records whether moduleReferences was incremented, so the catch blocks only undo a
		// count that was really taken.
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Stored first so any failure from here on is reported with at least this generic
			// message; later stages may replace it.
			SetHandleTarget((NativeHandle*)module, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in a finally block. Finally blocks are not interrupted partway,
			// so the increment and flag = true happen together.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref moduleReferences);
				flag = true;
			}
			StartModule(module);
		}
		catch (Exception arg)
		{
			if (flag)
			{
				HandleFailure(module, arg);
			}
			// The exception text is whatever message the handle holds at the moment of failure,
			// which names the last stage that set one.
			ThrowTypeLoadException(GetHandleTarget((NativeHandle*)module), arg);
		}
		catch
		{
			if (flag)
			{
				HandleFailure(module, null);
			}
			ThrowTypeLoadException(GetHandleTarget((NativeHandle*)module), null);
		}
	}

	internal unsafe static ModuleHandleNative* AllocateModuleHandle(ModuleHandleNative* module)
	{
		AllocGcHandle((NativeHandle*)module);
		return module;
	}

	internal unsafe static void FreeModuleHandle(ModuleHandleNative* module)
	{
		FreeGcHandle((NativeHandle*)module);
	}

	[DebuggerStepThrough]
	internal unsafe static NativeHandle* AllocGcHandle(NativeHandle* handle)
	{
		// GCHandle.Alloc(null) creates a normal handle with no target. Its value is narrowed to
		// int and kept in the first four bytes of the record, so the handle value must fit in 32
		// bits.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)intPtr.ToPointer();
		return handle;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeGcHandle(NativeHandle* handle)
	{
		// Rebuilds the GCHandle from the stored int and frees it, then zeroes the slot. The slot
		// must hold a handle from AllocGcHandle that has not been freed yet.
		IntPtr intPtr = new IntPtr(*(int*)handle);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)handle = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static NativeHandle* SetHandleTarget(NativeHandle* handle, string message)
	{
		// Replaces the handle's target with the message; the previous string is no longer
		// referenced by the handle. Returns the same pointer so calls can be chained.
		IntPtr intPtr = new IntPtr(*(int*)handle);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = message;
		return handle;
	}

	internal unsafe static string GetHandleTarget(NativeHandle* handle)
	{
		IntPtr intPtr = new IntPtr(*(int*)handle);
		GCHandle gCHandle = (GCHandle)intPtr;
		// The cast requires the target to be a string or null, which holds as long as only
		// SetHandleTarget assigns it.
		return (string)gCHandle.Target;
	}

	internal unsafe static void RegisterUnloadCallback()
	{
		AddDomainExitFunction(&MarkShuttingDown);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureInitialized()
	{
		if (!IsInitialized())
		{
			MarkInitialized();
		}
		return IsInitialized();
	}

	[DebuggerStepThrough]
	internal unsafe static int InitProcessExitTable()
	{
		bool flag = true;
		int result = 0;
		if (EnsureInitialized() == flag)
		{
			// 128 bytes hold 32 four-byte entries, matching processExitCapacity. The next-slot
			// pointer starts equal to the encoded table pointer, which marks the table as empty.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			processExitTable = EncodePointer(intPtr.ToPointer());
			processExitNext = processExitTable;
			processExitCapacity = 32u;
			result = 1;
		}
		// 1 when the table was allocated, 0 when EnsureInitialized reported failure and nothing
		// was allocated.
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int InitDomainExitTable()
	{
		bool flag = true;
		if (EnsureInitialized() == flag)
		{
			// Same 128-byte, 32-entry layout as InitProcessExitTable, kept in the domain-exit
			// statics.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			domainExitTable = EncodePointer(intPtr.ToPointer());
			domainExitNext = domainExitTable;
			domainExitCapacity = 32u;
		}
		// Returns 1 even when initialization fails, unlike InitProcessExitTable, which returns 0 in that
		// case.
		return 1;
	}

	[DebuggerStepThrough]
	internal unsafe static void StoreObjectHandle(ObjectHandleNative* handle, object value)
	{
		*(int*)handle = 0;
		// The slot is cleared first so SetObjectHandle starts from an empty slot.
		SetObjectHandle(handle, value);
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType LoadValueHandle(ObjectHandleNative* handle)
	{
		// A zero slot means no handle and yields null. Otherwise the stored GCHandle target is
		// returned, and it must be a boxed value type for the cast to succeed.
		uint handleValue = (uint)(*(int*)handle);
		if (handleValue != 0u)
		{
			IntPtr ptr = new IntPtr(handleValue);
			return (ValueType)GCHandle.FromIntPtr(ptr).Target;
		}
		return null;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetOwnModuleHandle()
	{
		// Returns the handle of the module that defines ModuleMarker, which ResolveFunctionPointer
		// uses for token lookup.
		return typeof(ModuleMarker).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
	{
		// The parameter carries a metadata method token, not a callable address. It is resolved
		// within the module from GetOwnModuleHandle, and the method's native entry point is
		// returned as the function pointer.
		ModuleHandle moduleHandle = GetOwnModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	internal unsafe static sbyte* GetNameBuffer(NameBufferSource* source)
	{
		// The text is read from the reference handle embedded 12 bytes into the source record.
		sbyte* result = GetText((NativeRefHandle*)((nint)source + 12));
		return result;
	}

	/// <summary>
	/// Layout: a four-byte text pointer at +0, then a one-byte flag at +4.
	/// </summary>
	internal unsafe static StringHandle* InitStringHandle(StringHandle* handle, byte* text, byte flag)
	{
		*(int*)handle = (int)text;
		*(byte*)((nint)handle + 4) = flag;
		return handle;
	}

	/// <summary>
	/// Layout of six ints: bits pointer at +0, width at +4, size at +8, widthKind at +12, orderKind
	/// at +16, flagKind at +20. CreateBitmapHeader writes the same fields and also returns the
	/// pointer.
	/// </summary>
	internal unsafe static void InitBitmapHeader(BitReader* reader, byte* bits, uint width, uint size, BitReader.BitmapWidthKind widthKind, BitReader.BitmapOrderKind orderKind, BitReader.BitmapFlagKind flagKind)
	{
		*(int*)reader = (int)bits;
		*(int*)((nint)reader + 4) = (int)width;
		*(int*)((nint)reader + 8) = (int)size;
		*(int*)((nint)reader + 12) = (int)widthKind;
		*(int*)((nint)reader + 16) = (int)orderKind;
		*(int*)((nint)reader + 20) = (int)flagKind;
	}

	internal unsafe static BitReader* CreateBitmapHeader(BitReader* reader, byte* bits, uint width, uint size, BitReader.BitmapWidthKind widthKind, BitReader.BitmapOrderKind orderKind, BitReader.BitmapFlagKind flagKind)
	{
		*(int*)reader = (int)bits;
		*(int*)((nint)reader + 4) = (int)width;
		*(int*)((nint)reader + 8) = (int)size;
		*(int*)((nint)reader + 12) = (int)widthKind;
		*(int*)((nint)reader + 16) = (int)orderKind;
		*(int*)((nint)reader + 20) = (int)flagKind;
		return reader;
	}

	internal unsafe static uint GetBitmapRowBytes(BitReader* reader)
	{
		// Integer division drops leftover bits: a width of 12 gives 1 byte, and a width of 7 gives
		// 0.
		uint result = (uint)(*(int*)((nint)reader + 4)) / 8u;
		return result;
	}

	internal unsafe static uint GetBitmapWidth(BitReader* reader)
	{
		uint result = (uint)(*(int*)((nint)reader + 4));
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool HasBitmapBits(BitReader* reader)
	{
		int hasBits;
		// True exactly when ReadBits8 returns a nonzero byte.
		if (ReadBits8(reader) == 0)
		{
			hasBits = 0;
		}
		else
		{
			hasBits = 1;
		}
		return (byte)hasBits != 0;
	}

	internal unsafe static ulong GetBitmapValue(BitReader* reader)
	{
		ulong result = ReadBits64(reader);
		return result;
	}

	/// <summary>
	/// Reads the bits from first up to, but not including, last into one byte, with bit i of the
	/// result taken from a chosen source index. The +12 field picks the base direction and the +20
	/// field flips it, while +16 is not consulted. Example with first=2 and last=5: widthKind 0 and
	/// flag 0 read bits 4, 3, 2; widthKind 1 and flag 0 read bits 2, 3, 4. Other widthKind values
	/// leave bitIndex at 0. Only the first eight bits fit in the byte result.
	/// </summary>
	internal unsafe static byte ReadBitmapRange(BitReader* reader, uint first, uint last)
	{
		byte value = 0;
		uint count = last - first;
		uint i = 0u;
		while (i < count)
		{
			uint bitIndex = 0u;
			int widthKind = *(int*)((nint)reader + 12);
			switch (widthKind)
			{
			case 0:
				if (*(int*)((nint)reader + 20) == 0)
				{
					bitIndex = last - i - 1;
				}
				else
				{
					bitIndex = first + i;
				}
				break;
			case 1:
				if (*(int*)((nint)reader + 20) == 0)
				{
					bitIndex = first + i;
				}
				else
				{
					bitIndex = last - i - 1;
				}
				break;
			}
			value = (byte)(value | (byte)((GetBit(reader, bitIndex) ? 1 : 0) << (int)i));
			i++;
		}
		return value;
	}

	internal unsafe static uint GetBitmapByteIndex(BitReader* reader, uint bitIndex)
	{
		// Eight bits per byte: bit 13 lies in byte 1. The reader is not consulted.
		uint byteIndex = bitIndex >> 3;
		return byteIndex;
	}

	internal unsafe static byte GetBitmapBitShift(BitReader* reader, uint bitIndex)
	{
		// Example for bit 13: flagKind 0 counts from the low end and gives shift 5; flagKind 1
		// counts from the high end and gives 7 - 5 = 2. Any other flagKind gives 0.
		int flagKind = *(int*)((nint)reader + 20);
		switch (flagKind)
		{
		case 0:
			return (byte)(bitIndex & 7u);
		case 1:
			return (byte)(7u - (bitIndex & 7u));
		}
		return 0;
	}

	/// <summary>
	/// A zero cell means "nothing held", which the release helpers skip.
	/// </summary>
	internal unsafe static HandleCell* InitOwnedPointer(HandleCell* cell)
	{
		*(int*)cell = 0;
		return cell;
	}

	internal unsafe static void ReleaseOwnedPointer(HandleCell* cell)
	{
		// The cell is left unchanged after release, so each holder must be released only once.
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseAutHandle(AutHandle* handle)
	{
		Destroy((AutBase*)handle);
	}

	internal unsafe static void ReleaseSharedMapHandle(SharedMapHandle* handle)
	{
		Destroy((SharedMap*)handle);
	}

	/// <summary>
	/// Two-word handle layout: target pointer at +0, shared cell at +4. Only the cell is released,
	/// and only when nonzero. The handle release helpers below that read +4 follow the same
	/// pattern.
	/// </summary>
	internal unsafe static void ReleaseTextHandle(TextHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseA81Buffer(a81* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseBufferHandle(BufferHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseStreamHandle(StreamHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static ListHandle* GetListHandle(ListHolder* source)
	{
		// Returns the pointer stored at offset 40 of the holder, not the address of that field.
		ListHandle* result = (ListHandle*)(*(int*)((nint)source + 40));
		return result;
	}

	internal unsafe static void ReleaseListHandle(ListHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseMapHandle(MapHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseSetHandle(SetHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	/// <summary>
	/// Range layout: start at +0, end at +8, kind at +16. Here start and end are both
	/// ulong.MaxValue, so start &gt;= end and RangeContains matches only ulong.MaxValue. The kind
	/// is 3.
	/// </summary>
	internal unsafe static ValueRange* InitRangeDefault(ValueRange* range)
	{
		*(long*)range = -1L;
		*(long*)((nint)range + 8) = -1L;
		*(int*)((nint)range + 16) = 3;
		return range;
	}

	/// <summary>
	/// With end set to 0, start &gt;= end always holds for unsigned values, so the range matches
	/// only start. Example: start 5 contains 5 but not 6.
	/// </summary>
	internal unsafe static ValueRange* InitRangeStart(ValueRange* range, ulong start)
	{
		*(long*)range = (long)start;
		*(long*)((nint)range + 8) = 0L;
		*(int*)((nint)range + 16) = 0;
		return range;
	}

	/// <summary>
	/// Bounds are inclusive. If start &gt;= end, only start itself matches.
	/// </summary>
	internal unsafe static ValueRange* InitRangeBounds(ValueRange* range, ulong start, ulong end)
	{
		*(long*)range = (long)start;
		*(long*)((nint)range + 8) = (long)end;
		*(int*)((nint)range + 16) = 0;
		return range;
	}

	internal unsafe static ValueRange* InitRangeWithKind(ValueRange* range, ulong start, ulong end, RangeKind mode)
	{
		*(long*)range = (long)start;
		*(long*)((nint)range + 8) = (long)end;
		*(int*)((nint)range + 16) = (int)mode;
		return range;
	}

	/// <summary>
	/// Example: start 10 and end 20 contain every value from 10 to 20 inclusive. Start 20 and end
	/// 10 contain only 20, and start == end contains only that value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool RangeContains(ValueRange* range, ulong value)
	{
		bool result;
		if ((ulong)(*(long*)range) >= (ulong)(*(long*)((nint)range + 8)))
		{
			result = (long)value == *(long*)range;
		}
		else
		{
			result = value >= (ulong)(*(long*)range) && value <= (ulong)(*(long*)((nint)range + 8));
		}
		return result;
	}

	internal unsafe static RangeKind GetRangeKind(ValueRange* range)
	{
		RangeKind result = (RangeKind)(*(int*)((nint)range + 16));
		return result;
	}

	internal unsafe static aa5* ResetSet(aa5* set)
	{
		ClearSet(set);
		return set;
	}

	internal unsafe static aa5* ResetSetWithEntry(aa5* set, RangeEntry* entry)
	{
		ClearSet(set);
		*(int*)((nint)set + 72) = (int)entry;
		return set;
	}

	internal unsafe static RangeEntry* InitEntryDefault(RangeEntry* entry)
	{
		*(long*)entry = -1L;
		*(long*)((nint)entry + 8) = -1L;
		*(int*)((nint)entry + 16) = 3;
		*(int*)((nint)entry + 24) = 0;
		// The set begins 28 bytes into the entry, right after the range and the +24 word.
		ClearSet((aa5*)((nint)entry + 28));
		return entry;
	}

	internal unsafe static RangeEntry* FindEntryByKey(ulong key, RangeEntry* entries)
	{
		// Entries are 104 bytes apart, starting with a ValueRange. The scan stops at the first
		// entry whose +24 word is zero, and that terminator is never tested itself. The
		// containment test repeats RangeContains, and the first matching entry is returned.
		for (int i = 0; *(int*)((nint)entries + i * 104 + 24) != 0; i++)
		{
			ValueRange* range = (ValueRange*)((nint)entries + i * 104);
			bool matches;
			if ((ulong)(*(long*)range) >= (ulong)(*(long*)((nint)range + 8)))
			{
				matches = (long)key == *(long*)range;
			}
			else
			{
				matches = key >= (ulong)(*(long*)range) && key <= (ulong)(*(long*)((nint)range + 8));
			}
			if (matches)
			{
				return (RangeEntry*)((nint)entries + i * 104);
			}
		}
		// No entry before the terminator contains the key.
		return null;
	}

	internal unsafe static void ReleaseAjwBuffer(ajw* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseQueueHandle(QueueHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseStackHandle(StackHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseClmBuffer(clm* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static ByteKeyEntry* FindTableEntry(byte key, ByteKeyEntry* table)
	{
		// Entries are 12 bytes with the key byte at +0. The scan stops at the first entry whose +4
		// word is zero, and the first entry whose key matches wins.
		for (int i = 0; *(int*)((nint)table + i * 12 + 4) != 0; i++)
		{
			if (*(byte*)((nint)table + i * 12) == key)
			{
				return (ByteKeyEntry*)((nint)table + i * 12);
			}
		}
		return null;
	}

	internal unsafe static void ReleaseBz4Buffer(bz4* owner)
	{
		// The embedded handle sits at +84, so the cell released is the word at +88.
		ajw* buffer = (ajw*)((nint)owner + 84);
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleasePoolHandle(PoolHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseCacheHandle(CacheHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static ErrorList* AppendErrors(ErrorList* target, ErrorSink* source)
	{
		// Forwards to AppendCodes, treating the list as an ErrorSink, and returns the target so
		// calls can be chained. The overload below does the same for a list source.
		AppendCodes((ErrorSink*)target, source);
		return target;
	}

	internal unsafe static void ClearErrors(ErrorList* target)
	{
		Destroy((ErrorSink*)target);
	}

	[SpecialName]
	internal unsafe static ErrorList* AppendErrors(ErrorList* target, ErrorList* source)
	{
		AppendCodes((ErrorSink*)target, (ErrorSink*)source);
		return target;
	}

	internal unsafe static void ReleaseTokenHandle(TokenHandle* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void* ReleaseNativeBufferWithFlags(NativeBuffer* buffer, uint flags)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
		// Bit 0 of flags also deletes the buffer itself. The returned pointer is then no longer
		// usable, so callers passing 1 should only compare it.
		if ((flags & 1u) != 0)
		{
			Delete(buffer);
		}
		return buffer;
	}

	internal unsafe static void ReleaseNativeBuffer(NativeBuffer* buffer)
	{
		HandleCell* cell = (HandleCell*)((nint)buffer + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static void ReleaseBpeHandle(bpe* handle)
	{
		Destroy((jg*)handle);
	}

	internal unsafe static void* ReleaseContextWithFlags(NativeContext* context, uint flags)
	{
		Destroy(context);
		// Same flag rule as ReleaseNativeBufferWithFlags, applied after Destroy.
		if ((flags & 1u) != 0)
		{
			Delete(context);
		}
		return context;
	}

	internal unsafe static void* ReleaseIndexWithFlags(NativeIndexHandle* handle, uint flags)
	{
		Destroy(handle);
		if ((flags & 1u) != 0)
		{
			Delete(handle);
		}
		return handle;
	}

	internal unsafe static void ReleaseAtcHandle(atc* handle)
	{
		Destroy((bq8*)handle);
	}

	internal unsafe static void ReleaseTableMapHandle(TableMapHandle* handle)
	{
		Destroy((TableMap*)handle);
	}

	internal unsafe static void ReleaseSharedMap(SharedMap* handle)
	{
		Destroy(handle);
	}

	internal unsafe static a1f* GetA81Pointer(a81* source)
	{
		// Returns the pointer held in the first word of the handle.
		a1f* result = (a1f*)(*(int*)source);
		return result;
	}

	internal unsafe static MapTarget* GetMapPointer(MapHandle* source)
	{
		MapTarget* result = (MapTarget*)(*(int*)source);
		return result;
	}

	/// <summary>
	/// Both words are zero: no target and an empty cell, which the release helpers skip.
	/// </summary>
	internal unsafe static StreamHandle* InitStreamHandle(StreamHandle* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	internal unsafe static StreamTarget* GetStreamPointer(StreamHandle* source)
	{
		StreamTarget* result = (StreamTarget*)(*(int*)source);
		return result;
	}

	internal unsafe static ListHandle* InitListHandle(ListHandle* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	internal unsafe static Handle* GetStackPointer(StackHandle* source)
	{
		Handle* result = (Handle*)(*(int*)source);
		return result;
	}

	internal unsafe static SetHandle* InitSetHandle(SetHandle* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	internal unsafe static void ReleaseSharedVector(NativeBlock16* block)
	{
		Destroy(block);
	}

	internal unsafe static uint GetSharedVectorCount(NativeBlock16* block)
	{
		int count;
		// Vector layout: begin at +4, end at +8, 8-byte elements; a null begin counts as empty.
		// Example: begin 1000 and end 1024 span 24 bytes, so 24 >> 3 = 3 items.
		if (*(int*)((nint)block + 4) == 0)
		{
			count = 0;
		}
		else
		{
			count = (*(int*)((nint)block + 8) - *(int*)((nint)block + 4)) >> 3;
		}
		uint result = (uint)count;
		return result;
	}

	internal unsafe static TokenHandle* GetSharedVectorItem(NativeBlock16* block, uint index)
	{
		// No bounds check; index must be below GetSharedVectorCount.
		TokenHandle* result = (TokenHandle*)(*(int*)((nint)block + 4) + (int)(index * 8u));
		return result;
	}

	internal unsafe static ajw* InitAjwEmpty(ajw* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	internal unsafe static iu* GetAjwPointer(ajw* source)
	{
		iu* result = (iu*)(*(int*)source);
		return result;
	}

	internal unsafe static bfr* GetClmPointer(clm* source)
	{
		bfr* result = (bfr*)(*(int*)source);
		return result;
	}

	internal unsafe static PoolHandle* InitPoolHandle(PoolHandle* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	internal unsafe static PoolTarget* GetPoolPointer(PoolHandle* source)
	{
		PoolTarget* result = (PoolTarget*)(*(int*)source);
		return result;
	}

	internal unsafe static void ReleaseItemVector(NativeArrayView* view)
	{
		Destroy(view);
	}

	internal unsafe static uint GetItemCount(NativeArrayView* view)
	{
		int count;
		if (*(int*)((nint)view + 4) == 0)
		{
			count = 0;
		}
		else
		{
			// Same 8-byte element count as GetSharedVectorCount.
			count = (*(int*)((nint)view + 8) - *(int*)((nint)view + 4)) >> 3;
		}
		uint result = (uint)count;
		return result;
	}

	internal unsafe static Item8* GetItem(NativeArrayView* view, uint index)
	{
		Item8* result = (Item8*)(*(int*)((nint)view + 4) + (int)(index * 8u));
		return result;
	}

	internal unsafe static uint GetOffsetCount(NativeOffsetList* list)
	{
		int count;
		if (*(int*)((nint)list + 4) == 0)
		{
			count = 0;
		}
		else
		{
			// Offsets are 4 bytes each, hence the shift by 2; for example, 16 bytes hold 4
			// offsets.
			count = (*(int*)((nint)list + 8) - *(int*)((nint)list + 4)) >> 2;
		}
		uint result = (uint)count;
		return result;
	}

	internal unsafe static uint* GetOffset(NativeOffsetList* list, uint index)
	{
		uint* result = (uint*)(*(int*)((nint)list + 4) + (int)(index * 4u));
		return result;
	}

	internal unsafe static uint GetNodeCount(NativeTableData* table)
	{
		int count;
		if (*(int*)((nint)table + 4) == 0)
		{
			count = 0;
		}
		else
		{
			// Element size comes from NodeSize, which must be nonzero for this division.
			count = (*(int*)((nint)table + 8) - *(int*)((nint)table + 4)) / NodeSize;
		}
		uint result = (uint)count;
		return result;
	}

	internal unsafe static NativeNodeData* GetNode(NativeTableData* table, uint index)
	{
		NativeNodeData* result = (NativeNodeData*)(*(int*)((nint)table + 4) + (int)(index * NodeSize));
		return result;
	}

	internal unsafe static void ReleaseSpan(NativeSpan* span)
	{
		Destroy(span);
	}

	internal unsafe static uint GetSpanLength(NativeSpan* span)
	{
		int length;
		if (*(int*)((nint)span + 4) == 0)
		{
			length = 0;
		}
		else
		{
			// Elements are single bytes, so the length is the raw byte difference between end and
			// begin.
			length = *(int*)((nint)span + 8) - *(int*)((nint)span + 4);
		}
		uint result = (uint)length;
		return result;
	}

	internal unsafe static byte* GetSpanByte(NativeSpan* span, uint index)
	{
		byte* result = (byte*)(*(int*)((nint)span + 4) + (int)index);
		return result;
	}

	internal unsafe static void ReleaseJgBuffer(jg* buffer)
	{
		Destroy(buffer);
	}

	internal unsafe static void ReleaseItem60Vector(Item60Vector* list)
	{
		Destroy(list);
	}

	internal unsafe static uint GetItem60Count(Item60Vector* list)
	{
		int count;
		if (*(int*)((nint)list + 4) == 0)
		{
			count = 0;
		}
		else
		{
			// Elements are 60 bytes: a 180-byte span holds 3 items.
			count = (*(int*)((nint)list + 8) - *(int*)((nint)list + 4)) / 60;
		}
		uint result = (uint)count;
		return result;
	}

	internal unsafe static Item60* GetItem60(Item60Vector* list, uint index)
	{
		// Index is not bounds-checked; callers must keep it below GetItem60Count.
		Item60* result = (Item60*)(*(int*)((nint)list + 4) + (int)(index * 60u));
		return result;
	}

	internal unsafe static void ReleaseBq8Buffer(bq8* buffer)
	{
		Destroy(buffer);
	}

	internal unsafe static void ReleaseTableMap(TableMap* buffer)
	{
		Destroy(buffer);
	}

	internal unsafe static TableMap.Iterator* GetTableMapBegin(TableMap* list, TableMap.Iterator* first)
	{
		*(int*)first = *(int*)((nint)list + 4);
		return first;
	}

	internal unsafe static TokenHandle* InitTokenHandle(TokenHandle* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	internal unsafe static TokenTarget* GetTokenPointer(TokenHandle* source)
	{
		TokenTarget* result = (TokenTarget*)(*(int*)source);
		return result;
	}

	internal unsafe static void ReleaseIndex(NativeIndexHandle* handle)
	{
		Destroy(handle);
	}

	internal unsafe static IndexCursor* GetIndexBegin(NativeIndexHandle* handle, IndexCursor* cursor)
	{
		*(int*)cursor = *(int*)((nint)handle + 4);
		return cursor;
	}

	internal unsafe static IndexCursor* GetIndexEnd(NativeIndexHandle* handle, IndexCursor* cursor)
	{
		*(int*)cursor = *(int*)((nint)handle + 8);
		return cursor;
	}

	internal unsafe static NativeRecord124* GetCursorRecord(IndexCursor* cursor)
	{
		NativeRecord124* result = (NativeRecord124*)(*(int*)cursor);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEquals(uk* left, uk* right)
	{
		int same;
		// True when the two pointers differ.
		if (*(int*)left == *(int*)right)
		{
			same = 1;
		}
		else
		{
			same = 0;
		}
		int different;
		if ((byte)same == 0)
		{
			different = 1;
		}
		else
		{
			different = 0;
		}
		return (byte)different != 0;
	}

	internal unsafe static TableMapEntry* GetTableMapEntry(TableMap.Iterator* node)
	{
		// The entry lies 12 bytes past the address the iterator holds.
		TableMapEntry* result = (TableMapEntry*)(*(int*)node + 12);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEquals(TableMap.Iterator* left, TableMap.Iterator* right)
	{
		int same;
		// Also true when the two pointers differ.
		if (*(int*)left == *(int*)right)
		{
			same = 1;
		}
		else
		{
			same = 0;
		}
		int different;
		if ((byte)same == 0)
		{
			different = 1;
		}
		else
		{
			different = 0;
		}
		return (byte)different != 0;
	}

	internal unsafe static void ReleaseHandlePart(HandlePart* part)
	{
		// The embedded handle starts at +16, so its cell is the word at +20.
		HandleCell* cell = (HandleCell*)((nint)part + 16 + 4);
		if (*(int*)cell != 0)
		{
			ReleaseShared(*(int*)cell);
		}
	}

	internal unsafe static SharedMapKey* GetSharedMapKey(SharedMapNode* holder)
	{
		SharedMapKey* result = (SharedMapKey*)((nint)holder + 12);
		return result;
	}

	internal unsafe static SharedMap.Iterator* GetSharedMapBegin(SharedMap* owner, SharedMap.Iterator* cursor)
	{
		*(int*)cursor = *(int*)((nint)owner + 4);
		return cursor;
	}

	internal unsafe static SharedMap.Iterator* FindInSharedMap(SharedMap* owner, SharedMap.Iterator* cursor, SharedMapKey* key)
	{
		*(int*)cursor = (int)Find(owner, key);
		return cursor;
	}

	internal unsafe static NativeSliceHandle* PassThrough(NativeSliceHandle* handle)
	{
		return handle;
	}

	internal unsafe static TextHandle* InitTextHandle(TextHandle* handle)
	{
		*(int*)handle = 0;
		*(int*)((nint)handle + 4) = 0;
		return handle;
	}

	[SpecialName]
	internal unsafe static NativeTransferHandle* PassThrough(NativeTransferHandle* target, NativeTransferHandle* source)
	{
		// Returns target unchanged; source is not read.
		return target;
	}

	internal unsafe static RangeCursor* GetSharedVectorBegin(NativeBlock16* block, RangeCursor* cursor)
	{
		*(int*)cursor = *(int*)((nint)block + 4);
		return cursor;
	}

	internal unsafe static RangeCursor* GetSharedVectorEnd(NativeBlock16* block, RangeCursor* cursor)
	{
		*(int*)cursor = *(int*)((nint)block + 8);
		return cursor;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool InitSharedVector(NativeBlock16* block, uint capacity)
	{
		*(int*)((nint)block + 4) = 0;
		*(int*)((nint)block + 8) = 0;
		*(int*)((nint)block + 12) = 0;
		bool result;
		if (capacity == 0)
		{
			result = false;
		}
		else
		{
			// 536870911 is the largest element count whose byte size (count * 8) still fits in a
			// uint; larger capacities go to ThrowLengthError() instead of allocating.
			uint maxCount = 536870911u;
			uint limit;
			// 0 < maxCount holds, so limit is always 536870911 here.
			if (0u < maxCount)
			{
				limit = maxCount;
			}
			else
			{
				limit = 1u;
			}
			if (limit < capacity)
			{
				ThrowLengthError();
			}
			else
			{
				*(int*)((nint)block + 4) = (int)Allocate(capacity, 0);
				*(int*)((nint)block + 8) = *(int*)((nint)block + 4);
				*(int*)((nint)block + 12) = *(int*)((nint)block + 4) + (int)capacity * 8;
			}
			result = true;
		}
		return result;
	}
}
