/// <summary>
/// The native types that this assembly's files reach only through pointers, declared plainly.
/// Their functions are members of Module1; the Win32 and driver ones live in the device stand-in.
/// </summary>
internal static unsafe partial class Module1 {
}

/// <summary>
/// The native device object a DeviceChannel holds. aw is its Win32 handle, -1 once closed.
/// </summary>
internal unsafe struct dmn {
	public void *aw;
}

/// <summary>
/// A native byte vector: d is its first byte, e one past its last.
/// </summary>
internal unsafe struct ci6 {
	public System.Byte *d;
	public System.Byte *e;
}

/// <summary>
/// A native byte stream: the bytes it holds and the value it reports.
/// </summary>
internal unsafe struct cr6 {
	public ci6 Bytes;
	public System.UInt32 Value;
}

/// <summary>
/// A native handle and the value it reports.
/// </summary>
internal unsafe struct v7 {
	public System.UInt32 Value;
}

/// <summary>
/// The buffer pool's search state; only pointers to it are used.
/// </summary>
internal unsafe struct wu {
}
