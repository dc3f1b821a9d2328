internal unsafe partial class BufferedTransfer {

	/// <summary>
	/// The managed array the read fills, where it starts, and how many bytes were asked for.
	/// </summary>
	internal System.Byte[] Buffer;
	
	internal System.Int32 Offset;
	
	internal System.Int32 Count;
	
	/// <summary>
	/// The native block the device reads into.
	/// </summary>
	internal System.Byte *NativeBuffer;
	
	/// <summary>
	/// When the read succeeded, its bytes are copied from the native block into the managed array
	/// at the offset it was started with.
	/// </summary>
	public override  void WaitForResult(out System.UInt32 errorCode, out System.Int32 transferred) {
		base.WaitForResult(out errorCode, out transferred);
		
		if (errorCode==0 && transferred>0)
			System.Runtime.InteropServices.Marshal.Copy((System.IntPtr) this.NativeBuffer, this.Buffer, this.Offset, transferred);
	
	}
}
