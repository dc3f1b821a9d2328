/// <summary>
/// Four ordered levels valued from 0 (None) to 3 (Highest).
/// </summary>
public enum PriorityLevel {

	Highest=3, High=2, Low=1, None=0
};
