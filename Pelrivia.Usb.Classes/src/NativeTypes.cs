// The native types of this assembly, declared as its callers use them: an empty struct where only
// pointers to it are used, an enum where it is cast to or from a number.
internal struct AutHandle { }
internal struct AutBase { }
internal struct AxuBase { internal struct a { } }
internal struct AxuHandle { }
internal enum BitMode { }
internal struct BitReader { internal enum BitmapWidthKind { } internal enum BitmapOrderKind { } internal enum BitmapFlagKind { } }
internal struct BitSpan { }
internal struct BitWriter { }
internal struct Block { }
internal struct BufferContext { }
internal unsafe struct BytePosition { internal byte* Pointer; }
internal struct ByteRange { }
internal struct ByteRange2 { }
internal struct ByteRange3 { }
internal struct ByteRange4 { }
internal struct ByteRange5 { }
internal struct ByteRange6 { }
internal struct ByteRange7 { }
internal struct ByteResult { }
internal struct CacheContext { }
internal struct ConfigValue { }
internal struct Cursor { }
internal struct DestroyResult { }
internal struct ErrorSink { internal struct ErrorCode { } }
internal struct FallbackContext { }
internal struct FieldNode { }
internal struct Handle { }
internal struct HandleCell { }
internal struct HandlePart { }
internal struct HeadNode { }
internal struct Item48 { }
internal struct Item60 { }
internal struct Item8 { }
internal struct LocalContext { }
internal struct Locator { }
internal struct ModuleHandleNative { }
internal struct NameBufferSource { }
internal struct NativeArrayView { }
internal struct NativeContext { }
internal struct NativeHandle { }
internal struct NativeIndexHandle { }
internal struct NativeNodeData { }
internal struct NativeOffsetList { }
internal struct NativeSpan { }
internal struct NativeTableData { }
internal struct NativeTableHandle { }
internal struct NestedRecord { }
internal struct ObjectHandleNative { }
internal struct PipeContext { }
internal struct PrimaryContext { }
internal struct RangeCursor { }
internal struct RangeCursor48 { }
internal struct RangeSpan32 { }
internal struct ReaderContext { }
internal struct RemoteContext { }
internal struct ScopeContext { }
internal struct SecondaryContext { }
internal struct SessionContext { }
internal struct SharedContext { }
internal struct Sized { }
internal struct SizedBits { }
internal struct Slot { }
internal struct StateBody { }
internal struct StreamContext { }
internal struct StringHandle { }
internal struct TailNode { }
internal struct TertiaryContext { }
internal struct TextBuffer { }
internal struct ULongRange { }
internal struct ULongRange2 { }
internal struct ULongRange3 { }
internal struct UShortRange { }
internal struct UShortRange2 { }
internal struct UShortRange3 { }
internal struct WriterContext { }
internal struct a1f { }
internal struct a4a { }
internal struct a5s { }
internal struct a7k { }
internal struct a81 { }
internal struct aa5 { }
internal struct ajw { }
internal struct arz { }
internal struct at7 { internal struct HandleHolder { } }
internal struct atc { }
internal struct b2m { internal struct a { } }
internal struct bed { }
internal struct bfr { }
internal struct bpe { }
internal struct bq8 { }
internal struct bsv { }
internal struct bz4 { }
internal struct cdu { }
internal struct clm { }
internal struct cm7 { }
internal struct cmx { }
internal struct cso { }
internal struct e7 { }
internal struct er { }
internal struct iu { }
internal struct jg { }
internal struct k1 { internal struct StateHolder { } }
internal struct k7 { }
internal struct t0 { }
internal struct uk { }
internal struct vg { }
// Public: NativeHandleOwner's public constructor takes it.
public struct NativeBuffer { }
internal enum NativeKind { }
internal enum StateFlagEnum { }
internal struct AegStateHolder { internal enum AegStateValue { } }
internal class ModuleMarker { }
