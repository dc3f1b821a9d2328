internal unsafe partial class ByteSegmentReader {

	/// <summary>
	/// Copies count native bytes from source into a new managed array. A count of 0 gives an empty
	/// array without reading source, which may then be null.
	/// </summary>
	public static System.Byte[] Copy(System.Byte *source, System.Int32 count) {
		System.Byte[] bytes=default;

		bytes	=new System.Byte[count];
		
		if (count>0)
			System.Runtime.InteropServices.Marshal.Copy((System.IntPtr) source, bytes, 0, count);

		
		return bytes;
	
	}
}
