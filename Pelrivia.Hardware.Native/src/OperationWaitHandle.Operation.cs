internal unsafe partial class OperationWaitHandle {

	/// <summary>
	/// The operation every wait goes to.
	/// </summary>
	private PendingOperation operation;
}
