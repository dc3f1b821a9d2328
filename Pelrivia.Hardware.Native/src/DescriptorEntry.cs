/// <summary>
/// Holds four display strings for a descriptor, compares entries only by Key and renders the rest
/// as one readable line. Equals, GetHashCode and the static AreEqual and AreNotEqual helpers all
/// decide on Key alone, so two entries with different titles but the same Key count as equal. Reset
/// clears all four strings.
/// </summary>
public unsafe class DescriptorEntry {

	public System.String Prefix;
	
	public System.String Title;
	
	public System.String Note;
	
	public System.String Key;
	
	public DescriptorEntry(string prefix, string title, string note, string key) {
		this.Prefix=prefix;
		this.Title=title;
		this.Note=note;
		this.Key=key;
	}
	
	public virtual  void Reset() {
		this.Prefix=default;
		this.Title=default;
		this.Note=default;
		this.Key=default;
	}
	
	public override System.Boolean Equals(System.Object obj) {
		DescriptorEntry other=default;

		other=(obj as DescriptorEntry);
		// Two entries whose Keys are both null are equal, since null == null holds for strings.
		return (other!=null && this.Key==other.Key);
	
	} // Equals(System.Object)
	

	public override System.Int32 GetHashCode() {
		return (this.Key==null) ? 0 : this.Key.GetHashCode();
	
	} // GetHashCode()
	

	public override System.String ToString() {
		System.Text.StringBuilder tmp=default;
		System.Boolean withPrefix=default;

		tmp	=new System.Text.StringBuilder("");
		withPrefix	=true;
		

		// Prefix is dropped when Title already starts with it: Prefix "USB", Title "USB Hub" and
		// Note "2 ports" give "USB Hub (2 ports)".
		if (!(System.String.IsNullOrEmpty(this.Title)))
			if (!(System.String.IsNullOrEmpty(this.Prefix)))
				if (this.Title.StartsWith(this.Prefix))
					withPrefix	=false;
		

		if (!(System.String.IsNullOrEmpty(this.Prefix)))
			if (withPrefix)
			{
				tmp.Append(this.Prefix);
				tmp.Append(" ");
		
			}
		
		if (!(System.String.IsNullOrEmpty(this.Title)))
		{
			tmp.Append(this.Title);
			// A present Title always leaves a trailing space, so without a Note the result ends in
			// a space.
			tmp.Append(" ");
		
		}
		
		if (!(System.String.IsNullOrEmpty(this.Note)))
		{
			tmp.Append("(");
			tmp.Append(this.Note);
			tmp.Append(")");
		
		}
		
		return tmp.ToString();
	
	} // ToString()
	

	public static System.Boolean AreEqual(DescriptorEntry left, DescriptorEntry right) {
		System.Boolean result=default;

		if (left==null && right==null)
		{
			result	=true;
		
		}
		else if (left==null || right==null)
		{
			result	=false;
		
		}
		else
			result	=left.Equals(right);

		
		return result;
	
	}
	

	public static System.Boolean AreNotEqual(DescriptorEntry left, DescriptorEntry right) {
		System.Boolean equal=default;
		

		if (left==null && right==null)
		{
			equal	=true;
		
		}
		else if (left==null || right==null)
			equal	=false;
		else
			equal	=left.Equals(right);
		
		return (!(equal));
	
	}
}
