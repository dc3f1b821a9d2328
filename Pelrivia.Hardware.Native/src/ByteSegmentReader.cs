internal unsafe partial class ByteSegmentReader {
	public static System.Byte[] ToByteArray(NativeByteVector * buffer) {
		System.Int32 count=default;

		// A null start pointer means an empty buffer. Otherwise the length is End minus Begin, so 0x40
		// bytes apart gives 64.
		if (buffer->Begin==null)
			count	=0;
		else
			count	=(System.Int32) (buffer->End-buffer->Begin);
	
		
		return ByteSegmentReader.Copy(buffer->Begin, count);
	
	}
}
