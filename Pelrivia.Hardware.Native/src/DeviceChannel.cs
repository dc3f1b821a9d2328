public unsafe partial class DeviceChannel : System.IDisposable {

	/// <summary>
	/// Native device passed to every Module1 call; Close, Cancel, Flush, IsReady and IsHandleValid
	/// skip the call when it is null.
	/// </summary>
	internal NativeDevice *Handle;
	
	private  void OnDispose() {
		this.ReleaseNative();
	}
	private  void OnFinalize() {
		this.ReleaseNative();
	}
	
	public  void Close() {
		if (this.Handle!=null)
			Module1.CloseDevice(this.Handle);
	
	}
	

	public System.Boolean IsHandleValid() {
		System.Boolean result=default;

		// A Win32Handle of -1 counts as invalid even when the device pointer is set.
		if (this.Handle!=null
         && (System.Int32) this.Handle->Win32Handle!=-1)
		{
			result	=true;
		
			return result;
		
		}
		
		result	=false;

		
		return result;
	
	}
	

	/// <summary>
	/// Reports false without a device rather than calling Module1.IsReady.
	/// </summary>
	public System.Boolean IsReady() {
		System.Boolean result=default;
		System.Boolean ready=default;

		if (this.Handle!=null)
			ready	=Module1.IsReady(this.Handle);
		else
			ready	=false;
		result	=ready;

		
		return result;
	
	}
	

	public System.Boolean IsAttached() {
		return Module1.IsAttached(this.Handle);
	
	}
	

	public System.IntPtr GetNativeHandle() {
		// The handle goes through Int32 before IntPtr, so only its low 32 bits survive.
		return (System.IntPtr) (System.Int32) this.Handle->Win32Handle;
	
	}
	

	public System.UInt64 GetLength() {
		return Module1.GetLength(this.Handle);
	
	}
	

	public System.IAsyncResult BeginRead(System.Byte[] buffer) {
		// Convenience form that reads into the whole array from offset 0.
		return this.BeginRead(buffer, 0, buffer.Length);
	
	} // BeginRead(System.Byte[])
	

	public System.Int32 EndRead(System.IAsyncResult result) {
		System.UInt32 errorCode=default;
		PendingOperation operation=default;
		System.Int32 windowsError=default;
		System.Int32 transferred=default;

		operation	=((PendingOperation) result);
		// Blocks until the operation finishes, then frees its native block before the error check,
		// so the block is released even when the method throws.
		operation.WaitForResult(out errorCode, out transferred);
		operation.Release();
		

		if (errorCode!=0)
		{
			// Codes that are already zero or negative as Int32 pass through unchanged; others
			// become Win32 HRESULTs, so error 5 maps to 0x80070005.
			if ((System.Int32) errorCode<=0)
				windowsError	=((System.Int32) errorCode);
			else
				windowsError	=((System.Int32) ((errorCode & 65535u)
         | (7u << 16) | 0x80000000u));
			
			throw new DetailedApplicationException("Unable to read the device." +
        "\nPlease disconnect and reconnect your unit and try again.", windowsError);
		
		}
		
		return transferred;
	
	} // EndRead(System.IAsyncResult)
	

	public  void ReleaseReadResult(System.IAsyncResult result) {
		PendingOperation operation=default;

		operation	=((PendingOperation) result);
		// Abandons the read instead of waiting: cancels the device's pending I/O and frees the
		// operation's native block.
		operation.Cancel();
	
	
	}
	

	public  void Write(System.Byte[] buffer, out System.Int32 transferred, System.UInt32 timeout, out System.Boolean timedOut) {
		// Forwards the whole array, from offset 0, to the ranged overload.
		this.Write(buffer, 0, buffer.Length, out transferred, timeout, out timedOut);
	
	}
	

	public  void Write(System.Byte[] buffer, out System.Int32 transferred) {
		this.Write(buffer, 0, buffer.Length, out transferred);
	
	}
	

	public System.IAsyncResult BeginWrite(System.Byte[] buffer) {
		return this.BeginWrite(buffer, 0, buffer.Length);
	
	} // BeginWrite(System.Byte[])
	

	public System.Int32 EndWrite(System.IAsyncResult result) {
		System.UInt32 errorCode=default;
		PendingOperation operation=default;
		System.Int32 windowsError=default;
		System.Int32 transferred=default;

		operation	=((PendingOperation) result);
		// Same wait, release and error mapping as EndRead; only the message differs.
		operation.WaitForResult(out errorCode, out transferred);
		operation.Release();
		

		if (errorCode!=0)
		{
			if ((System.Int32) errorCode<=0)
				windowsError	=((System.Int32) errorCode);
			else
				windowsError	=((System.Int32) ((errorCode & 65535u)
         | (7u << 16) | 0x80000000u));
			
			throw new DetailedApplicationException("Unable to write" +
        " the device.\nPlease disconnect and reconnect your unit and try again.",
        windowsError);
		
		}
		
		return transferred;
	
	} // EndWrite(System.IAsyncResult)
	

	public  void ReleaseWriteResult(System.IAsyncResult result) {
		PendingOperation operation=default;

		operation	=((PendingOperation) result);
		// Cancels instead of waiting, like ReleaseReadResult.
		operation.Cancel();
	
	
	}
	

	public  void Read(System.Byte[] buffer, out System.Int32 transferred, System.UInt32 timeout, out System.Boolean timedOut) {
		// Forwards the whole array to the ranged Read with the same timeout.
		this.Read(buffer, 0, buffer.Length, out transferred, timeout, out timedOut);
	
	}
	

	public  void Read(System.Byte[] buffer, out System.Int32 transferred) {
		this.Read(buffer, 0, buffer.Length, out transferred);
	
	}
	

	public  void Cancel() {
		if (this.Handle!=null)
			Module1.CancelIo(this.Handle);
	
	}
	

	public  void Flush() {
		if (this.Handle!=null)
			Module1.FlushFileBuffers(this.Handle);
	
	}
	

	/// <summary>
	/// Both the dispose and finalizer paths end in ReleaseNative.
	/// </summary>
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
		// Suppresses the finalizer so ReleaseNative is not reached from it after an explicit
		// dispose.
		System.GC.SuppressFinalize(this);
	
	} // Dispose()
}
