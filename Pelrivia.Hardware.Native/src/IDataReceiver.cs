/// <summary>
/// Accepts a range of bytes from an array and returns a Boolean result.
/// </summary>
public interface IDataReceiver {
	System.Boolean TryReceive(System.Byte[] buffer, System.Int32 offset, System.Int32 count);
}
