/// <summary>
/// Plain holder of the same four strings as DescriptorEntry, without behavior.
/// </summary>
public unsafe class DescriptorRecord {

	public System.String Prefix;
	
	public System.String Title;
	
	public System.String Note;
	
	public System.String Key;
}
