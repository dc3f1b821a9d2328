using System;
using Xunit;

public class DeviceTests
{
    /// <summary>
    /// A fresh name per call gives each test its own loop, so tests never see each other's bytes.
    /// </summary>
    private static DeviceChannel Open() => new DeviceChannel(@"\\.\loop-" + Guid.NewGuid().ToString("N"));

    [Fact]
    public void DescriptorEntryTextFormSkipsPrefixTheTitleStartsWith()
    {
        // The title already starts with the prefix "Bus", so the prefix is not repeated.
        Assert.Equal("Bus Reset (port 2)", new DescriptorEntry("Bus", "Bus Reset", "port 2", "k").ToString());
        // "Reset" does not start with "Hub", so the prefix is kept; a null detail leaves a
        // trailing space and no parentheses.
        Assert.Equal("Hub Reset ", new DescriptorEntry("Hub", "Reset", null, "k").ToString());
    }

    [Fact]
    public void DescriptorsAreEqualByKeyAndNullsOnlyToNull()
    {
        var a = new DescriptorEntry("A", "One", "x", "key");
        // Equality looks only at the key; prefix, title and detail may all differ.
        Assert.True(DescriptorEntry.AreEqual(a, new DescriptorEntry("B", "Two", null, "key")));
        Assert.True(DescriptorEntry.AreNotEqual(a, new DescriptorEntry("A", "One", "x", "other")));
        Assert.True(DescriptorEntry.AreEqual(null, null));
        Assert.False(DescriptorEntry.AreNotEqual(null, null));
        Assert.False(DescriptorEntry.AreEqual(a, null));
        Assert.True(DescriptorEntry.AreNotEqual(null, a));
        var v1 = new VersionedDescriptor("A", "One", null, "key", 1, 2, 3);
        Assert.Equal(v1, new VersionedDescriptor("A", "One", null, "key", 4, 5, 6));
        // The version numbers take no part in the hash, so the versioned entry hashes like the
        // plain one.
        Assert.Equal(v1.GetHashCode(), a.GetHashCode());
    }

    [Fact]
    public void ResetClearsTheEntryAndTheVersion()
    {
        var a = new DescriptorEntry("A", "One", "x", "key");
        a.Reset();
        Assert.Equal("", a.ToString());
        // After a reset every field is null, and the hash comes out as 0.
        Assert.Equal(0, a.GetHashCode());
        Assert.True(DescriptorEntry.AreEqual(a, new DescriptorEntry(null, null, null, null)));
        var v = new VersionedDescriptor("A", "One", null, "key", 1, 2, 3);
        v.Reset();
        Assert.Equal(0, v.Major + v.Minor + v.Build);
    }

    [Fact]
    public void WrittenBytesComeBackSyncAndAsync()
    {
        // Both channels open the same path, so bytes written on one can be read on the other.
        string path = @"\\.\loop-" + Guid.NewGuid().ToString("N");
        using (var writer = new DeviceChannel(path))
        using (var reader = new DeviceChannel(path))
        {
            int n;
            writer.Write(new byte[] { 1, 2, 3 }, out n);
            Assert.Equal(3, n);
            // GetLength counts unread bytes: 3 after the write, 0 once they are read.
            Assert.Equal(3UL, reader.GetLength());
            var buffer = new byte[8];
            reader.Read(buffer, out n);
            Assert.Equal(new byte[] { 1, 2, 3 }, new ArraySegment<byte>(buffer, 0, n));
            Assert.Equal(0UL, reader.GetLength());

            IAsyncResult read = reader.BeginRead(buffer);
            // The loop is empty, so the read stays pending until the next write.
            Assert.False(read.IsCompleted);
            Assert.Equal(2, writer.EndWrite(writer.BeginWrite(new byte[] { 7, 9 })));
            Assert.True(read.AsyncWaitHandle.WaitOne(System.Threading.Timeout.InfiniteTimeSpan, false));
            // A second wait checks that the handle stays signaled once the read has completed.
            Assert.True(read.AsyncWaitHandle.WaitOne(5000, false));
            Assert.True(read.IsCompleted);
            Assert.Equal(2, reader.EndRead(read));
            Assert.Equal(7, buffer[0]);
            Assert.Equal(9, buffer[1]);
        }
    }

    [Fact]
    public void ReadTimesOutThenStillGetsLaterBytes()
    {
        using (var channel = Open())
        {
            int n;
            bool timedOut;
            var buffer = new byte[4];
            // Nothing has been written, so this read must give up after 100 ms with no bytes.
            channel.Read(buffer, out n, 100, out timedOut);
            Assert.True(timedOut);
            Assert.Equal(0, n);
            channel.Write(new byte[] { 5 }, out n);
            channel.Read(buffer, out n, 1000, out timedOut);
            Assert.False(timedOut);
            Assert.Equal(1, n);
            Assert.Equal(5, buffer[0]);
        }
    }

    [Fact]
    public void CancelledReadThrowsWithOperationAbortedHResult()
    {
        using (var channel = Open())
        {
            IAsyncResult read = channel.BeginRead(new byte[4]);
            channel.Cancel();
            var e = Assert.Throws<DetailedApplicationException>(() => channel.EndRead(read));
            // 0x800703E3 is the HRESULT form of Win32 error 995, "operation aborted".
            Assert.Equal(unchecked((int)0x800703E3), e.HResult);
            // A released read reports itself ended, without touching its freed native state.
            IAsyncResult released = channel.BeginRead(new byte[4]);
            channel.ReleaseReadResult(released);
            Assert.True(released.IsCompleted);
        }
    }

    [Fact]
    public void ClosedChannelIsNeitherAttachedNorReady()
    {
        using (var channel = Open())
        {
            Assert.True(channel.IsAttached());
            Assert.True(channel.IsReady());
            channel.Close();
            Assert.False(channel.IsAttached());
            Assert.False(channel.IsReady());
            Assert.False(channel.IsHandleValid());
        }
    }
}
