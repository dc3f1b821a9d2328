internal unsafe partial class ControlTransfer {

	/// <summary>
	/// The native block that holds the bytes being written.
	/// </summary>
	internal System.Byte *ds;
	
	/// <summary>
	/// Copies count bytes from buffer[offset] into a native block of their own, then starts writing
	/// them to the device. ReleaseNative frees that block.
	/// </summary>
	public   void StartTransfer(System.Byte[] buffer, System.Int32 offset, System.Int32 count) {
		this.ds	=((System.Byte *) Module1.fp((System.UInt32) count));
		
		if (count>0)
			System.Runtime.InteropServices.Marshal.Copy(buffer, offset, (System.IntPtr) this.ds, count);
		
		Module1.WriteFile(this.dk->Win32Handle, (void *) (this.ds), (System.UInt32) count, this.dl);
	
	}
}
