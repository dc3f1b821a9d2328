/// <summary>
/// The native types that this assembly's files reach only through pointers, declared plainly.
/// Their functions are members of Module1; the Win32 and driver ones live in the device stand-in.
/// </summary>
internal static unsafe partial class Module1 {
}

/// <summary>
/// The native device object a DeviceChannel holds: its Win32 handle, -1 once closed.
/// </summary>
internal unsafe struct NativeDevice {
	public void *Win32Handle;
}

/// <summary>
/// A native byte vector: Begin is its first byte, End one past its last.
/// </summary>
internal unsafe struct NativeByteVector {
	public System.Byte *Begin;
	public System.Byte *End;
}

/// <summary>
/// A native byte stream: the bytes it holds and the value it reports.
/// </summary>
internal unsafe struct NativeByteStream {
	public NativeByteVector Bytes;
	public System.UInt32 Value;
}

/// <summary>
/// A native handle and the value it reports.
/// </summary>
internal unsafe struct NativeHandle {
	public System.UInt32 Value;
}

/// <summary>
/// The buffer pool's search state; only pointers to it are used.
/// </summary>
internal unsafe struct BufferSearchState {
}
