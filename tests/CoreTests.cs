extern alias core;
using Xunit;
using Stream = core::BitStream;
using Core = core::Module1;

public class CoreTests
{
    /// <summary>
    /// The documented bit order: under polarity 0 bit 0 is the low end of a byte, under polarity 1
    /// the high end; mode and polarity together pick whether ReadBits walks down from end-1 or up
    /// from start, and step i always lands in result bit i.
    /// </summary>
    [Fact]
    public unsafe void ReadBitsFollowsModeAndPolarity()
    {
        byte* data = (byte*)NativeRuntime.Alloc(2);
        data[0] = 0x0D; // 0000 1101
        data[1] = 0xF0;
        int* words = stackalloc int[6];
        Stream* s = (Stream*)words;
        Core.InitBitStream(s, data, 16, 0, (Stream.CodingMode)0, (Stream.Direction)0, (Stream.BitPolarity)0);
        Assert.Equal(2, Core.GetBitIndex(s, 10));
        // Mode 0, polarity 0 walks down: bits 3,2,1,0 of 0x0D are 1,1,0,1 -> result 1011.
        Assert.Equal(0x0B, Core.ReadBits(s, 0, 4));
        // Bits 12..15 sit in the second byte's high nibble.
        Assert.Equal(0x0F, Core.ReadBits(s, 12, 16));

        Core.InitBitStream(s, data, 16, 0, (Stream.CodingMode)1, (Stream.Direction)0, (Stream.BitPolarity)0);
        // Mode 1, polarity 0 walks up: bits 0,1,2,3 are 1,0,1,1 -> result 1101.
        Assert.Equal(0x0D, Core.ReadBits(s, 0, 4));

        Core.InitBitStream(s, data, 16, 0, (Stream.CodingMode)1, (Stream.Direction)0, (Stream.BitPolarity)1);
        Assert.Equal(5, Core.GetBitIndex(s, 10));
        // Polarity 1 counts from the high end: bits 0..3 are 0,0,0,0 and 4..7 are 1,1,0,1;
        // mode 1 with polarity 1 walks down from 7: 1,0,1,1 -> result 1101.
        Assert.Equal(0x00, Core.ReadBits(s, 0, 4));
        Assert.Equal(0x0D, Core.ReadBits(s, 4, 8));
        // The stream's bit offset moves bit 0: offset 8 reads the second byte.
        Core.InitBitStream(s, data, 8, 8, (Stream.CodingMode)1, (Stream.Direction)0, (Stream.BitPolarity)1);
        Assert.Equal(0x0F, Core.ReadBits(s, 0, 4));
        NativeRuntime.Free(data);
    }

    [Fact]
    public unsafe void AFreshBufferCountsNoRecordsAndHoldsItsCapacity()
    {
        int* words = stackalloc int[4];
        core::Buffer3* buffer = (core::Buffer3*)words;
        Assert.True(Core.AllocateBuffer(buffer, 3));
        Assert.Equal(0u, Core.BufferCount(buffer));
        Assert.Equal(3u, Core.BufferCapacity(buffer));
        Core.FreeBuffer(buffer);
    }

    [Fact]
    public unsafe void ABoxedHandleGivesBackTheValue()
    {
        int cell;
        Core.InitBox((core::Box*)&cell, 42);
        Assert.Equal(42, Core.GetBoxHandle((core::Box*)&cell));
    }
}
