// Stand-in for the Win32 device API and the USB driver behind Pelrivia.Hardware.Native:
// device and event handles, overlapped reads and writes, waits, cancel, flush, last error, the
// driver's byte streams and handles, and allocation. It serves loopback devices: bytes written on
// any handle opened on a device path come back, in order, on reads of handles opened on that path.
// Handles are small ints; -1 is the invalid handle. An OVERLAPPED block keeps the 32-bit layout its
// callers use: status at byte 0 (here the Win32 error code itself), bytes moved at 4, event at 16.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

internal static unsafe partial class Module1
{
    private const uint ErrorFileNotFound = 2, ErrorInvalidHandle = 6, ErrorOperationAborted = 995;
    internal const uint WaitTimeout = 258, WaitFailed = 0xFFFFFFFF, Infinite = 0xFFFFFFFF;

    private sealed class Device
    {
        public readonly Queue<byte> Bytes = new Queue<byte>();
    }

    private sealed class PendingRead
    {
        public int Handle;
        public Device Device;
        public byte* Buffer;
        public uint Count;
        public byte* Overlapped;
        public int Event;
    }

    private static readonly object gate = new object();
    private static readonly Dictionary<string, Device> devices = new Dictionary<string, Device>(StringComparer.OrdinalIgnoreCase);
    private static readonly Dictionary<int, Device> openHandles = new Dictionary<int, Device>();
    private static readonly Dictionary<int, bool> events = new Dictionary<int, bool>();
    private static readonly List<PendingRead> pendingReads = new List<PendingRead>();
    private static int lastHandle;
    [ThreadStatic] private static uint lastError;

    /// <summary>GetLastError.</summary>
    internal static uint GetLastError() => lastError;

    /// <summary>operator new: a zero-filled block.</summary>
    internal static void* Allocate(uint size)
    {
        byte* block = (byte*)Marshal.AllocHGlobal((IntPtr)Math.Max(size, 1u));
        for (uint i = 0; i < size; i++) block[i] = 0;
        return block;
    }

    /// <summary>operator delete: a null pointer is ignored.</summary>
    internal static void Delete(void* block)
    {
        if (block != null) Marshal.FreeHGlobal((IntPtr)block);
    }

    /// <summary>free: a null pointer is ignored.</summary>
    internal static void Free(void* block) => Delete(block);

    /// <summary>CreateEvent: a manual-reset event, not signalled.</summary>
    internal static int CreateEvent()
    {
        lock (gate)
        {
            int handle = ++lastHandle;
            events[handle] = false;
            return handle;
        }
    }

    /// <summary>CloseHandle on an event. A transfer whose event is closed is never completed.</summary>
    internal static bool CloseHandle(int handle)
    {
        lock (gate)
        {
            if (events.Remove(handle)) return true;
            lastError = ErrorInvalidHandle;
            return false;
        }
    }

    /// <summary>WaitForSingleObject on an event: 0 when signalled, 258 on timeout, -1 on a bad handle.</summary>
    internal static uint WaitForSingleObject(int handle, uint timeout)
    {
        Stopwatch watch = Stopwatch.StartNew();
        lock (gate)
        {
            while (true)
            {
                bool signalled;
                if (!events.TryGetValue(handle, out signalled))
                {
                    lastError = ErrorInvalidHandle;
                    return WaitFailed;
                }
                if (signalled) return 0;
                long left = (long)timeout - watch.ElapsedMilliseconds;
                if (timeout != Infinite && left <= 0) return WaitTimeout;
                Monitor.Wait(gate, timeout == Infinite ? Timeout.Infinite : (int)Math.Min(left, int.MaxValue));
            }
        }
    }

    /// <summary>
    /// CreateFile on a device path such as \\.\Name or \\?\usb#...; any other path is not found.
    /// </summary>
    internal static void* CreateFile(string path)
    {
        if (path == null || path.Length <= 4 || !(path.StartsWith(@"\\.\") || path.StartsWith(@"\\?\")))
        {
            lastError = ErrorFileNotFound;
            return (void*)(-1);
        }
        lock (gate)
        {
            Device device;
            if (!devices.TryGetValue(path, out device)) devices[path] = device = new Device();
            int handle = ++lastHandle;
            openHandles[handle] = device;
            return (void*)handle;
        }
    }

    /// <summary>ReadFile, overlapped: ends when bytes come (at most count), or by cancel or close.</summary>
    internal static void ReadFile(NativeDevice* device, void* buffer, uint count, void* overlapped)
    {
        lock (gate)
        {
            PendingRead read = new PendingRead { Handle = (int)device->Win32Handle, Buffer = (byte*)buffer, Count = count, Overlapped = (byte*)overlapped, Event = *(int*)((byte*)overlapped + 16) };
            if (!openHandles.TryGetValue(read.Handle, out read.Device))
            {
                Complete(read.Overlapped, read.Event, ErrorInvalidHandle, 0);
            }
            else if (count == 0)
            {
                Complete(read.Overlapped, read.Event, 0, 0);
            }
            else
            {
                pendingReads.Add(read);
                Serve(read.Device);
            }
        }
    }

    /// <summary>WriteFile, overlapped: the loopback takes every byte at once.</summary>
    internal static void WriteFile(void* handle, void* buffer, uint count, void* overlapped)
    {
        lock (gate)
        {
            Device device;
            int done = *(int*)((byte*)overlapped + 16);
            if (!openHandles.TryGetValue((int)handle, out device))
            {
                Complete((byte*)overlapped, done, ErrorInvalidHandle, 0);
                return;
            }
            for (uint i = 0; i < count; i++) device.Bytes.Enqueue(((byte*)buffer)[i]);
            Complete((byte*)overlapped, done, 0, count);
            Serve(device);
        }
    }

    /// <summary>GetOverlappedResult of a finished transfer: false, with its error as last error, when it failed.</summary>
    internal static bool GetOverlappedResult(void* overlapped, int* transferred)
    {
        uint status = *(uint*)overlapped;
        *transferred = *(int*)((byte*)overlapped + 4);
        if (status == 0) return true;
        lastError = status;
        return false;
    }

    /// <summary>CancelIo: the handle's pending reads end with ERROR_OPERATION_ABORTED.</summary>
    internal static void CancelIo(NativeDevice* device)
    {
        lock (gate) Abort((int)device->Win32Handle);
    }

    /// <summary>Closes the device handle, aborting its pending reads; Win32Handle becomes -1.</summary>
    internal static void CloseDevice(NativeDevice* device)
    {
        lock (gate)
        {
            int handle = (int)device->Win32Handle;
            if (!openHandles.Remove(handle))
            {
                lastError = ErrorInvalidHandle;
                return;
            }
            Abort(handle);
            device->Win32Handle = (void*)(-1);
        }
    }

    /// <summary>Attached: the device's handle is open. A null device is not attached.</summary>
    internal static bool IsAttached(NativeDevice* device)
    {
        lock (gate) return device != null && openHandles.ContainsKey((int)device->Win32Handle);
    }

    /// <summary>Ready: a loopback device is ready whenever it is attached.</summary>
    internal static bool IsReady(NativeDevice* device) => IsAttached(device);

    /// <summary>The length of the device: the bytes written to it and not yet read.</summary>
    internal static ulong GetLength(NativeDevice* device)
    {
        lock (gate)
        {
            Device open;
            if (openHandles.TryGetValue((int)device->Win32Handle, out open)) return (ulong)open.Bytes.Count;
            lastError = ErrorInvalidHandle;
            return 0;
        }
    }

    /// <summary>FlushFileBuffers: writes reach the loopback at once, so only the handle is checked.</summary>
    internal static bool FlushFileBuffers(NativeDevice* device)
    {
        lock (gate)
        {
            if (openHandles.ContainsKey((int)device->Win32Handle)) return true;
            lastError = ErrorInvalidHandle;
            return false;
        }
    }

    /// <summary>The driver's byte stream: its bytes, its value, and freeing it with its bytes.</summary>
    internal static NativeByteVector* GetStreamBytes(NativeByteStream* stream) => &stream->Bytes;

    internal static uint GetStreamValue(NativeByteStream* stream) => stream->Value;

    internal static void DeleteStream(NativeByteStream* stream)
    {
        Delete(stream->Bytes.Begin);
        Delete(stream);
    }

    /// <summary>The driver's handle value.</summary>
    internal static uint GetHandleValue(NativeHandle* handle) => handle->Value;

    /// <summary>Copy and destroy of the 28-byte native values: a byte copy, and clearing.</summary>
    internal static void CopyValue(NativeBufferOps* target, NativeBufferOps* source) => Buffer.MemoryCopy(source, target, sizeof(NativeBufferOps), sizeof(NativeBufferOps));

    internal static void DestroyValue(NativeBufferOps* target) => *target = default(NativeBufferOps);

    internal static void CopyValue(NativeObjectOps* target, NativeObjectOps* source) => Buffer.MemoryCopy(source, target, sizeof(NativeObjectOps), sizeof(NativeObjectOps));

    internal static void DestroyValue(NativeObjectOps* target) => *target = default(NativeObjectOps);

    /// <summary>Hands waiting bytes, in order, to the device's pending reads, oldest first.</summary>
    private static void Serve(Device device)
    {
        for (int i = 0; i < pendingReads.Count && device.Bytes.Count > 0;)
        {
            PendingRead read = pendingReads[i];
            if (read.Device != device)
            {
                i++;
                continue;
            }
            pendingReads.RemoveAt(i);
            if (!events.ContainsKey(read.Event)) continue;
            uint count = Math.Min(read.Count, (uint)device.Bytes.Count);
            for (uint k = 0; k < count; k++) read.Buffer[k] = device.Bytes.Dequeue();
            Complete(read.Overlapped, read.Event, 0, count);
        }
    }

    private static void Abort(int handle)
    {
        for (int i = pendingReads.Count - 1; i >= 0; i--)
        {
            if (pendingReads[i].Handle != handle) continue;
            PendingRead read = pendingReads[i];
            pendingReads.RemoveAt(i);
            Complete(read.Overlapped, read.Event, ErrorOperationAborted, 0);
        }
    }

    /// <summary>
    /// Records status and count in the OVERLAPPED block and signals its event. A closed event means
    /// the transfer was released and its blocks freed, so nothing is touched.
    /// </summary>
    private static void Complete(byte* overlapped, int handle, uint status, uint count)
    {
        if (!events.ContainsKey(handle)) return;
        *(uint*)overlapped = status;
        *(uint*)(overlapped + 4) = count;
        events[handle] = true;
        Monitor.PulseAll(gate);
    }
}
