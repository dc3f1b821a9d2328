/// <summary>
/// Static helpers that drain a ByteStreamReader into a Stream and delete the reader's native
/// stream.
/// </summary>
public unsafe class StreamHelpers {

	public static  void CopyTo(ByteStreamReader reader,
    System.IO.Stream stream) {
		System.Int32 count=default;
		System.Byte[] chunk=default;
		System.Int32 offset=default;

		offset	=0;
		
		
		while (true)
		{
			chunk	=reader.ReadBytes(offset, 65536);
			count	=chunk.Length;
			stream.Write(chunk, 0, count);
			offset	=offset + count;
		
			
			// Stops on the first empty chunk: 150000 buffered bytes arrive as 65536, 65536, 18928,
			// then 0.
			if (count==0)
				break;
		
		}
	
	}
	

	public static  void Release(ByteStreamReader reader) {
		Module1.DeleteStream(reader.Handle);
	
	}
}
