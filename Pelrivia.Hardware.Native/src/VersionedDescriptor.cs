/// <summary>
/// DescriptorEntry with major, minor and build numbers; equality still uses only Key.
/// </summary>
public unsafe class VersionedDescriptor : DescriptorEntry {

	public System.UInt16 Major;
	
	public System.UInt16 Minor;
	
	public System.UInt16 Build;
	
	public VersionedDescriptor(string prefix, string title, string note, string key,
     System.UInt16 major, System.UInt16 minor, System.UInt16 build): base(prefix,title,note,key) {
		this.Major=major;
		this.Minor=minor;
		this.Build=build;
	}
	
	/// <summary>
	/// Clears only the version numbers; the four inherited strings keep their values.
	/// </summary>
	public override  void Reset() {
		this.Major=0;
		this.Minor=0;
		this.Build=0;
	}

}
