using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Builds archives byte by byte with BinaryWriter, which writes little-endian, and checks what
/// ArchiveLoader reads back.
/// </summary>
public class ArchiveTests
{
    // table = kind u8, entry u8, row count u16, rows; row = 7 x i32, sealed u8, items, offsets.
    private static void Table(BinaryWriter w, byte kind, byte entry, params int[][] rows)
    {
        w.Write(kind); w.Write(entry); w.Write((ushort)rows.Length);
        // An eighth value adds one item of that category at offset value × 16, so 2 gives
        // Category2 at 32.
        foreach (int[] r in rows) Row(w, r, r.Length > 7 ? new[] { (r[7], (uint)r[7] * 16) } : new (int, uint)[0], new uint[0]);
    }

    private static void Row(BinaryWriter w, int[] fields, (int category, uint offset)[] items, uint[] offsets)
    {
        for (int i = 0; i < 7; i++) w.Write(fields[i]);
        // Every row is written sealed.
        w.Write((byte)1);
        w.Write((ushort)items.Length);
        foreach (var item in items) { w.Write(item.category); w.Write(item.offset); }
        w.Write((ushort)offsets.Length);
        foreach (uint offset in offsets) w.Write(offset);
    }

    private static byte[] Bytes(Action<BinaryWriter> write)
    {
        var stream = new MemoryStream();
        // Disposing the writer flushes it, and MemoryStream.ToArray still works once the stream is
        // closed.
        using (var w = new BinaryWriter(stream)) write(w);
        return stream.ToArray();
    }

    private static readonly byte[] Sample = Bytes(w =>
    {
        Table(w, 1, 5, new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { 10, 20, -30, 40, 50, 60, 70, 2 });
        Table(w, 2, 7, new[] { 9, 9, 9, 9, 9, 9, 9 });
        // A table with no rows still registers its entry, here 9 under kind 2.
        Table(w, 2, 9);
        Table(w, 0, 3, new[] { 8, 8, 8, 8, 8, 8, 8 });
    });

    [Fact]
    public void OpenReadsARowBackFieldByField()
    {
        using (BinaryArchive archive = ArchiveLoader.Open(Sample))
        {
            SymbolTable table = archive.GetSection(SectionKind.Kind1, 5);
            Assert.Equal(2, table.RowCount());
            ScriptBlock row = table.GetNodes()[1];
            Assert.Equal(new[] { 10, 20, -30, 40, 50, 60, 70 },
                new[] { row.Depth(), row.Width(), row.Kind(), row.Flags(), row.Rank(), row.Arity(), row.Size() });
            Assert.True(row.IsSealed());
            Assert.False(row.IsEmpty());
            Assert.Equal(SectionCategory.Category2, row.GetItems().Single().Category);
            Assert.Equal(32UL, row.GetItems().Single().Offset);
            Assert.Empty(row.GetOffsets());
            // The first row has neither items nor offsets.
            Assert.True(table.GetNodes()[0].IsEmpty());
        }
    }

    [Fact]
    public void GetSectionsByKindKeysTablesByEntry()
    {
        using (BinaryArchive archive = ArchiveLoader.Open(Sample))
        {
            Assert.Equal(new byte[] { 7, 9 }, archive.GetSectionsByKind(SectionKind.Kind2).Keys.OrderBy(k => k));
            Assert.Equal(1, archive.GetSectionsByKind(SectionKind.Kind2)[7].RowCount());
            // Kind 0 counts as kind 1, and so does an undefined kind asked for.
            Assert.Equal(new byte[] { 3, 5 }, archive.GetSectionsByKind((SectionKind)0).Keys.OrderBy(k => k));
        }
        // A later table with the same kind and entry replaces the earlier one.
        byte[] twice = Bytes(w => { Table(w, 3, 1, new[] { 1, 1, 1, 1, 1, 1, 1 }); Table(w, 3, 1); });
        using (BinaryArchive archive = ArchiveLoader.Open(twice))
        {
            Assert.Equal(0, archive.GetSectionsByKind(SectionKind.Kind3)[1].RowCount());
        }
    }

    [Fact]
    public void AnAbsentEntryGivesAnEmptyTable()
    {
        using (BinaryArchive archive = ArchiveLoader.Open(Sample))
        {
            Assert.Equal(0, archive.GetSection(SectionKind.Kind3, 5).RowCount());
            // Kind 2 holds entries 7 and 9, so only the entry is absent here.
            Assert.Empty(archive.GetSection(SectionKind.Kind2, 5).GetNodes());
        }
    }

    [Fact]
    public void TruncatedDataThrows()
    {
        // Inside a table header, inside a row's fields, and inside a row's items.
        foreach (int length in new[] { 3, 20, 4 + 33 + 31 + 4 })
        {
            // A header is 4 bytes and an itemless row 33 (7 × 4 + 1 + 2 + 2). So 3 cuts the
            // header, 20 cuts the first row's fields, and 72 stops after the second row's item
            // count and its item's category.
            Assert.Throws<EndOfStreamException>(() => ArchiveLoader.Open(Sample.Take(length).ToArray()));
        }
    }

    [Fact]
    public void IsOpenUntilDispose()
    {
        BinaryArchive archive = ArchiveLoader.Open(Sample);
        Assert.True(archive.IsOpen());
        archive.Dispose();
        Assert.False(archive.IsOpen());
    }

    [Fact]
    public void GettersKeepCategoryOffsetAndStrides()
    {
        int[] fields = { 1, 2, 3, 4, 5, 6, 7 };
        byte[] data = Bytes(w =>
        {
            // These three rows are written by hand. The first two match, so the third's values can
            // only come from its own place in the data.
            w.Write((byte)1); w.Write((byte)0); w.Write((ushort)3);
            Row(w, fields, new (int, uint)[0], new uint[0]);
            Row(w, fields, new (int, uint)[0], new uint[0]);
            Row(w, new[] { 11, 12, 13, 14, 15, 16, 17 }, new[] { (6, 1u), (9, 0xFFFFFFF0u), (65535, 3u) }, new[] { 4u, 0x80000000u, 6u });
        });
        using (BinaryArchive archive = ArchiveLoader.Open(data))
        {
            ScriptBlock third = archive.GetSection(SectionKind.Kind1, 0).GetNodes()[2];
            Assert.Equal(new[] { 11, 17 }, new[] { third.Depth(), third.Size() });
            SectionInfo[] items = third.GetItems();
            // Categories outside the enum are kept; offsets are zero-extended, never sign-extended.
            Assert.Equal(new[] { SectionCategory.Category6, (SectionCategory)9, SectionCategory.Invalid }, items.Select(i => i.Category).ToArray());
            Assert.Equal(new[] { 1UL, 0xFFFFFFF0UL, 3UL }, items.Select(i => i.Offset).ToArray());
            Assert.Equal(new[] { 4UL, 0x80000000UL, 6UL }, third.GetOffsets());
        }
    }

    [Fact]
    public unsafe void AStoredValueHandleLoadsBackTheValue()
    {
        int cell;
        Module1.StoreObjectHandle((ObjectHandleNative*)&cell, 42);
        Assert.Equal(42, Module1.LoadValueHandle((ObjectHandleNative*)&cell));
    }
}
