public unsafe partial class ByteStreamReader {

	/// <summary>
	/// Frees the native stream once; a second call finds the handle null and does nothing.
	/// </summary>
	private  void FreeStream() {
		if (this.Handle!=null)
		{
			Module1.DeleteStream(this.Handle);
			this.Handle	=null;
		
		}
	
	}
}
