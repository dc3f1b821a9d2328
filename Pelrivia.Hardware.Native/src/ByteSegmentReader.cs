internal unsafe partial class ByteSegmentReader {
	public static System.Byte[] ToByteArray(ci6 * buffer) {
		System.Byte[] bytes=default;
		System.Int32 count=default;

		// A null start pointer means an empty buffer. Otherwise the length is e minus d, so 0x40
		// bytes apart gives 64.
		if (buffer->d==null)
			count	=0;
		else
			count	=(System.Int32) (buffer->e-buffer->d);
	
		
		bytes	=ByteSegmentReader.a(buffer->d + 0, count);

		
		return bytes;
	
	}
}
