public unsafe class StreamHelpers {

	public static  void CopyTo(ByteStreamReader reader,
    System.IO.Stream stream) {
		System.Int32 num=default;
		System.Byte[] mem=default;
		System.Int32 location=default;

		location	=0;
		
		
		while (true)
		{
			// Reads 64 KiB chunks from an advancing offset until a chunk comes back empty. The
			// empty write before the break adds nothing.
			mem	=reader.ReadBytes(location, 65536);
			num	=mem.Length;
			stream.Write(mem, 0, num);
			location	=location + num;
		
			
			if (num==0)
				break;
		
		}
	
	}
	

	public static  void Release(ByteStreamReader reader) {
		Module1.DeleteStream(reader.Handle);
	
	}
}
