internal unsafe partial class ControlTransfer : PendingOperation {

	public   ControlTransfer(NativeDevice *device) : base(device) {
	
	}
	
	/// <summary>
	/// After the base release, deletes the native buffer if one is held and clears the field.
	/// </summary>
	protected override   void ReleaseNative() {
		base.ReleaseNative();
		

		if (this.NativeBuffer!=null)
		{
			Module1.Delete(this.NativeBuffer);
			this.NativeBuffer	=null;
		
		}
	
	}
}
