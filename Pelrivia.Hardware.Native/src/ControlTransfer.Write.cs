internal unsafe partial class ControlTransfer {

	/// <summary>
	/// The native block that holds the bytes being written.
	/// </summary>
	internal System.Byte *NativeBuffer;
	
	/// <summary>
	/// Copies count bytes from buffer[offset] into a native block of their own, then starts writing
	/// them to the device. ReleaseNative frees that block.
	/// </summary>
	public   void StartTransfer(System.Byte[] buffer, System.Int32 offset, System.Int32 count) {
		this.NativeBuffer	=((System.Byte *) Module1.Allocate((System.UInt32) count));
		
		if (count>0)
			System.Runtime.InteropServices.Marshal.Copy(buffer, offset, (System.IntPtr) this.NativeBuffer, count);
		
		Module1.WriteFile(this.Device->Win32Handle, this.NativeBuffer, (System.UInt32) count, this.Overlapped);
	
	}
}
