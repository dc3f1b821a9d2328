using System;
using System.Collections.Generic;
using System.IO;

// The archive: tables, each a kind byte, an entry byte, a u16 row count and its rows, repeated to
// the end of the data, little-endian. Each row becomes one 88-byte native node:
//   0 depth, 4 width, 8 kind, 12 flags, 16 rank, 20 arity, 24 size (i32 each), 28 sealed (u8),
//   32 the items (a vector of 8-byte category i32 + offset u32), 48 the offsets (a vector of u32).
// A table is a 16-byte vector of nodes; the context (56 bytes) holds the open flag at 0, the maps
// of kind 1, 2 and 3 at 4, 16 and 28 (entry byte -> table) and an empty table at 40.
internal partial class Module1
{
	internal const int NodeSize = 88;

	internal unsafe static NativeContext* ReadArchive(byte[] data)
	{
		NativeContext* context = (NativeContext*)NativeRuntime.Alloc(56);
		try
		{
			fixed (byte* bytes = data)
			{
				int position = 0, length = data.Length;
				while (position < length)
				{
					byte* table = bytes + Take(ref position, 4, length);
					TableMap* map = SectionMap(context, (NativeKind)table[0]);
					byte* node = (byte*)NativeRuntime.MapInsert(map, table + 1, 1, 20);
					Destroy((NativeTableHandle*)(node + 16));
					for (int row = *(ushort*)(table + 2); row > 0; row--)
					{
						ReadRow(bytes, ref position, length, (NativeTableHandle*)(node + 16));
					}
				}
			}
			*(byte*)context = 1;
			return context;
		}
		catch
		{
			Destroy(context);
			Delete(context);
			throw;
		}
	}

	private unsafe static void ReadRow(byte* bytes, ref int position, int length, NativeTableHandle* table)
	{
		byte* row = bytes + Take(ref position, 29, length);
		byte* fresh = stackalloc byte[NodeSize];
		NativeRuntime.Set(fresh, 0, NodeSize);
		byte* node = (byte*)NativeRuntime.VectorPush(table, NativeRuntime.Copy(fresh, row, 29), NodeSize);
		int items = *(ushort*)(bytes + Take(ref position, 2, length));
		byte* item = bytes + Take(ref position, items * 8, length);
		for (int i = 0; i < items; i++) NativeRuntime.VectorPush(GetNodeItems((NativeNodeData*)node), item + i * 8, 8);
		int offsets = *(ushort*)(bytes + Take(ref position, 2, length));
		byte* offset = bytes + Take(ref position, offsets * 4, length);
		for (int i = 0; i < offsets; i++) NativeRuntime.VectorPush(GetNodeOffsets((NativeNodeData*)node), offset + i * 4, 4);
	}

	/// <summary>Moves past count bytes and returns where they start; data that ends first throws.</summary>
	private static int Take(ref int position, int count, int length)
	{
		if (length - position < count) throw new EndOfStreamException("The archive ends inside a table.");
		position += count;
		return position - count;
	}

	private unsafe static TableMap* SectionMap(NativeContext* context, NativeKind kind)
	{
		return kind == (NativeKind)2 ? GetKind2Map(context) : kind == (NativeKind)3 ? GetKind3Map(context) : GetKind1Map(context);
	}

	internal unsafe static TableMap* GetKind1Map(NativeContext* context) => (TableMap*)((byte*)context + 4);

	internal unsafe static TableMap* GetKind2Map(NativeContext* context) => (TableMap*)((byte*)context + 16);

	internal unsafe static TableMap* GetKind3Map(NativeContext* context) => (TableMap*)((byte*)context + 28);

	internal unsafe static bool IsContextOpen(NativeContext* context) => context != null && *(byte*)context != 0;

	/// <summary>The table of that kind and entry, or the context's empty table.</summary>
	internal unsafe static NativeTableHandle* FindTable(NativeContext* context, NativeKind kind, byte entry)
	{
		byte* node = (byte*)NativeRuntime.MapFind(SectionMap(context, kind), &entry, 1);
		return (NativeTableHandle*)(node == null ? (byte*)context + 40 : node + 16);
	}

	internal unsafe static void Destroy(NativeContext* context)
	{
		Destroy(GetKind1Map(context));
		Destroy(GetKind2Map(context));
		Destroy(GetKind3Map(context));
		*(byte*)context = 0;
	}

	internal unsafe static NativeTableData* GetTableData(NativeTableHandle* table) => (NativeTableData*)table;

	internal unsafe static uint GetRowCount(NativeTableHandle* table) => GetNodeCount(GetTableData(table));

	internal unsafe static void Destroy(NativeTableHandle* table)
	{
		for (uint i = 0; i < GetRowCount(table); i++)
		{
			Destroy(GetNodeItems(GetNode(GetTableData(table), i)));
			NativeRuntime.VectorFree(GetNodeOffsets(GetNode(GetTableData(table), i)));
		}
		NativeRuntime.VectorFree(table);
	}

	internal unsafe static uint GetNodeDepth(NativeNodeData* node) => *(uint*)node;

	internal unsafe static uint GetNodeWidth(NativeNodeData* node) => *(uint*)((byte*)node + 4);

	internal unsafe static int GetNodeKind(NativeNodeData* node) => *(int*)((byte*)node + 8);

	internal unsafe static int GetNodeFlags(NativeNodeData* node) => *(int*)((byte*)node + 12);

	internal unsafe static int GetNodeRank(NativeNodeData* node) => *(int*)((byte*)node + 16);

	internal unsafe static int GetNodeArity(NativeNodeData* node) => *(int*)((byte*)node + 20);

	internal unsafe static int GetNodeSize(NativeNodeData* node) => *(int*)((byte*)node + 24);

	internal unsafe static bool IsNodeSealed(NativeNodeData* node) => *((byte*)node + 28) != 0;

	internal unsafe static NativeArrayView* GetNodeItems(NativeNodeData* node) => (NativeArrayView*)((byte*)node + 32);

	internal unsafe static NativeOffsetList* GetNodeOffsets(NativeNodeData* node) => (NativeOffsetList*)((byte*)node + 48);

	internal unsafe static bool IsNodeEmpty(NativeNodeData* node) => GetItemCount(GetNodeItems(node)) == 0 && GetOffsetCount(GetNodeOffsets(node)) == 0;
}

public partial class BinaryArchive
{
	internal unsafe static BinaryArchive Read(byte[] data)
	{
		return new BinaryArchive(Module1.ReadArchive(data), null);
	}

	/// <summary>Every table of the map, keyed by entry.</summary>
	private unsafe IDictionary<byte, SymbolTable> GetTables(TableMap* map)
	{
		IDictionary<byte, SymbolTable> tables = new Dictionary<byte, SymbolTable>();
		// The iterator is the node's address; the nodes end with a null link.
		int node, end = 0;
		for (Module1.GetTableMapBegin(map, (TableMap.Iterator*)&node); Module1.NotEquals((TableMap.Iterator*)&node, (TableMap.Iterator*)&end); node = *(int*)node)
		{
			TableMapEntry* body = Module1.GetTableMapEntry((TableMap.Iterator*)&node);
			tables[*(byte*)body] = SymbolTable.Wrap((NativeTableHandle*)((byte*)body + 4));
		}
		return tables;
	}
}
