public unsafe partial class ByteStreamReader : System.IDisposable {

	/// <summary>
	/// Native stream that every member reads through; disposing or finalizing hands it to
	/// FreeStream.
	/// </summary>
	internal NativeByteStream *Handle;
	
	private  void OnDispose() {
		this.FreeStream();
	}
	private  void OnFinalize() {
		this.FreeStream();
	}
	
	public System.UInt32 NativeValue {
		get {
				return Module1.GetStreamValue(this.Handle);
			
		}
		
	}
	

	/// <summary>
	/// Byte count of the stream's vector: End minus Begin, or 0 when Begin is null.
	/// </summary>
	public System.Int32 BufferedLength {
		get {
				NativeByteVector *ptr=default;
				System.Int32 sumOfBufferSizes=default;

				ptr	=Module1.GetStreamBytes(this.Handle);

				
				if (ptr->Begin==null)
					sumOfBufferSizes	=0;
				else
					sumOfBufferSizes	=(System.Int32) (ptr->End-ptr->Begin);
		
				
				return sumOfBufferSizes;
			
		}
		
	}
	

	public System.Byte[] ReadBytes(System.Int32 offset, System.Int32 count) {
		NativeByteVector *ptr=default;
		System.Int32 totalBuffered=default;

		ptr	=Module1.GetStreamBytes(this.Handle);

		
		if (ptr->Begin==null)
			totalBuffered	=0;
		else
			totalBuffered	=(System.Int32) (ptr->End-ptr->Begin);
		
		
		// Trims the request to what is buffered: with 100 bytes buffered, offset 80 and count 50,
		// count becomes 20.
		if (count + offset>totalBuffered)
		{
			if (ptr->Begin==null)
				totalBuffered	=0;
			else
				totalBuffered	=(System.Int32) (ptr->End-ptr->Begin);
			count	=totalBuffered - offset;
		
		}
		
		// The copy starts offset bytes past the vector's start, so offset is measured in bytes.
		return ByteSegmentReader.Copy(ptr->Begin + offset, count);
	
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
	

	/// <summary>
	/// After an explicit dispose the finalizer is suppressed, so the finalize path is not taken as
	/// well.
	/// </summary>
	public  void Dispose() {
		this.Dispose(true);
		System.GC.SuppressFinalize(this);
	
	} // Dispose()
}
