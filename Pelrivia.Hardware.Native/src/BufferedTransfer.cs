internal unsafe partial class BufferedTransfer : PendingOperation {

	public   BufferedTransfer(NativeDevice *device) : base(device) {
	
	}
	
	/// <summary>
	/// Base state is freed first, then this class's own block.
	/// </summary>
	protected override   void ReleaseNative() {
		base.ReleaseNative();
		

		if (this.dr!=null)
		{
			Module1.ef((void *) (this.dr));
			this.dr	=null;
		
		}
	
	}
	

	public   void StartTransfer(System.Byte[] buffer, System.Int32 offset, System.Int32 count) {
		this.dp	=buffer;
		this.dq	=offset;
		this.b	=count;
		// The native call gets its own block of count bytes, not the managed array. ReleaseNative
		// frees that block.
		this.dr	=((System.Byte *) Module1.fp((System.UInt32) count));
		
		Module1.gh(this.dk, (void *) (this.dr), (
          System.UInt32) this.b, this.dl);
	
	}
}
