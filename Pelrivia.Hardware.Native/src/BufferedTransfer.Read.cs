internal unsafe partial class BufferedTransfer {

	/// <summary>
	/// The managed array the read fills, where it starts, and how many bytes were asked for.
	/// </summary>
	internal System.Byte[] dp;
	
	internal System.Int32 dq;
	
	internal System.Int32 b;
	
	/// <summary>
	/// The native block the device reads into.
	/// </summary>
	internal System.Byte *dr;
	
	/// <summary>
	/// When the read succeeded, its bytes are copied from the native block into the managed array
	/// at the offset it was started with.
	/// </summary>
	public override  void wf(out System.UInt32 errorCode, out System.Int32 transferred) {
		base.wf(out errorCode, out transferred);
		
		if (errorCode==unchecked((System.UInt32) 0) && transferred>0)
			System.Runtime.InteropServices.Marshal.Copy((System.IntPtr) this.dr, this.dp, this.dq, transferred);
	
	}
}
