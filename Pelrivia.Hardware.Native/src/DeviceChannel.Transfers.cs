public unsafe partial class DeviceChannel {

	/// <summary>
	/// Leaves Handle null; a derived channel or a later open sets it.
	/// </summary>
	public   DeviceChannel() {
	
	}
	

	/// <summary>
	/// Opens the device at devicePath, for example \\.\Name or \\?\usb#..., for overlapped reading
	/// and writing. A path that can't be opened throws with the Win32 error as an HRESULT, mapped
	/// as EndRead maps it: 2 becomes 0x80070002.
	/// </summary>
	public   DeviceChannel(System.String devicePath) {
		void *deviceHandle=default;
		System.UInt32 errorCode=default;
		System.Int32 windowsError=default;

		deviceHandle	=Module1.CreateFile(devicePath);
		
		if ((System.Int32) deviceHandle==-1)
		{
			errorCode	=Module1.GetLastError();
			
			if ((System.Int32) errorCode<=0)
				windowsError	=((System.Int32) errorCode);
			else
				windowsError	=((System.Int32) ((errorCode & 65535u)
         | (7u << 16) | 0x80000000u));
			
			throw new DetailedApplicationException("Unable to open the device." +
        "\nPlease disconnect and reconnect your unit and try again.", windowsError);
		
		}
		
		this.Handle	=(NativeDevice *) Module1.Allocate((System.UInt32) sizeof(NativeDevice));
		this.Handle->Win32Handle	=deviceHandle;
	
	}
	

	/// <summary>
	/// Closes the device and frees its native object. A second call finds Handle null and does
	/// nothing.
	/// </summary>
	private  void ReleaseNative() {
		if (this.Handle!=null)
		{
			this.Close();
			Module1.Delete(this.Handle);
			this.Handle	=null;
		
		}
	
	}
	

	/// <summary>
	/// Starts reading up to count bytes into buffer[offset]. EndRead ends it.
	/// </summary>
	private System.IAsyncResult BeginRead(System.Byte[] buffer, System.Int32 offset, System.Int32 count) {
		BufferedTransfer transfer=default;

		transfer	=new BufferedTransfer(this.Handle);
		transfer.StartTransfer(buffer, offset, count);

		
		return transfer;
	
	}
	

	private  void Read(System.Byte[] buffer, System.Int32 offset, System.Int32 count, out System.Int32 transferred) {
		transferred	=this.EndRead(this.BeginRead(buffer, offset, count));
	
	}
	

	/// <summary>
	/// When the read has not ended within timeout milliseconds, it is cancelled, nothing is
	/// transferred and timedOut is set.
	/// </summary>
	private  void Read(System.Byte[] buffer, System.Int32 offset, System.Int32 count, out System.Int32 transferred, System.UInt32 timeout, out System.Boolean timedOut) {
		System.IAsyncResult asyncResult=default;

		asyncResult	=this.BeginRead(buffer, offset, count);
		timedOut	=(!(((PendingOperation) asyncResult).WaitFor((System.Int32) timeout)));
		
		if (timedOut)
		{
			transferred	=0;
			this.ReleaseReadResult(asyncResult);
		
		}
		else
			transferred	=this.EndRead(asyncResult);
	
	}
	

	/// <summary>
	/// Starts writing count bytes from buffer[offset]. EndWrite ends it.
	/// </summary>
	private System.IAsyncResult BeginWrite(System.Byte[] buffer, System.Int32 offset, System.Int32 count) {
		ControlTransfer transfer=default;

		transfer	=new ControlTransfer(this.Handle);
		transfer.StartTransfer(buffer, offset, count);

		
		return transfer;
	
	}
	

	private  void Write(System.Byte[] buffer, System.Int32 offset, System.Int32 count, out System.Int32 transferred) {
		transferred	=this.EndWrite(this.BeginWrite(buffer, offset, count));
	
	}
	

	private  void Write(System.Byte[] buffer, System.Int32 offset, System.Int32 count, out System.Int32 transferred, System.UInt32 timeout, out System.Boolean timedOut) {
		System.IAsyncResult asyncResult=default;

		asyncResult	=this.BeginWrite(buffer, offset, count);
		timedOut	=(!(((PendingOperation) asyncResult).WaitFor((System.Int32) timeout)));
		
		if (timedOut)
		{
			transferred	=0;
			this.ReleaseWriteResult(asyncResult);
		
		}
		else
			transferred	=this.EndWrite(asyncResult);
	
	}
}
