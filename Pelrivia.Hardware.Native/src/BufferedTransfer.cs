internal unsafe partial class BufferedTransfer : PendingOperation {

	public   BufferedTransfer(NativeDevice *device) : base(device) {
	
	}
	
	/// <summary>
	/// Runs the base release first, then deletes the native buffer once; clearing the field makes
	/// later calls skip the delete.
	/// </summary>
	protected override   void ReleaseNative() {
		base.ReleaseNative();
		

		if (this.NativeBuffer!=null)
		{
			Module1.Delete(this.NativeBuffer);
			this.NativeBuffer	=null;
		
		}
	
	}
	

	public   void StartTransfer(System.Byte[] buffer, System.Int32 offset, System.Int32 count) {
		this.Buffer	=buffer;
		this.Offset	=offset;
		this.Count	=count;
		// The read lands in this count-byte native buffer; the caller's array is only remembered.
		this.NativeBuffer	=((System.Byte *) Module1.Allocate((System.UInt32) count));
		
		Module1.ReadFile(this.Device, this.NativeBuffer, (
          System.UInt32) this.Count, this.Overlapped);
	
	}
}
