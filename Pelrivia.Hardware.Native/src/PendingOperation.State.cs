internal unsafe partial class PendingOperation {

	/// <summary>
	/// The device the transfer runs on.
	/// </summary>
	internal NativeDevice *Device;
	
	/// <summary>
	/// The transfer's OVERLAPPED block in its 32-bit layout: status at byte 0, bytes moved at byte 4,
	/// the event it signals at byte 16.
	/// </summary>
	internal void *Overlapped;
	
	/// <summary>
	/// Set once a wait has ended; WaitError then holds the error the wait itself reported, or 0.
	/// </summary>
	internal System.Boolean WaitEnded;
	
	internal System.UInt32 WaitError;
	
	public   PendingOperation(NativeDevice *device) {
		this.Device	=device;
		this.Overlapped	=Module1.Allocate(20);
		// A manual-reset event, so every later wait on a finished transfer still succeeds.
		*(System.Int32 *) ((System.Byte *) this.Overlapped + 16)	=Module1.CreateEvent();
	
	}
	

	/// <summary>
	/// Waits until the transfer ends, then gives its Win32 error code (0 when it succeeded) and the
	/// number of bytes it moved.
	/// </summary>
	public virtual  void WaitForResult(out System.UInt32 errorCode, out System.Int32 transferred) {
		System.Int32 count=default;

		this.WaitFor(-1);
		errorCode	=this.WaitError;
		
		if (errorCode==0)
			if (!(Module1.GetOverlappedResult(this.Overlapped, &count)))
				errorCode	=Module1.GetLastError();
		
		transferred	=count;
	
	}
}
