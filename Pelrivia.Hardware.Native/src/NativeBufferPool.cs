/// <summary>
/// Owns a native array of handle slots, a native search state, a managed buffer and links to a
/// channel and a receiver, and tears them all down in Release. Both Dispose and the finalizer path
/// call Release. slotCount is fixed at 1024 and bufferSize at 4096 for every instance.
/// </summary>
public unsafe class NativeBufferPool : System.IDisposable {

	private static System.Int32 slotCount;
	
	private static System.Int32 bufferSize;
	
	private void **slots;
	
	private BufferSearchState *searchState;
	
	private System.Int32 index;
	
	private System.Byte[] buffer;
	
	private DeviceChannel channel;
	
	private IDataReceiver receiver;
	
	public   NativeBufferPool() {
		
	}
	
	private  void OnDispose() {
		this.Release();
	}
	private  void OnFinalize() {
		this.Release();
	}

	public  void Release() {
		this.receiver	=null;

		
		// The channel's pending I/O is cancelled and the link dropped only while its handle is
		// valid.
		if (this.channel!=null)
			if (this.channel.IsHandleValid())
			{
				this.channel.Cancel();
				this.channel	=null;
			
			}
		
		if (this.slots!=null)
		{
			
			{
				System.Int32 i=default;
				
				
				// Walks all slotCount entries, closing each non-null one as a handle before the
				// array itself is deleted.
				for (i=0; i<NativeBufferPool.slotCount; i = i + 1)
				{
					
					if (this.slots[i]!=null)
					{
						Module1.CloseHandle((System.Int32) this.slots[i]);
						this.slots[i]	=null;
					
					}
				
				}
			
			}
			
			Module1.Delete(this.slots);
			this.slots	=null;
		
		}
		
		if (this.searchState!=null)
		{
			Module1.Delete(this.searchState);
			this.searchState	=null;
		
		}
		
		this.buffer	=null;
	
	}
	

	protected virtual  void Dispose(System.Boolean disposing) {
		if (disposing)
		{
			this.OnDispose();
		
		}
		else {
		
			this.OnFinalize();
			
		}
	
	} // Dispose(System.Boolean)
	

	public  void Dispose() {
		this.Dispose(true);
		System.GC.SuppressFinalize(this);
	
	} // Dispose()
	
	static NativeBufferPool() {
		NativeBufferPool.bufferSize	=4096;
		NativeBufferPool.slotCount	=1024;
	}
}
