public unsafe partial class NativeHandleHolder : System.IDisposable {

	/// <summary>
	/// Native handle read by NativeValue and freed by FreeHandle on dispose or finalize.
	/// </summary>
	internal NativeHandle * Handle;
	
	private  void OnDispose() {
		this.FreeHandle();
	}
	private  void OnFinalize() {
		this.FreeHandle();
	}
	
	public System.UInt32 NativeValue {
		get {
				return Module1.GetHandleValue(this.Handle);
			
		}
		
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
		// After an explicit dispose the finalizer is suppressed, so FreeHandle is not reached
		// again from it.
		System.GC.SuppressFinalize(this);
	
	} // Dispose()
}
