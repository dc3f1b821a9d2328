/// <summary>
/// Empty class with no members; instances carry only their type.
/// </summary>
public unsafe class EmptyContext {
}
