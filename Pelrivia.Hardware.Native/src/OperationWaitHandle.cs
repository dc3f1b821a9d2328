internal unsafe partial class OperationWaitHandle : System.Threading.WaitHandle {

	public OperationWaitHandle(PendingOperation operation) {
		this.operation	=operation;
	
	}
	

	public override System.Boolean WaitOne(System.TimeSpan timeout,
    System.Boolean exitContext) {
		// The TimeSpan is truncated to whole milliseconds, so 1.9 ms waits 1 ms; exitContext is
		// ignored here and in the Int32 overload.
		return this.operation.WaitFor((System.Int32) (System.Int64) timeout.TotalMilliseconds);
	
	} // WaitOne(TimeSpan, Boolean)
	

	public override System.Boolean WaitOne(System.Int32 timeout, System.Boolean exitContext) {
		return this.operation.WaitFor(timeout);
	
	} // WaitOne(Int32, Boolean)
	

	public override System.Boolean WaitOne() {
		// -1 becomes 0xFFFFFFFF when WaitFor passes it on as UInt32.
		return this.operation.WaitFor(-1);
	
	} // WaitOne()
}
