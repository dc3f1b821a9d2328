public unsafe partial class NativeHandleHolder {

	/// <summary>
	/// Frees the native handle once; a second call finds it null and does nothing.
	/// </summary>
	private  void FreeHandle() {
		if (this.Handle!=null)
		{
			Module1.Delete(this.Handle);
			this.Handle	=null;
		
		}
	
	}
}
