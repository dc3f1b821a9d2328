// The native types of Pelrivia.UsbCore, declared once: an empty struct where only pointers to
// it are used, an enum where it is cast to or from a number. Nested types stand where the code
// names them so (BitStream.CodingMode, HashTable.HashTableSlot, ...).

internal struct A45Ref { }
/// <summary>
/// Each struct here has no fields, so C# gives it a size of 1. Pointer arithmetic on one steps by a
/// single byte: p + 3 is three bytes past p.
/// </summary>
internal struct A57Cursor { }
internal struct A96Cursor { }
internal struct AccCursor { }
internal struct AhsBlockList { }
internal struct Ak0Cursor { }
internal struct Allocation { }
internal struct AlvRange { }
internal struct Anchor { }
internal struct AsfCursor { }
internal struct AtqCursor { }
internal struct AxpCursor { }
internal struct Band { }
internal struct BasRef { }
internal struct Binding { }
internal struct BitSized { }
/// <summary>
/// BitStream is itself only a pointer target. Its three enums are nested so code can name them as
/// BitStream.BitPolarity, BitStream.CodingMode and BitStream.Direction.
/// </summary>
internal struct BitStream
{
    /// <summary>
    /// An enum with no members still holds any int cast into it. Its default is 0 and its
    /// underlying type is int, so a long cast to it is truncated unless the cast is checked.
    /// </summary>
    internal enum BitPolarity { }
    internal enum CodingMode { }
    internal enum Direction { }
}

/// <summary>
/// Adding a field to any struct in this file changes its sizeof from 1, and with it the stride of
/// arithmetic on pointers to it.
/// </summary>
internal struct BlockAllocator { }
internal struct BlockList { }
internal struct BlockPrefix { }
internal struct BomTable { }
internal struct Bounds { }
internal struct Box { }
internal struct Bucket { }
/// <summary>
/// Bucket, Bucket2.BucketEntry and BucketTable.Bucket are three distinct types. A pointer to one
/// does not convert to a pointer to another without an explicit cast.
/// </summary>
internal struct Bucket2
{
    internal struct BucketEntry { }
}

internal struct BucketEntryCursor { }
internal struct BucketTable
{
    internal struct Bucket { }
}

internal struct Buffer { }
internal struct Buffer2 { }
internal struct Buffer3 { }
internal struct BufferCopier { }
internal struct ByteBuffer { }
internal struct ByteCursor { }
internal struct BytePairRecord { }
internal struct ByteRecord { }
internal struct ByteRecord2 { }
internal struct ByteRecord22 { }
internal struct ByteRecord3 { }
internal struct ByteRecord4 { }
internal struct ByteRecord5 { }
internal struct ByteRecord6 { }
internal struct ByteRecord7 { }
internal struct ByteTag { }
internal struct C12Ref { }
internal struct Cell { }
internal struct CgyKey { }
internal struct Chunk { }
internal struct ChunkVector { }
internal struct ClearableBase { }
internal struct ClearableState { }
internal struct CmrRef { }
/// <summary>
/// Code has no named values, like the other top-level enums here, so it can only be compared
/// against numbers cast to Code.
/// </summary>
internal enum Code { }
internal struct CofCursor { }
internal struct Collection
{
    internal struct Item { }
    internal struct Slot { }
}

internal struct Context { }
internal struct Context2 { }
internal struct Context3 { }
internal struct CountedHandle { }
internal struct Counter { }
internal struct Counter2 { }
internal struct CrjNode { }
internal struct CursorCopier { }
internal struct Cx4Cursor { }
internal struct Cx5Cursor { }
internal struct CytRef { }
internal struct DdxRange { }
internal struct DefaultValue { }
internal struct DefaultValue2 { }
internal struct DelegateCell { }
internal struct Descriptor { }
internal struct Descriptor2 { }
internal struct DfcCursor { }
internal struct DfrCursor { }
internal struct ElementSlot { }
internal struct EncoderContext { }
internal struct EntryCell { }
internal struct EnumRecord { }
internal struct Filler { }
internal struct Flag { }
internal struct FlagCell { }
internal struct FlagCopier { }
internal enum FlagEnum { }
internal struct Flags { }
internal struct GlobalHolder1 { }
internal struct GlobalHolder2 { }
internal struct GlobalHolder3 { }
internal struct GlobalHolder4 { }
internal struct GlobalHolder5 { }
internal struct GlobalHolder6 { }
internal struct GlobalHolder7 { }
internal struct Group { }
internal struct GuidCopier { }
internal struct Handle2 { }
internal struct HandleRecord { }
/// <summary>
/// HashTable's iterator and slot are nested so they stay apart from the other cursor and slot types
/// in this file.
/// </summary>
internal struct HashTable
{
    internal struct HashTableIterator { }
    internal struct HashTableSlot { }
}

internal struct Header { }
internal struct Header2 { }
internal struct Holder { }
internal struct Host { }
internal struct Identity { }
internal struct ItemLists { }
internal struct ItemQueue { }
internal struct KeyCopier { }
internal enum Kind { }
internal struct Limits { }
internal struct Link { }
internal struct Link2 { }
internal struct LinkCopier { }
internal struct ListBuffer2
{
    internal struct bia { }
}

internal struct ListCopier { }
/// <summary>
/// ListNodes.Node, Node and TreeNodes.Node share a simple name but are separate types. The
/// qualifier at each use decides which one a pointer means.
/// </summary>
internal struct ListNodes
{
    internal struct Node { }
}

internal struct Locator { }
internal struct LongRangeRecord { }
internal struct LongRecord { }
internal struct LongRecord2 { }
internal struct ManagedBuffer
{
    internal struct aux { }
}

internal struct MapCopier { }
internal struct Metadata { }
internal struct NameHolder { }
internal struct NameSource { }
internal struct NestedHolder { }
internal struct NoOpCellA { }
internal struct NoOpCellB { }
internal struct NoOpCellC { }
internal struct Node { }
internal struct NodeCell
{
    /// <summary>
    /// This method is static and takes a pointer because NodeCell is handled only through pointers.
    /// The work is done by Module1.ReleaseNode, and calling it needs an unsafe context.
    /// </summary>
    internal static unsafe void ReleaseNode(NodeCell* node)
    {
        Module1.ReleaseNode(node);
    }
}

internal struct NodeCopier { }
internal struct NodeList
{
    internal struct a { }
    internal struct b { }
}

internal struct NodeSource { }
internal struct NullFlag { }
/// <summary>
/// NullMarkerA to NullMarkerM are thirteen separate types, so a pointer to one cannot stand where
/// another is expected without a cast.
/// </summary>
internal struct NullMarkerA { }
internal struct NullMarkerB { }
internal struct NullMarkerC { }
internal struct NullMarkerD { }
internal struct NullMarkerE { }
internal struct NullMarkerF { }
internal struct NullMarkerG { }
internal struct NullMarkerH { }
internal struct NullMarkerI { }
internal struct NullMarkerJ { }
internal struct NullMarkerK { }
internal struct NullMarkerL { }
internal struct NullMarkerM { }
internal struct Options { }
internal struct P1Ref { }
internal struct PairCopier { }
internal struct PairCursor { }
internal struct PairVector { }
internal struct Palette { }
internal struct Passthrough { }
internal struct Payload { }
internal enum Phase { }
internal struct PointerField { }
internal struct Policy { }
internal struct Position { }
internal enum Priority { }
internal struct Proxy { }
internal struct QueueCopier { }
internal struct Range { }
internal struct RangeCell { }
internal struct RangeCellCursor { }
internal struct RangeSource { }
internal struct RangeSource2 { }
internal struct RangeTableEntry { }
internal struct Record88 { }
internal enum RecordKind2 { }
internal struct Reference { }
internal struct Region { }
internal struct Registry
{
    /// <summary>
    /// RegistryMode is nested, so callers write Registry.RegistryMode, and a RegistryMode declared
    /// elsewhere would not clash with it.
    /// </summary>
    internal enum RegistryMode { }
}

internal struct ResourceHandle { }
internal struct Scratch { }
internal struct ScratchBlock
{
    /// <summary>
    /// The target comes first and the source second, matching Module1.CopyScratchBlock. Swapping
    /// the arguments copies in the opposite direction.
    /// </summary>
    internal static unsafe void CopyTo(ScratchBlock* target, ScratchBlock* source)
    {
        Module1.CopyScratchBlock(target, source);
    }
}

internal struct SetCopier { }
internal struct Settings { }
internal struct ShortRecord { }
internal struct ShortRecord2 { }
internal struct ShortRecord3 { }
internal struct SizedValue { }
internal struct SlotCell { }
internal struct SlotList { }
internal struct SlotRef { }
internal struct SlotTable { }
internal struct SmallBuffer { }
internal struct SmallBufferC { }
internal struct SpTree
{
    internal struct SpANode { }
    internal struct SpBNode { }
}

internal struct SpanCopier { }
internal struct StackCopier { }
internal struct State { }
internal struct StateList { }
internal struct StateRecord { }
internal struct StateTable { }
internal struct Store { }
internal struct StringCopier { }
internal struct StringList { }
internal enum Style { }
internal struct TableBlock { }
internal struct TableVector { }
internal struct TokenCell { }
internal struct TokenCopier { }
internal struct TrackedItem { }
internal struct TransformState { }
internal struct TreeNodes
{
    internal struct Node { }
}

internal struct TripleRecord { }
internal enum TypeKind { }
internal struct ValueCopier { }
internal struct VariantHolder { }
internal struct VariantValue { }
internal struct VectorRef { }
internal struct WideString { }
internal struct Wrapper { }
internal struct YieldCell { }
/// <summary>
/// The short-named structs below keep their names as they stand. Each name is spelled out in every
/// pointer type that uses it, so renaming one means changing all of those.
/// </summary>
internal struct a09 { }
internal struct a2q { }
internal struct a31 { }
internal struct a37 { }
internal struct a4t { }
internal struct a5g { }
internal struct a5q { }
internal struct a61 { }
internal struct a8g { }
internal struct a8l { }
internal struct a8u { }
internal struct a9c { }
internal struct a9v { }
internal struct aa7 { }
internal struct aam { }
internal struct abs { }
internal struct ad2 { }
internal struct ad8 { }
internal struct adv { }
internal struct adx { }
internal struct aej { }
internal struct aeq { }
internal struct aes { }
internal struct afq { }
internal struct ag { }
internal struct ak9 { }
internal struct akw { }
internal struct al { }
internal struct al1 { }
internal struct al8 { }
internal struct ane { }
internal enum anw { }
internal struct ao5 { }
internal struct ao6 { }
internal struct ast { }
internal struct au0 { }
internal struct ax2 { }
internal struct ax3 { }
internal struct azk { }
internal struct azo { }
internal struct azw { }
internal struct b09 { }
internal struct b0f { }
internal struct b0m { }
internal struct b0n { }
internal struct b17 { }
internal struct b1k { }
internal struct b2i { }
internal struct b2p { }
internal struct b59 { }
internal struct b5d { }
internal struct b5j { }
internal struct b5u { }
internal struct b78 { }
internal struct b7q { }
internal struct b92 { }
internal struct b93 { }
internal struct bbz { }
internal struct bce { }
internal struct bcu { }
internal struct bdm { }
internal struct bdy { }
internal struct bdz { }
internal struct be2 { }
internal struct bf2 { }
internal struct bgg { }
internal struct bhc { }
internal struct bi1 { }
internal struct bif { }
internal struct bku { }
internal struct ble { }
internal struct bm0 { }
internal struct bmq { }
internal struct bms { }
internal struct bn1 { }
internal struct bn6 { }
internal struct bne { }
internal struct bnl { }
internal struct bo6 { }
internal struct boj { }
internal struct bqd { }
internal struct bqy { }
internal struct br2 { }
internal struct bra { }
internal struct bs1 { }
internal struct bsg { }
internal struct bu7 { }
internal struct bus { }
internal struct bw { }
internal struct bwb { }
internal struct bwo { }
internal struct bx0 { }
internal struct bx4 { }
internal struct byo { }
internal struct bzj { }
internal struct c03 { }
internal struct c06 { }
internal struct c07 { }
internal struct c0f { }
internal struct c0o { }
internal struct c1y { }
internal struct c25 { }
internal struct c35 { }
internal struct c3g { }
internal enum c3h { }
internal struct c4k { }
internal struct c4s { }
internal struct c7b { }
internal struct c7v { }
internal struct c8u { }
internal struct c9d { }
internal struct ca2 { }
internal struct caf { }
internal struct cau { }
internal struct cb0 { }
internal struct cbh { }
internal struct cc9 { }
internal struct ccx { }
internal struct cej { }
internal struct cg4 { }
internal struct cgl { }
internal struct chu { }
internal struct chw { }
internal struct cir { }
internal struct cji { }
internal struct ckf { }
internal struct ckl { }
internal struct cku { }
internal struct clw { }
internal struct cnn { }
internal struct cno { }
internal struct coj { }
internal struct cop { }
internal struct cox { }
internal struct coz { }
internal struct cp9 { }
internal struct cpx { }
internal struct cq2 { }
internal struct cqh { }
internal struct css { }
internal struct ctf { }
internal struct cv9 { }
internal struct cvp { }
internal struct cvy { }
internal struct cwv { }
internal struct cyx { }
internal struct cyz { }
internal struct cz7 { }
internal struct dau { }
internal struct dav { }
internal struct ddl { }
internal struct ddt { }
internal struct de6 { }
internal struct dgl { }
internal struct dgv { }
internal struct di8 { }
internal struct dk4 { }
internal struct dlb { }
internal struct dll { }
internal struct dmb { }
internal struct dnk { }
internal struct dnm { }
internal struct dpd { }
internal struct dpk { }
internal struct dqc { }
internal struct dqd { }
internal struct dt { }
internal struct et { }
internal struct f6 { }
internal struct g8 { }
internal struct gk { }
internal struct o2 { }
internal struct oq { }
internal struct p0 { }
internal struct p9 { }
internal struct qh { }
internal struct rb { }
internal struct rd { }
internal struct rh { }
internal struct sf { }
internal struct si { }
internal struct su { }
internal struct u1 { }
internal struct uc { }
internal struct xc { }
internal struct xr { }
internal struct xz { }
internal struct y4 { }
internal struct yq { }
internal struct z2
{
    /// <summary>
    /// InitOptions is nested, so it is named z2.InitOptions.
    /// </summary>
    internal struct InitOptions { }
}

internal struct zh { }
internal struct zm { }
