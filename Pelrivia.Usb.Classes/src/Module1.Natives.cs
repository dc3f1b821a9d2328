using System;
using System.Runtime.InteropServices;

// The natives that this assembly's code calls: the C/C++ runtime's (new and delete, copies, the
// container and string helpers) go to the runtime stand-in; the module start-up keeps its plain
// state here, and nothing starts it.
internal partial class Module1
{
	// Module start-up state: both are unset (uint.MaxValue) until the start-up records them.
	internal static uint primaryState = uint.MaxValue;
	internal static uint secondaryState = uint.MaxValue;
	internal static bool defaultDomainInitialized, amu, shuttingDown, initialized, anf;
	internal static int moduleStarted, exitHandled, moduleReferences;
	internal static AegStateHolder.AegStateValue amm, amg, amp, amb;
	internal static StateFlagEnum nau;
	// Two tables of exit functions, each with its start, its next free slot (both encoded) and its
	// capacity. Typed void*: Mono cannot load a field whose type points to a function pointer.
	internal unsafe static void* processExitTable, processExitNext, domainExitTable, domainExitNext;
	internal static uint processExitCapacity, domainExitCapacity;
	private static readonly nint pointerCookie = Environment.TickCount | 1;

	/// <summary>EncodePointer: the same function decodes.</summary>
	internal unsafe static void* EncodePointer(void* pointer) => (void*)((nint)pointer ^ pointerCookie);

	internal static bool IsInitialized() => initialized;

	internal static void MarkInitialized() => initialized = true;

	/// <summary>Initializes the default domain.</summary>
	internal static void InitializeDefaultDomain()
	{
		MarkInitialized();
		defaultDomainInitialized = true;
	}

	internal unsafe static void StartModule(ModuleHandleNative* module)
	{
		InitializeDefaultDomain();
		moduleStarted = 1;
		AddProcessExitHandler(new EventHandler(OnProcessExit));
	}

	internal static bool IsModuleStarted() => moduleStarted != 0;

	internal static bool IsDefaultDomain() => AppDomain.CurrentDomain.IsDefaultAppDomain();

	internal static void AddProcessExitHandler(EventHandler handler) => AppDomain.CurrentDomain.ProcessExit += handler;

	internal static void MarkShuttingDown() => shuttingDown = true;

	/// <summary>Adds an exit function to the domain table (domainExitTable), making the table first if needed.</summary>
	internal unsafe static void AddDomainExitFunction(delegate*<void> function)
	{
		if (domainExitTable == null) InitDomainExitTable();
		void** next = (void**)EncodePointer(domainExitNext);
		// The table holds domainExitCapacity four-byte slots (InitDomainExitTable allocates 128
		// bytes), fewer pointers on 64-bit.
		if ((byte*)(next + 1) - (byte*)EncodePointer(domainExitTable) > domainExitCapacity * 4) throw new OutOfMemoryException("The exit table is full.");
		*next = function;
		domainExitNext = EncodePointer(next + 1);
	}

	/// <summary>Runs the process exit functions, last added first.</summary>
	internal unsafe static void RunProcessExitFunctions() => RunExitTable(processExitTable, ref processExitNext);

	/// <summary>Runs the domain exit functions, last added first.</summary>
	internal unsafe static void RunDomainExitFunctions() => RunExitTable(domainExitTable, ref domainExitNext);

	private unsafe static void RunExitTable(void* start, ref void* next)
	{
		if (start == null) return;
		void** first = (void**)EncodePointer(start);
		for (void** slot = (void**)EncodePointer(next); slot > first; next = EncodePointer(--slot))
		{
			((delegate*<void>)slot[-1])();
		}
	}

	/// <summary>Frees the process exit table.</summary>
	internal unsafe static void FreeProcessExitTable()
	{
		if (processExitTable != null) Marshal.FreeHGlobal((IntPtr)EncodePointer(processExitTable));
		processExitTable = processExitNext = null;
		processExitCapacity = 0;
	}

	/// <summary>Frees the domain exit table.</summary>
	internal unsafe static void FreeDomainExitTable()
	{
		if (domainExitTable != null) Marshal.FreeHGlobal((IntPtr)EncodePointer(domainExitTable));
		domainExitTable = domainExitNext = null;
		domainExitCapacity = 0;
	}

	internal static void ThrowWithCleanupFailure(Exception failure, Exception cleanupFailure)
	{
		throw cleanupFailure == null ? failure : new AggregateException(failure, cleanupFailure);
	}

	internal static void ThrowTypeLoadException(string message, Exception inner) => throw new TypeLoadException(message, inner);

	// new, delete and the C/C++ runtime's containers.

	internal unsafe static void Delete(void* pointer) => NativeRuntime.Free(pointer);

	/// <summary>allocator::allocate for 8-byte elements.</summary>
	internal unsafe static void* Allocate(uint count, int hint) => NativeRuntime.Alloc(count * 8u);

	/// <summary>The vector's length error.</summary>
	internal static void ThrowLengthError() => throw new InvalidOperationException("vector<T> too long");

	internal unsafe static void ReleaseShared(int control) => NativeRuntime.ReleaseShared(control);

	/// <summary>The control block's destructor; its storage goes with Delete.</summary>
	internal unsafe static void DropUse(Handle* control) => NativeRuntime.DropUse((int)control);

	/// <summary>shared_ptr assignment.</summary>
	internal unsafe static void AssignShared(TokenHandle* target, TokenHandle* source)
	{
		NativeRuntime.RetainShared(*(int*)((byte*)source + 4));
		if (*(int*)((byte*)target + 4) != 0) ReleaseShared(*(int*)((byte*)target + 4));
		*(long*)target = *(long*)source;
	}

	internal unsafe static sbyte* GetText(NativeRefHandle* text) => NativeRuntime.StringText(text);

	internal unsafe static void Copy(NativeRefHandle* target, NativeRefHandle* source) => NativeRuntime.StringCopy(target, source);

	internal unsafe static void Destroy(NativeRefHandle* text) => NativeRuntime.StringFree(text);

	internal unsafe static void Copy(NativePairCopy* target, NativePairCopy* source) => NativeRuntime.Copy(target, source, (uint)sizeof(NativePairCopy));

	internal unsafe static void Copy(NativeValueCopy* target, NativeValueCopy* source) => NativeRuntime.Copy(target, source, (uint)sizeof(NativeValueCopy));

	internal unsafe static void Copy(NativeRecord124* target, NativeRecord124* source) => NativeRuntime.Copy(target, source, 124);

	/// <summary>A 124-byte record owns nothing; destroying it clears it.</summary>
	internal unsafe static void Destroy(NativeRecord124* record) => NativeRuntime.Set(record, 0, 124);

	internal unsafe static void Destroy(Item48* item) => NativeRuntime.Set(item, 0, 48);

	internal unsafe static void Destroy(Item60* item) => NativeRuntime.Set(item, 0, 60);

	internal unsafe static void Copy(NativeRecord92* target, NativeRecord92* source)
	{
		NativeRuntime.Copy(target, source, 92);
		Copy((ErrorSink*)((byte*)target + 8), (ErrorSink*)((byte*)source + 8));
		Copy((ErrorSink*)((byte*)target + 64), (ErrorSink*)((byte*)source + 64));
	}

	internal unsafe static void Destroy(NativeRecord92* record)
	{
		Destroy((ErrorSink*)((byte*)record + 8));
		Destroy((ErrorSink*)((byte*)record + 64));
	}

	/// <summary>A vector of shared pointers: the copy takes one more use of each.</summary>
	internal unsafe static void Copy(NativeBlock16* target, NativeBlock16* source)
	{
		NativeRuntime.VectorCopy(target, source);
		for (uint i = 0; i < GetSharedVectorCount(target); i++) NativeRuntime.RetainShared(*(int*)((byte*)GetSharedVectorItem(target, i) + 4));
	}

	internal unsafe static void Destroy(NativeBlock16* block)
	{
		DestroyHandles((TokenHandle*)*(int*)((byte*)block + 4), (TokenHandle*)*(int*)((byte*)block + 8), null, default(DestroyResult));
		NativeRuntime.VectorFree(block);
	}

	internal unsafe static void Destroy(Item60Vector* list)
	{
		for (uint i = 0; i < GetItem60Count(list); i++) Destroy(GetItem60(list, i));
		NativeRuntime.VectorFree(list);
	}

	internal unsafe static void Destroy(NativeIndexHandle* index)
	{
		DestroyElements((NativeRecord124*)*(int*)((byte*)index + 4), (NativeRecord124*)*(int*)((byte*)index + 8), null);
		NativeRuntime.VectorFree(index);
	}

	internal unsafe static void Destroy(Block* block) => NativeRuntime.VectorFree(block);

	internal unsafe static void Destroy(NativeSpan* span) => NativeRuntime.VectorFree(span);

	internal unsafe static void Destroy(NativeArrayView* view) => NativeRuntime.VectorFree(view);

	internal unsafe static void Destroy(AutBase* list) => NativeRuntime.VectorFree(list);

	internal unsafe static void Destroy(jg* list) => NativeRuntime.VectorFree(list);

	internal unsafe static void Destroy(bq8* list) => NativeRuntime.VectorFree(list);

	/// <summary>uninitialized_copy of the bytes [first, last) to destination; returns the end of the copy.</summary>
	internal unsafe static byte* UninitializedCopy(BytePosition first, BytePosition last, byte* destination, NativeSwapHandle* allocator)
	{
		uint length = (uint)(last.Pointer - first.Pointer);
		return (byte*)NativeRuntime.Copy(destination, first.Pointer, length) + length;
	}

	/// <summary>A map of shared-pointer values keyed by 16 bytes, its nodes SharedMapNode.</summary>
	internal unsafe static SharedMapNode* Find(SharedMap* map, SharedMapKey* key) => (SharedMapNode*)NativeRuntime.MapFind(map, key, 16);

	internal unsafe static void Destroy(SharedMap* map) => NativeRuntime.MapClear(map, (delegate*<void*, void>)(delegate*<HandlePart*, void>)&ReleaseHandlePart);

	/// <summary>A map of tables keyed by a byte, its nodes TableMapNode.</summary>
	internal unsafe static void Destroy(TableMap* map) => NativeRuntime.MapClear(map, (delegate*<void*, void>)(delegate*<TableMapEntry*, void>)&ReleaseTableMapEntry);

	/// <summary>Clears a 76-byte set.</summary>
	internal unsafe static void ClearSet(aa5* set) => NativeRuntime.Set(set, 0, 76);

	// The error sink: a vector of 4-byte codes, each the value that failed its check.

	internal unsafe static void Copy(ErrorSink* target, ErrorSink* source) => NativeRuntime.VectorCopy(target, source);

	internal unsafe static void Destroy(ErrorSink* sink) => NativeRuntime.VectorFree(sink);

	internal unsafe static void AppendCodes(ErrorSink* target, ErrorSink* source)
	{
		for (int code = *(int*)((byte*)source + 4); code < *(int*)((byte*)source + 8); code += 4) NativeRuntime.VectorPush(target, (void*)code, 4);
	}

	private unsafe static void Report(ErrorSink* errors, ulong value)
	{
		uint code = (uint)value;
		NativeRuntime.VectorPush(errors, &code, 4);
	}

	internal unsafe static void ReportInvalid(RangeSpan32* range, uint value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(ByteRange* range, byte value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(UShortRange* range, ushort value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(UShortRange2* range, ushort value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(ULongRange* range, ulong value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(ByteRange5* range, byte value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(ByteRange6* range, byte value, ErrorSink* errors) => Report(errors, value);
	internal unsafe static void ReportInvalid(ULongRange3* range, ulong value, ErrorSink* errors) => Report(errors, value);

	// The bit reader: bits at offset 0, width at 4, the order kinds at 12, 16 and 20.

	/// <summary>The bit at bitIndex.</summary>
	internal unsafe static bool GetBit(BitReader* reader, uint bitIndex)
	{
		byte bits = (*(byte**)reader)[GetBitmapByteIndex(reader, bitIndex)];
		return ((bits >> GetBitmapBitShift(reader, bitIndex)) & 1) != 0;
	}

	/// <summary>The field's low 8 bits.</summary>
	internal unsafe static byte ReadBits8(BitReader* reader) => ReadBitmapRange(reader, 0, Math.Min(8u, GetBitmapWidth(reader)));

	/// <summary>The field, up to 64 bits, read in chunks of 8 in the order ReadBits32 uses.</summary>
	internal unsafe static ulong ReadBits64(BitReader* reader)
	{
		uint total = Math.Min(64u, GetBitmapWidth(reader)), remaining = total;
		ulong value = 0;
		while (remaining != 0)
		{
			uint chunk = Math.Min(8u, remaining);
			uint start = *(int*)((byte*)reader + 16) == 1 ? remaining - chunk : total - remaining;
			value |= (ulong)ReadBitmapRange(reader, start, start + chunk) << (int)(total - remaining);
			remaining -= chunk;
		}
		return value;
	}

	/// <summary>True when every one of the count bytes has all its bits set.</summary>
	internal unsafe static bool AreAllBitsSet(byte* bytes, uint count)
	{
		for (uint i = 0; i < count; i++) if (bytes[i] != 0xFF) return false;
		return true;
	}

	internal unsafe static void SetObjectHandle(ObjectHandleNative* handle, object value)
	{
		*(int*)handle = (int)GCHandle.ToIntPtr(GCHandle.Alloc(value));
	}
}

internal partial class ByteRangeReader
{
	internal unsafe static byte[] CopyBytes(byte* bytes, int length)
	{
		byte[] result = new byte[length];
		if (length != 0) Marshal.Copy((IntPtr)bytes, result, 0, length);
		return result;
	}
}
