/// <summary>
/// Four value-operation structs. The two 28-byte sequential ones forward Copy to Module1.CopyValue
/// and Destroy to Module1.DestroyValue. NativeCopyOps and NativeNoCopyOps have a Copy that does
/// nothing and no Destroy. All four take raw pointers and have no fields of their own.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28)]
internal unsafe struct NativeBufferOps {
	public static void Copy(NativeBufferOps* target, NativeBufferOps* source) {
		Module1.CopyValue(target, source);
	}

	public static void Destroy(NativeBufferOps* target) {
		Module1.DestroyValue(target);
	}
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28)]
internal unsafe struct NativeObjectOps {
	public static void Copy(NativeObjectOps* target, NativeObjectOps* source) {
		Module1.CopyValue(target, source);
	}

	public static void Destroy(NativeObjectOps* target) {
		Module1.DestroyValue(target);
	}
}

internal unsafe struct NativeCopyOps {
	public static void Copy(NativeCopyOps* target, NativeCopyOps* source) {
	}
}

internal unsafe struct NativeNoCopyOps {
	public static void Copy(NativeNoCopyOps* target, NativeNoCopyOps* source) {
	}
}
