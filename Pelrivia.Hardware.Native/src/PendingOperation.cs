internal unsafe partial class PendingOperation : System.IAsyncResult, System.IDisposable {
	private  void OnDispose() {
		this.ReleaseNative();
	}
	private  void OnFinalize() {
		this.ReleaseNative();
	}

	/// <summary>
	/// Frees native state without cancelling; EndRead and EndWrite call this after a finished wait.
	/// </summary>
	public  void Release() {
		this.ReleaseNative();
	
	}
	

	/// <summary>
	/// Cancels I/O on the device before releasing, because releasing clears Device.
	/// </summary>
	public   void Cancel() {
		if (this.Device!=null)
			Module1.CancelIo(this.Device);

		
		this.ReleaseNative();
	
	}
	

	protected virtual   void ReleaseNative() {
		if (this.Overlapped!=null)
		{
			// The Int32 stored 16 bytes into the Overlapped block is the handle WaitFor waits on;
			// it is closed and zeroed before the block is freed.
			Module1.CloseHandle(*(System.Int32 *) ((System.Byte *) this.Overlapped + 16));
			*(System.Int32 *) ((System.Byte *) this.Overlapped + 16)	=0;
			Module1.Free(this.Overlapped);
			this.Overlapped	=null;
		
		}
		
		// With Device null, a later Cancel skips Module1.CancelIo.
		this.Device	=null;
	
	}
	

	public virtual object AsyncState {
		get {
				return null;
			
		}
		
	}
	

	public virtual System.Threading.WaitHandle AsyncWaitHandle {
		get {
				// A new wrapper is created on each access; every one of them waits through this
				// operation's WaitFor.
				return new OperationWaitHandle(this);
			
		}
		
	}
	

	public virtual System.Boolean CompletedSynchronously {
		get {
				return false;
			
		}
		
	}
	

	public virtual System.Boolean IsCompleted {
		get {
				// Polls with a zero timeout, so reading this can record the final result as a side
				// effect.
				return this.WaitFor(0);
			
		}
		
	}
	

	public System.Boolean WaitFor(System.Int32 timeout) {
		System.UInt32 waitResult=default;
		System.Boolean result=default;

		// Once a wait has ended, or the native block has been released, later calls return true at
		// once without touching native state.
		if (this.WaitEnded || this.Overlapped==null)
			result	=true;
		else {
		
			
			waitResult	=Module1.WaitForSingleObject(*(System.Int32 *) ((System.Byte *) this.Overlapped + 16), (System.UInt32) timeout);

			
			switch (waitResult)
			{
				case 0:
				
					this.WaitEnded	=true;
					this.WaitError	=0;
					
					break;
				
				// On timeout WaitEnded stays false, so the method returns false and a later call
				// waits again.
				case Module1.WaitTimeout:
					
					break;
				
				default:
				
					this.WaitEnded	=true;
					this.WaitError	=Module1.GetLastError();
					
					break;
			
			}
		
			result	=this.WaitEnded;
		
		}
		

		
		return result;
	
	}
	

	protected virtual   void Dispose(System.Boolean disposing) {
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
}
