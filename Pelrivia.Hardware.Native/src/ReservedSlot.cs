/// <summary>
/// Class with no members or behavior of its own.
/// </summary>
public unsafe class ReservedSlot {

}
